/*
 * Captures IPv4 packets on a raw socket and turns what the categorizer finds into reports, written
 * as day-log entries and, when mail is on, sent as SMTP messages. WIPNEMRun loads the settings,
 * sizes the arrays, and opens the logs and mail objects. For each packet it then resets the
 * per-packet flags, fills the shared source and destination globals, and hands the packet to the
 * categorizer and then to the internal or external processing. The SaveLogMessage and
 * SendMailMessage routines read those same globals and the conversation tables at giIndexSIPA, so
 * they only describe the packet currently being handled. The byte-or-packet (BoP) and SOU reports
 * derive kb/s and packets-per-second figures from the counters, and the SOU ones also flag a scan
 * by counting conversations per first-two-octet network. WIPNEMSaveRegistryVariables copies the
 * form's controls into the globals and the Parameters registry key.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
 
namespace WIPNEM
{
  public partial class WIPNEMForm : System.Windows.Forms.Form
  {
    // The capture thread started by b_Start_Click: sizes the run from the saved settings, then
    // hands each IPv4 packet seen by the chosen local address to the categorizer and on to the
    // internal or external processing, until Stop or Exit clears gbWIPNEMContinue.

    public void WIPNEMRun()
    {
      // Only the cleanup loop in the finally block uses this counter, to walk every socket slot.
      int iI = 0;

      // A Start soon after Stop waits for the last run to end; then capture starts, and Stop
      // and Exit clear this.

      while ((gabSocketActive != null) && gabSocketActive[0]) Thread.Sleep(100);

      // The receive loop tests this flag on every pass, and Stop and Exit clear it, so it must be
      // set before the loop starts or the loop would not run at all.
      gbWIPNEMContinue = true;

      // Runs first so that the allocation, log opening and mail set-up below all work from the
      // values it parses.
      WIPNEMParseRuntimeVariables();

      // The arrays are sized once the parsed sizes are known.

      WIPNEMAllocateRuntimeArrays();

      // The day logs are opened before the first packet can produce a report, and the finally
      // block closes them however the loop ends.
      WIPNEMOpenLogFiles();

      // goMailMessage and goSmtpClient are created only in this branch, so the SendMailMessage
      // routines, which reuse that one message object for every report, depend on e-mail logging
      // having been on when the run started.
      if (gbLogUsingEMail == true)
      {
        // With no sender configured, the From address is built from the local host name, so a host
        // named ws01 sends as WIPNEM@ws01; MailMessage throws a FormatException if either address
        // cannot be parsed.
        if (gsFrom.Length == 0)
          goMailMessage = new MailMessage("WIPNEM@" + gsLocalHostName, gsTo);
        else
          goMailMessage = new MailMessage(gsFrom, gsTo);

        // Only the server name is given, so the client keeps the SmtpClient default port and
        // settings.
        goSmtpClient = new SmtpClient(gsMailServer);
      }

      // The packet is needed as text for the keyword and pattern searches and for the data
      // stream that the logs add when a list's _IPIL flag is on, and the e-mails when its _IPIM
      // flag is on.

      gbConvertPacketToString = (giSKOI_ListCount > 0) || (gsREOI_1.Length > 0) || (gsREOI_2.Length > 0) || (gsREOI_3.Length > 0) ||
                                (gbLogUsingFile && (gbCOI_IPIL || gbFCRDOI_IPIL || gbIPAOI_IPIL || gbNOI_IPIL || gbSKOI_IPIL ||
                                                    gbTCPSPOI_IPIL || gbUDPSPOI_IPIL || gbURLOI_IPIL)) ||
                                (gbLogUsingEMail && (gbCOI_IPIM || gbFCRDOI_IPIM || gbIPAOI_IPIM || gbNOI_IPIM || gbSKOI_IPIM ||
                                                     gbTCPSPOI_IPIM || gbUDPSPOI_IPIM || gbURLOI_IPIM));

      // Fresh arrays replace any left by an earlier run, so every active flag starts false until
      // the set-up below succeeds.
      gaoSocketList   = new Socket[gciSocketListMaximum];
      gabSocketActive = new bool[gciSocketListMaximum];
      // Slot 0 is the only socket this method opens, so reading starts there.
      giSocketToRead  = 0;

      // The outer try exists mainly for its finally block, which empties the lists and releases
      // the logs and sockets however the loop ends.
      try
      {
        // A raw IPv4 socket on the chosen local address, header included, receiving all.

        try
        {
          // Opening a raw socket on Windows needs administrator rights; without them this throws
          // and the inner catch reports it.
          gaoSocketList[0] = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.IP);
          // Port 0 is given because raw IP sockets have no ports; IPAddress.Parse throws on a
          // malformed gsLIPATU, and the same catch reports that too.
          gaoSocketList[0].Bind(new IPEndPoint(IPAddress.Parse(gsLIPATU), 0));
          // With the header included, every received buffer begins with the IPv4 header, which is
          // what lets the address bytes be read at fixed offsets below.
          gaoSocketList[0].SetSocketOption(SocketOptionLevel.IP, SocketOptionName.HeaderIncluded, true);
          // ReceiveAll with an option value of 1 has the stack deliver every IPv4 packet passing
          // through the bound interface, not only those addressed to this socket.
          gaoSocketList[0].IOControl(IOControlCode.ReceiveAll, BitConverter.GetBytes(1), null);
          // Marked active only after all four set-up steps succeed; if any step fails this stays
          // false, the loop below never runs, and control goes straight to the cleanup.
          gabSocketActive[0] = true;
        }
        catch (Exception e)
        {
          // The exception text is shown as it is, and the method falls through to cleanup without
          // capturing anything.
          WIPNEMDisplayStatusMessage("Unable to monitor " + gsLIPATU + ": " + e.Message);
        }

        // Both conditions are checked again on every pass: a cleared continue flag ends the run,
        // and so does an inactive slot at giSocketToRead.
        while (gbWIPNEMContinue && gabSocketActive[giSocketToRead])
        {
          // Called before every poll, so it runs once per pass whether or not a packet then
          // arrives.
          WIPNEMWaitOnSockets();

          // Stop and Exit only clear gbWIPNEMContinue, so no wait for a packet lasts longer
          // than a second.

          if ((gaoSocketList[giSocketToRead].Poll(1000000, SelectMode.SelectRead) == false) || (gbWIPNEMContinue == false)) continue;

          // Each Receive returns one whole datagram, and giPacketLength is the number of valid
          // bytes in the buffer; it bounds the text conversion and is reported as PL.
          giPacketLength = gaoSocketList[giSocketToRead].Receive(gabPacketBuffer);

          // The processing methods only ever set these flags, so each packet starts afresh.

          gbProcessPacket        = true;
          gbFoundSIPA            = false;
          gbFoundDIPA            = false;
          gbReverseIPAs          = false;
          // With this false, the first report for a packet that needs the username list looks it
          // up, and later reports for the same packet reuse gsUsernameList.
          gbUsernameListResolved = false;

          // Encoding.ASCII turns each byte above 127 into '?', so the text keeps one character per
          // byte and its length equals giPacketLength.
          if (gbConvertPacketToString == true)
            gsPacketBuffer = Encoding.ASCII.GetString(gabPacketBuffer, 0, giPacketLength);

          gsSourceIPA      = String.Format("{0}.{1}.{2}.{3}", gabPacketBuffer[12], gabPacketBuffer[13], gabPacketBuffer[14], gabPacketBuffer[15]);
          // Bytes 16 to 19 hold the destination address, formatted the same way.
          gsDestinationIPA = String.Format("{0}.{1}.{2}.{3}", gabPacketBuffer[16], gabPacketBuffer[17], gabPacketBuffer[18], gabPacketBuffer[19]);

          // The test is an exact, case-sensitive match on "Y"; any other value skips the name
          // lookups.
          if (gsResolveIPAs == "Y")
          {
            // Each lookup blocks the capture thread until the resolver answers, and both addresses
            // are looked up for every packet.
            goIPHES = Dns.Resolve(gsSourceIPA);
            gsSourceHostName = goIPHES.HostName;

            goIPHED = Dns.Resolve(gsDestinationIPA);
            gsDestinationHostName = goIPHED.HostName;
          }
          else
          {
            // Without lookups, the addresses fill the host name fields, so the reports show each
            // address twice.
            gsSourceHostName      = gsSourceIPA;
            gsDestinationHostName = gsDestinationIPA;
          }

          // Its results are read back through gbProcessPacket and the two network values tested
          // below.
          WIPNEMProcessAndCategorizePacket();

          // A packet the categorizer sets aside goes to neither processing path.
          if (gbProcessPacket == true)
          {
            // Only a packet between two internal networks is an internal one.

            if ((guSourceNetwork == gciI_SourceNetwork) && (guDestinationNetwork == gciI_DestinationNetwork))
              WIPNEMProcessPacket_I();
            else
              WIPNEMProcessPacket_E();
          }
        }
      }
      catch (ThreadInterruptedException)
      {
        // Stop and Exit interrupt a wait; gbWIPNEMContinue is already clear.
      }
      finally
      {
        // The lists are emptied with this run's sizes, so the next run starts with none.

        WIPNEMResetAll_E();
        WIPNEMResetAll_I();

        // The day logs opened as this run began are closed as it ends, after its last report.

        WIPNEMCloseLogFiles();

        // Every slot is visited, not only slot 0, and every active flag is cleared; slot 0 going
        // false is what releases a Start that is waiting in the sleep loop at the top of this
        // method.
        for (iI = 0; iI < gciSocketListMaximum; iI++)
        {
          // Slots that were never opened are null and are skipped.
          if (gaoSocketList[iI] != null) gaoSocketList[iI].Close();

          gabSocketActive[iI] = false;
        }
      }
    }

    // General purpose WIPNEM logging routine for the BoP_E (bytes or packets, external) structure.

    public void WIPNEMSaveLogMessageBoP_E()
    {
      // This version is for storage structure BoP_E, the same report as its status message.

      bool bConversationMatch = false;

      uint   uIA              = 0;
      uint   uDA              = 0;
      uint   uURLTI           = 0;
      uint   uPR              = 0;
      uint   uPS              = 0;

      string sDA  = "";
      string sHostName = "";
      string sIP_PacketType = "";

      // The span runs from the time stored in slot 0 of this source's conversation times up to
      // now, so every rate below is an average over the whole life of the conversation list, not
      // over the latest packets.
      TimeSpan tsDuration = System.DateTime.Now - gadtE_ConversationList[giIndexSIPA, 0];

      // Kilobits per second are bytes times 8, divided by seconds times 1000; 2,500,000 bytes over
      // 10 seconds gives 20,000,000 / 10,000 = 2000. The 8L makes the product a 64-bit value, and
      // Convert.ToUInt32 rounds the double to a whole number.
      uint uERDTR = Convert.ToUInt32((8L * gauE_BytesReceivedList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));
      // The send rate uses slot 0 of the bytes-sent list in the same way.
      uint uESDTR = Convert.ToUInt32((8L * gauE_BytesSentList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));

      // Packets per second over the same span: 300 packets over 10 seconds gives 30.
      uPR = Convert.ToUInt32(gauE_PacketsReceivedList[giIndexSIPA, 0] / tsDuration.TotalSeconds);
      uPS = Convert.ToUInt32(gauE_PacketsSentList[giIndexSIPA, 0] / tsDuration.TotalSeconds);

      // Nothing is logged unless an aggregate rate reaches its threshold.

      if ((uERDTR < guE_BRaT) && (uESDTR < guE_BRaT) && (uPR < guE_PRaT) && (uPS < guE_PRaT)) return;

      // The username list is looked up only once a report is certain to be written, so sources
      // below every threshold cost no lookup.
      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // Each entry starts with the current local time, then a headline naming the local host, the
      // source and the event.
      gswBoP_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswBoP_LogFile.WriteLine(" ");

      gswBoP_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "exceeded a byte or packet threshold (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork +
                               " network (" + gsMessageBodyNetworkName + ").");

      gswBoP_LogFile.WriteLine(" ");

      gswBoP_LogFile.WriteLine("Recent user account list:");

      gswBoP_LogFile.WriteLine(" ");
      // The username list is written as one indented line, whatever it holds.
      gswBoP_LogFile.WriteLine("   " + gsUsernameList);
      gswBoP_LogFile.WriteLine(" ");

      gswBoP_LogFile.WriteLine("Recent conversation list follows:");

      gswBoP_LogFile.WriteLine(" ");

      // Slot 0 holds the aggregate totals, so the walk starts at 1 and stops at this source's
      // count of used slots.
      for (uIA = 1; uIA < gaiE_ConversationListYCount[giIndexSIPA]; uIA++)
      {
        uDA = gauE_ConversationList[giIndexSIPA, uIA];
        // Addresses are stored as 32-bit values with the first octet highest, so 0xC0A80105
        // unpacks to 192.168.1.5.
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        // Host names sit in a parallel table, at the same index as each address.
        sHostName = gasE_HostNameList[giIndexSIPA, uIA];

        // Two type codes are tested, and everything else falls through to the UDP label.
        if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP";
        else if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP";
        else
          sIP_PacketType = "UDP";

        // This is reset for each entry so that a match on one conversation does not hide the next.
        bConversationMatch = false;

        // Patterns are plain substrings, matched case-sensitively anywhere in the host name, and
        // the first hit ends the search.
        for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
        {
          if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
          {
            bConversationMatch = true;
            break;
          }
        }

        // Per-conversation rates divide by the same span as the aggregate, taken from slot 0, not
        // from a start time of their own.
        uint uRDTR = Convert.ToUInt32((8L * gauE_BytesReceivedList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));
        uint uSDTR = Convert.ToUInt32((8L * gauE_BytesSentList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));

        uPR = Convert.ToUInt32(gauE_PacketsReceivedList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);
        uPS = Convert.ToUInt32(gauE_PacketsSentList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);

        // As in the status message, only conversations that reach a rate threshold are listed.

        if ((bConversationMatch == false) && ((uRDTR >= guE_BRaT) || (uSDTR >= guE_BRaT) || (uPR >= guE_PRaT) || (uPS >= guE_PRaT)))
        {
          // Each listed conversation takes two lines: the address pair first, then protocol,
          // ports, counters and rates.
          gswBoP_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                   "DIPA " + sDA + " (" + sHostName + ") ");
          // The service-port word carries the source port in its upper 16 bits and the destination
          // port in its lower 16.
          gswBoP_LogFile.WriteLine("       " + sIP_PacketType +
                                   " SP " + (gauE_ServicePortsList[giIndexSIPA, uIA] >> 16) +
                                   " DP " + (gauE_ServicePortsList[giIndexSIPA, uIA] & 0x0000FFFF) +
                                   " PR " + gauE_PacketsReceivedList[giIndexSIPA, uIA] +
                                   " PS " + gauE_PacketsSentList[giIndexSIPA, uIA] +
                                   " BR " + gauE_BytesReceivedList[giIndexSIPA, uIA] +
                                   " BS " + gauE_BytesSentList[giIndexSIPA, uIA] +
                                   " ERDTR " + uRDTR + "kb/s  ESDTR " + uSDTR + "kb/s ");

          gswBoP_LogFile.WriteLine(" ");
        }
      }

      // The aggregate rates computed at the start close the entry, after the conversation list.
      gswBoP_LogFile.WriteLine("Estimated aggregate receive data transfer rate is " + uERDTR + "kb/s");
      gswBoP_LogFile.WriteLine("Estimated aggregate send data transfer rate is "    + uESDTR + "kb/s");

      gswBoP_LogFile.WriteLine(" ");
    }

    // General purpose WIPNEM logging routine for the BoP_I (bytes or packets, internal) structure.

    public void WIPNEMSaveLogMessageBoP_I()
    {
      // This version is for storage structure BoP_I, the same report as its status message.

      bool bConversationMatch = false;

      uint   uIA              = 0;
      uint   uDA              = 0;
      uint   uURLTI           = 0;
      uint   uPR              = 0;
      uint   uPS              = 0;

      string sDA  = "";
      string sHostName = "";
      string sIP_PacketType = "";

      // Mirrors the external version, using the internal tables and the guI_ thresholds; the span
      // is again measured from this source's slot 0 time.
      TimeSpan tsDuration = System.DateTime.Now - gadtI_ConversationList[giIndexSIPA, 0];

      // With 500,000 bytes over 4 seconds this gives 4,000,000 / 4,000 = 1000 kb/s.
      uint uERDTR = Convert.ToUInt32((8L * gauI_BytesReceivedList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));
      uint uESDTR = Convert.ToUInt32((8L * gauI_BytesSentList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));

      uPR = Convert.ToUInt32(gauI_PacketsReceivedList[giIndexSIPA, 0] / tsDuration.TotalSeconds);
      uPS = Convert.ToUInt32(gauI_PacketsSentList[giIndexSIPA, 0] / tsDuration.TotalSeconds);

      // Nothing is logged unless an aggregate rate reaches its threshold.

      if ((uERDTR < guI_BRaT) && (uESDTR < guI_BRaT) && (uPR < guI_PRaT) && (uPS < guI_PRaT)) return;

      // As in the external version, the lookup happens only after the threshold test has passed.
      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      gswBoP_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswBoP_LogFile.WriteLine(" ");

      gswBoP_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "exceeded a byte or packet threshold (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork +
                               " network (" + gsMessageBodyNetworkName + ").");

      gswBoP_LogFile.WriteLine(" ");

      gswBoP_LogFile.WriteLine("Recent user account list:");

      gswBoP_LogFile.WriteLine(" ");
      gswBoP_LogFile.WriteLine("   " + gsUsernameList);
      gswBoP_LogFile.WriteLine(" ");

      gswBoP_LogFile.WriteLine("Recent conversation list follows:");

      gswBoP_LogFile.WriteLine(" ");

      // Only the used slots after aggregate slot 0 are listed, up to gaiI_ConversationListYCount
      // for this source.
      for (uIA = 1; uIA < gaiI_ConversationListYCount[giIndexSIPA]; uIA++)
      {
        uDA = gauI_ConversationList[giIndexSIPA, uIA];
        // A stored 0x0A140305 unpacks to 10.20.3.5.
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasI_HostNameList[giIndexSIPA, uIA];

        if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP";
        else if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP";
        else
          sIP_PacketType = "UDP";

        bConversationMatch = false;

        // The same URL ignore list serves both the internal and the external reports.
        for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
        {
          if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
          {
            bConversationMatch = true;
            break;
          }
        }

        // A conversation with 120,000 bytes received over 4 seconds is listed at 960,000 / 4,000 =
        // 240 kb/s.
        uint uRDTR = Convert.ToUInt32((8L * gauI_BytesReceivedList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));
        uint uSDTR = Convert.ToUInt32((8L * gauI_BytesSentList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));

        uPR = Convert.ToUInt32(gauI_PacketsReceivedList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);
        uPS = Convert.ToUInt32(gauI_PacketsSentList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);

        // As in the status message, only conversations that reach a rate threshold are listed.

        if ((bConversationMatch == false) && ((uRDTR >= guI_BRaT) || (uSDTR >= guI_BRaT) || (uPR >= guI_PRaT) || (uPS >= guI_PRaT)))
        {
          gswBoP_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                   "DIPA " + sDA + " (" + sHostName + ") ");
          // Ports come from the packed service-port word, so 0x01BB0050 shows as SP 443 DP 80.
          gswBoP_LogFile.WriteLine("       " + sIP_PacketType +
                                   " SP " + (gauI_ServicePortsList[giIndexSIPA, uIA] >> 16) +
                                   " DP " + (gauI_ServicePortsList[giIndexSIPA, uIA] & 0x0000FFFF) +
                                   " PR " + gauI_PacketsReceivedList[giIndexSIPA, uIA] +
                                   " PS " + gauI_PacketsSentList[giIndexSIPA, uIA] +
                                   " BR " + gauI_BytesReceivedList[giIndexSIPA, uIA] +
                                   " BS " + gauI_BytesSentList[giIndexSIPA, uIA] +
                                   " ERDTR " + uRDTR + "kb/s  ESDTR " + uSDTR + "kb/s ");

          gswBoP_LogFile.WriteLine(" ");
        }
      }

      gswBoP_LogFile.WriteLine("Estimated aggregate receive data transfer rate is " + uERDTR + "kb/s");
      gswBoP_LogFile.WriteLine("Estimated aggregate send data transfer rate is "    + uESDTR + "kb/s");

      gswBoP_LogFile.WriteLine(" ");
    }

    /// <summary>
    /// Writes one entry to the COI log about the packet now being handled, using the globals set
    /// for it; unlike the rate reports it has no threshold test and lists a single conversation.
    /// </summary>
    public void WIPNEMSaveLogMessageCOI()
    {
      // Resolve this network username list if it hasn't been done already.

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // The entry holds the time, the headline, the username list, and then the single SIPA/DIPA
      // pair with its protocol, ports and packet length.
      gswCOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswCOI_LogFile.WriteLine(" ");

      gswCOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered a conversation of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork +
                               " network (" + gsMessageBodyNetworkName + ").");

      gswCOI_LogFile.WriteLine(" ");

      gswCOI_LogFile.WriteLine("Recent user account list:");

      gswCOI_LogFile.WriteLine(" ");
      gswCOI_LogFile.WriteLine("   " + gsUsernameList);
      gswCOI_LogFile.WriteLine(" ");

      gswCOI_LogFile.WriteLine("Recent conversation list follows:");
      gswCOI_LogFile.WriteLine(" ");
      gswCOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      // gsMessageBodyTrailer is appended right after the packet length, with no separator.
      gswCOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswCOI_LogFile.WriteLine(" ");

      // When file logging is on, WIPNEMRun folds this flag into gbConvertPacketToString, so
      // gsPacketBuffer holds this packet's text, header bytes included, as converted there.
      if (gbCOI_IPIL == true)
      {
        gswCOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswCOI_LogFile.WriteLine(" ");
        gswCOI_LogFile.WriteLine(gsPacketBuffer);
        gswCOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// Has the same entry shape as the COI log, written to the FCRDOI log with its own headline and
    /// its own _IPIL flag.
    /// </summary>
    public void WIPNEMSaveLogMessageFCRDOI()
    {
      // Resolve this network username list if it hasn't been done already.

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      gswFCRDOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswFCRDOI_LogFile.WriteLine(" ");

      gswFCRDOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered a foreign country root domain of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork +
                               " network (" + gsMessageBodyNetworkName + ").");

      gswFCRDOI_LogFile.WriteLine(" ");

      gswFCRDOI_LogFile.WriteLine("Recent user account list:");

      gswFCRDOI_LogFile.WriteLine(" ");
      gswFCRDOI_LogFile.WriteLine("   " + gsUsernameList);
      gswFCRDOI_LogFile.WriteLine(" ");

      gswFCRDOI_LogFile.WriteLine("Recent conversation list follows:");
      gswFCRDOI_LogFile.WriteLine(" ");
      gswFCRDOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      gswFCRDOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswFCRDOI_LogFile.WriteLine(" ");

      // The packet text follows only when gbFCRDOI_IPIL is on, and that flag follows the FCRDOI
      // check box.
      if (gbFCRDOI_IPIL == true)
      {
        gswFCRDOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswFCRDOI_LogFile.WriteLine(" ");
        gswFCRDOI_LogFile.WriteLine(gsPacketBuffer);
        gswFCRDOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// Writes the IPAOI entry; unlike COI and FCRDOI it has no username list, so no lookup is made.
    /// </summary>
    public void WIPNEMSaveLogMessageIPAOI()
    {
      gswIPAOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswIPAOI_LogFile.WriteLine(" ");

      gswIPAOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered an IPA of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork +
                               " network (" + gsMessageBodyNetworkName + ").");

      gswIPAOI_LogFile.WriteLine(" ");

      gswIPAOI_LogFile.WriteLine("Recent conversation list follows:");
      gswIPAOI_LogFile.WriteLine(" ");
      gswIPAOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      gswIPAOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswIPAOI_LogFile.WriteLine(" ");

      // The packet text follows only when gbIPAOI_IPIL is on.
      if (gbIPAOI_IPIL == true)
      {
        gswIPAOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswIPAOI_LogFile.WriteLine(" ");
        gswIPAOI_LogFile.WriteLine(gsPacketBuffer);
        gswIPAOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// Has the same shape as the IPAOI entry, with no username list, and is written to the NOI log.
    /// </summary>
    public void WIPNEMSaveLogMessageNOI()
    {
      gswNOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswNOI_LogFile.WriteLine(" ");

      gswNOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered an IPA within a network of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork +
                               " network (" + gsMessageBodyNetworkName + ").");

      gswNOI_LogFile.WriteLine(" ");

      gswNOI_LogFile.WriteLine("Recent conversation list follows:");
      gswNOI_LogFile.WriteLine(" ");
      gswNOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      gswNOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswNOI_LogFile.WriteLine(" ");

      // The packet text goes in only when the NOI check box has turned gbNOI_IPIL on.
      if (gbNOI_IPIL == true)
      {
        gswNOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswNOI_LogFile.WriteLine(" ");
        gswNOI_LogFile.WriteLine(gsPacketBuffer);
        gswNOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// Writes the keyword-match entry; its headline always says external network and puts the match
    /// information last instead of before the network name.
    /// </summary>
    public void WIPNEMSaveLogMessageSKOI()
    {
      // Resolve this network username list if it hasn't been done already.

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      gswSKOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswSKOI_LogFile.WriteLine(" ");

      gswSKOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "external network (" + gsMessageBodyNetworkName +
                               ") keyword search match for " + gsMessageEventInfo + ".");

      gswSKOI_LogFile.WriteLine(" ");

      gswSKOI_LogFile.WriteLine("Recent user account list:");

      gswSKOI_LogFile.WriteLine(" ");
      gswSKOI_LogFile.WriteLine("   " + gsUsernameList);
      gswSKOI_LogFile.WriteLine(" ");

      gswSKOI_LogFile.WriteLine("Recent conversation list follows:");
      gswSKOI_LogFile.WriteLine(" ");
      gswSKOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      gswSKOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswSKOI_LogFile.WriteLine(" ");

      // WIPNEMRun converts packet text whenever a search keyword or pattern is configured, so
      // gsPacketBuffer is current here even when no _IPIL flag asks for it.
      if (gbSKOI_IPIL == true)
      {
        gswSKOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswSKOI_LogFile.WriteLine(" ");
        gswSKOI_LogFile.WriteLine(gsPacketBuffer);
        gswSKOI_LogFile.WriteLine(" ");
      }
    }

    // General purpose WIPNEM logging routine for SOU_E RPA SO structure.

    public void WIPNEMSaveLogMessageSOU_E()
    {
      // This version is for storage structure SOU_E.

      bool bScanCheck = false;
      bool bConversationMatch = false;

      uint   uIP_ClassB       = 0; 
      uint   uIA              = 0;
      uint   uDA              = 0;
      uint   uURLTI           = 0;

      string sDA  = "";
      string sHostName = "";
      string sIP_PacketType = "";

      // Resolve this network username list if it hasn't been done already.

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // The per-network counts are shared across calls and must be zeroed first, or counts from an
      // earlier report would add to this one and raise false scan flags.
      for (uIA = 0; uIA < 65536; uIA++) gauIP_ClassBCountList[uIA] = 0;

      // Check for a possible network scan.

      bScanCheck = false;

      // The count walks guE_CT slots starting at 0 and stops early at the first network that
      // reaches the threshold.
      for (uIA = 0; uIA < guE_CT; uIA++)
      {
        uIP_ClassB = gauE_ConversationList[giIndexSIPA, uIA];
        // Packs the first two octets of a big-endian IPv4 address into a 16-bit index, so
        // 10.20.x.x gives (10 << 8) + 20 = 2580. The index is always below 65536, which is why the
        // count list has exactly 65536 slots.
        uIP_ClassB = ((uIP_ClassB >> 24) << 8) + ((uIP_ClassB >> 16) & 0x000000ff);
        // Each slot adds one to its network's count, so the count is of conversations, not of
        // packets.
        gauIP_ClassBCountList[uIP_ClassB]++;
        // A scan is flagged as soon as any single first-two-octet network accounts for a third of
        // the conversation slots. With E_CT 128 the threshold is 42. With E_CT below 3 the
        // threshold is 0, so the first entry always sets the flag.
        if (gauIP_ClassBCountList[uIP_ClassB] >= (guE_CT/3))
        {
          bScanCheck = true;
          break;
        }
      }

      // SOU reports go to gswLogFile, the general log, not to one of the per-list logs.
      gswLogFile.WriteLine(System.DateTime.Now.ToString());

      gswLogFile.WriteLine(" ");

      // The headline is the only part of the entry that depends on the scan check; the rest is the
      // same either way.
      if (bScanCheck == true)
      {
        gswLogFile.WriteLine(gsLocalHostName    + ": " +
                             gsSourceIPA        + " (" + gsSourceHostName + ") " +
                             "appears to be scanning " + gsMessageBodyNetwork + " network " +
                             "(" + gsMessageBodyNetworkName + ").");
      }
      else
      {
        // This headline names the kind of network but not its name.
        gswLogFile.WriteLine(gsLocalHostName  + ": " +
                             gsSourceIPA      + " (" + gsSourceHostName + ") " +
                             "appears to be engaging in excessive usage on " +
                             gsMessageBodyNetwork + " network.");
      }

      gswLogFile.WriteLine(" ");

      gswLogFile.WriteLine("Recent user account list:");

      gswLogFile.WriteLine(" ");
      gswLogFile.WriteLine("   " + gsUsernameList);

      gswLogFile.WriteLine("Recent conversation list follows:");

      gswLogFile.WriteLine(" ");
 
      // The listing starts at slot 1 because slot 0 holds the aggregate byte totals, which are
      // reported separately after the loop. The scan check above does include slot 0.
      for (uIA = 1; uIA < guE_CT; uIA++)
      {
        // The listing runs to guE_CT, the configured table width, not to a per-source used count.
        uDA = gauE_ConversationList[giIndexSIPA, uIA];
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasE_HostNameList[giIndexSIPA, uIA];

        // Any type code that is neither the ICMP code nor the TCP code is labelled UDP.
        if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP"; 
        else if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP"; 
        else                         
          sIP_PacketType = "UDP"; 

        // Don't save the IA conversation entry if at least one
        // of the URL patterns in the URL Ignore List matches
        // the destination host name.

        bConversationMatch = false;

        // The ignore list is consulted only when it has entries; with an empty list every
        // conversation is listed.
        if (giURLTI_ListCount > 0)
        {
          for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
          {
            // A pattern found anywhere in the host name, position 0 included, suppresses the
            // entry. If a list entry is null, IndexOf throws.
            if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
            {
              bConversationMatch = true;
              break;
            }
          }
        }

        if (bConversationMatch == false)
        {
          // The rates in the detail line below divide by gtsDelta, not by a span from the
          // conversation timestamp, and use Convert.ToInt32; 1,000,000 bytes over a 60-second
          // gtsDelta gives 8,000,000 / 60,000, rounded to 133 kb/s.
          gswLogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "DIPA " + sDA + " (" + sHostName + ") ");
          // The upper 16 bits of the service-port word hold the source port and the lower 16 bits
          // hold the destination port. A value of 0x00500BB8 gives SP 80 and DP 3000.
          gswLogFile.WriteLine("       " + sIP_PacketType + 
                               " SP " +  (gauE_ServicePortsList[giIndexSIPA, uIA] >> 16) + 
                               " DP " +  (gauE_ServicePortsList[giIndexSIPA, uIA] & 0x00ffff) + 
                               " PR " +  gauE_PacketsReceivedList[giIndexSIPA, uIA] + 
                               " PS " +  gauE_PacketsSentList[giIndexSIPA, uIA] + 
                               " BR " +  gauE_BytesReceivedList[giIndexSIPA, uIA] + 
                               " BS " +  gauE_BytesSentList[giIndexSIPA, uIA] +
                               " ERDTR " +  Convert.ToInt32((gauE_BytesReceivedList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000)) + 
                               " kb/s ESDTR " +  Convert.ToInt32((gauE_BytesSentList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000))  + "kb/s"
                              );

          gswLogFile.WriteLine(" ");
        }
      }

      // Slot 0 of the byte lists is used as this source's aggregate, so the aggregate rates use
      // the same kb/s formula as each entry.
      gswLogFile.WriteLine("Estimated aggregate receive data transfer rate is " + Convert.ToInt32((gauE_BytesReceivedList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000)) + "kb/s");
      // The send aggregate comes from slot 0 of the bytes-sent list, with the same gtsDelta
      // divisor.
      gswLogFile.WriteLine("Estimated aggregate send data transfer rate is "    + Convert.ToInt32((gauE_BytesSentList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000))     + "kb/s");

      gswLogFile.WriteLine(" ");
    }

    // General purpose WIPNEM logging routine for SOU_I RPA SO structure.

    public void WIPNEMSaveLogMessageSOU_I()
    {
      // This version is for storage structure SOU_I.

      bool bScanCheck = false;
      bool bConversationMatch = false;

      uint   uIP_ClassB       = 0; 
      uint   uIA              = 0;
      uint   uDA              = 0;
      uint   uURLTI           = 0;

      string sDA  = "";
      string sHostName = "";
      string sIP_PacketType = "";

      // Resolve this network username list if it hasn't been done already.

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // These counts are shared with the SOU_E routine and must be cleared before each use.
      for (uIA = 0; uIA < 65536; uIA++) gauIP_ClassBCountList[uIA] = 0;

      // Check for a possible network scan.

      bScanCheck = false;

      // With the default guI_CT of 128, the threshold is 128 / 3 = 42 conversations in one
      // first-two-octet network.
      for (uIA = 0; uIA < guI_CT; uIA++)
      {
        uIP_ClassB = gauI_ConversationList[giIndexSIPA, uIA];
        // This uses the same two-octet packing and one-third threshold as the SOU_E version, here
        // driven by guI_CT.
        uIP_ClassB = ((uIP_ClassB >> 24) << 8) + ((uIP_ClassB >> 16) & 0x000000ff);
        gauIP_ClassBCountList[uIP_ClassB]++;
        if (gauIP_ClassBCountList[uIP_ClassB] >= (guI_CT/3))
        {
          bScanCheck = true;
        break;
        }
      }

      // Written to the same general log as the external report.
      gswLogFile.WriteLine(System.DateTime.Now.ToString());

      gswLogFile.WriteLine(" ");

      if (bScanCheck == true)
      {
        gswLogFile.WriteLine(gsLocalHostName    + ": " +
                             gsSourceIPA        + " (" + gsSourceHostName + ") " +
                             "appears to be scanning " + gsMessageBodyNetwork + " network " +
                             "(" + gsMessageBodyNetworkName + ").");
      }
      else
      {
        gswLogFile.WriteLine(gsLocalHostName  + ": " +
                             gsSourceIPA      + " (" + gsSourceHostName + ") " +
                             "appears to be engaging in excessive usage on " +
                             gsMessageBodyNetwork + " network.");
      }

      gswLogFile.WriteLine(" ");

      gswLogFile.WriteLine("Recent user account list:");

      gswLogFile.WriteLine(" ");
      gswLogFile.WriteLine("   " + gsUsernameList);

      gswLogFile.WriteLine("Recent conversation list follows:");

      gswLogFile.WriteLine(" ");
 
      // Slot 0 is left out because it carries the aggregate byte totals reported below.
      for (uIA = 1; uIA < guI_CT; uIA++)
      {
        // Walks slots 1 to guI_CT - 1 of this source's row, so a guI_CT of 128 lists up to 127
        // entries.
        uDA = gauI_ConversationList[giIndexSIPA, uIA];
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasI_HostNameList[giIndexSIPA, uIA];

        if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP"; 
        else if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP"; 
        else                         
          sIP_PacketType = "UDP"; 

        // Don't save the IA conversation entry if at least one
        // of the URL patterns in the URL Ignore List matches
        // the destination host name.

        bConversationMatch = false;

        if (giURLTI_ListCount > 0)
        {
          for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
          {
            // As in the SOU_E routine, a pattern found anywhere in the host name suppresses the
            // entry.
            if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
            {
              bConversationMatch = true;
              break;
            }
          }
        }

        if (bConversationMatch == false)
        {
          // Detail-line rates use gtsDelta, so 300,000 bytes over 30 seconds reads as 2,400,000 /
          // 30,000 = 80 kb/s.
          gswLogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "DIPA " + sDA + " (" + sHostName + ") ");
          gswLogFile.WriteLine("       " + sIP_PacketType + 
                               " SP " +  (gauI_ServicePortsList[giIndexSIPA, uIA] >> 16) + 
                               " DP " +  (gauI_ServicePortsList[giIndexSIPA, uIA] & 0x00ffff) + 
                               " PR " +  gauI_PacketsReceivedList[giIndexSIPA, uIA] + 
                               " PS " +  gauI_PacketsSentList[giIndexSIPA, uIA] + 
                               " BR " +  gauI_BytesReceivedList[giIndexSIPA, uIA] + 
                               " BS " +  gauI_BytesSentList[giIndexSIPA, uIA] +
                               " ERDTR " +  Convert.ToInt32((gauI_BytesReceivedList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000)) + 
                               " kb/s ESDTR " +  Convert.ToInt32((gauI_BytesSentList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000))  + "kb/s"
                              );

          gswLogFile.WriteLine(" ");
        }
      }

      // The aggregate lines come from slot 0 of the internal byte lists.
      gswLogFile.WriteLine("Estimated aggregate receive data transfer rate is " + Convert.ToInt32((gauI_BytesReceivedList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000)) + "kb/s");
      gswLogFile.WriteLine("Estimated aggregate send data transfer rate is "    + Convert.ToInt32((gauI_BytesSentList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000))     + "kb/s");

      gswLogFile.WriteLine(" ");
    }

    /// <summary>
    /// Writes the TCP port entry; it has no username list, so no lookup is made.
    /// </summary>
    public void WIPNEMSaveLogMessageTCPSPOI()
    {
      gswTCPSPOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswTCPSPOI_LogFile.WriteLine(" ");

      gswTCPSPOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered a TCP service port of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork + 
                               " network (" + gsMessageBodyNetworkName + ").");

      gswTCPSPOI_LogFile.WriteLine(" ");

      gswTCPSPOI_LogFile.WriteLine("Recent conversation list follows:");
      gswTCPSPOI_LogFile.WriteLine(" ");
      gswTCPSPOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      // guSourcePort and guDestinationPort are the current packet's ports, not values taken from
      // the conversation tables.
      gswTCPSPOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswTCPSPOI_LogFile.WriteLine(" ");

      // The captured packet text is written only when the TCP port-of-interest option is enabled,
      // and that option is set from cb_TCPSPOI when settings are saved.
      if (gbTCPSPOI_IPIL == true)
      {
        gswTCPSPOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswTCPSPOI_LogFile.WriteLine(" ");
        gswTCPSPOI_LogFile.WriteLine(gsPacketBuffer);
        gswTCPSPOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// The same as the TCP port entry but for UDP ports, with a blank line between the address pair
    /// and the detail line.
    /// </summary>
    public void WIPNEMSaveLogMessageUDPSPOI()
    {
      gswUDPSPOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswUDPSPOI_LogFile.WriteLine(" ");

      gswUDPSPOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered a UDP service port of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork + 
                               " network (" + gsMessageBodyNetworkName + ").");

      gswUDPSPOI_LogFile.WriteLine(" ");

      gswUDPSPOI_LogFile.WriteLine("Recent conversation list follows:");
      gswUDPSPOI_LogFile.WriteLine(" ");
      gswUDPSPOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      gswUDPSPOI_LogFile.WriteLine(" ");
      gswUDPSPOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswUDPSPOI_LogFile.WriteLine(" ");

      // The packet text is added only when the UDP port-of-interest option is on.
      if (gbUDPSPOI_IPIL == true)
      {
        gswUDPSPOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswUDPSPOI_LogFile.WriteLine(" ");
        gswUDPSPOI_LogFile.WriteLine(gsPacketBuffer);
        gswUDPSPOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// Writes the URL-of-interest entry, with the username list, to the URLOI log.
    /// </summary>
    public void WIPNEMSaveLogMessageURLOI()
    {
      // Resolve this network username list if it hasn't been done already.

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      gswURLOI_LogFile.WriteLine(System.DateTime.Now.ToString());

      gswURLOI_LogFile.WriteLine(" ");

      gswURLOI_LogFile.WriteLine(gsLocalHostName + ": " +
                               gsSourceIPA + " (" + gsSourceHostName + ") " +
                               "encountered an URL of interest (" +
                               gsMessageEventInfo + ") on " + gsMessageBodyNetwork + 
                               " network (" + gsMessageBodyNetworkName + ").");

      gswURLOI_LogFile.WriteLine(" ");

      gswURLOI_LogFile.WriteLine("Recent user account list:");

      gswURLOI_LogFile.WriteLine(" ");
      gswURLOI_LogFile.WriteLine("   " + gsUsernameList);
      gswURLOI_LogFile.WriteLine(" ");

      gswURLOI_LogFile.WriteLine("Recent conversation list follows:");
      gswURLOI_LogFile.WriteLine(" ");
      gswURLOI_LogFile.WriteLine("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                 "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
      gswURLOI_LogFile.WriteLine("       " + gsIP_PacketType +
                                 " SP " + guSourcePort + " DP " + guDestinationPort +
                                 " PL " + giPacketLength + gsMessageBodyTrailer);

      gswURLOI_LogFile.WriteLine(" ");

      // The packet text is added only when the URL-of-interest option is on.
      if (gbURLOI_IPIL == true)
      {
        gswURLOI_LogFile.WriteLine("Portion of matching data stream follows:");
        gswURLOI_LogFile.WriteLine(" ");
        gswURLOI_LogFile.WriteLine(gsPacketBuffer);
        gswURLOI_LogFile.WriteLine(" ");
      }
    }

    /// <summary>
    /// Copies the UI state into both the in-memory globals and HKLM\SOFTWARE\WIPNEM\Parameters.
    /// Each numeric box is replaced with its default when empty, before it is saved and parsed.
    /// Writing under HKLM needs write access to that hive; otherwise the open calls return null or
    /// throw.
    /// </summary>
    public void WIPNEMSaveRegistryVariables()
    {
      // Save all variables, even those in the registry that don't have
      // a corresponding UI control.

      if (cb_COI.Checked == true)
      {
        // One check box drives both the log flag and the mail flag of a list, and the "Y"/"N"
        // strings mirror those booleans so they can be saved.
        gbCOI_IPIL   = true;
        gbCOI_IPIM   = true;
        gsCOI_IPIL   = "Y";
        gsCOI_IPIM   = "Y";
      }
      else
      {
        gbCOI_IPIL   = false;
        gbCOI_IPIM   = false;
        gsCOI_IPIL   = "N";
        gsCOI_IPIM   = "N";
      }

      if (cb_FCRDOI.Checked == true)
      {
        gbFCRDOI_IPIL   = true;
        gbFCRDOI_IPIM   = true;
        gsFCRDOI_IPIL   = "Y";
        gsFCRDOI_IPIM   = "Y";
      }
      else
      {
        gbFCRDOI_IPIL   = false;
        gbFCRDOI_IPIM   = false;
        gsFCRDOI_IPIL   = "N";
        gsFCRDOI_IPIM   = "N";
      }

      if (cb_IPAOI.Checked == true)
      {
        gbIPAOI_IPIL   = true;
        gbIPAOI_IPIM   = true;
        gsIPAOI_IPIL   = "Y";
        gsIPAOI_IPIM   = "Y";
      }
      else
      {
        gbIPAOI_IPIL   = false;
        gbIPAOI_IPIM   = false;
        gsIPAOI_IPIL   = "N";
        gsIPAOI_IPIM   = "N";
      }

      if (cb_NOI.Checked == true)
      {
        gbNOI_IPIL   = true;
        gbNOI_IPIM   = true;
        gsNOI_IPIL   = "Y";
        gsNOI_IPIM   = "Y";
      }
      else
      {
        gbNOI_IPIL   = false;
        gbNOI_IPIM   = false;
        gsNOI_IPIL   = "N";
        gsNOI_IPIM   = "N";
      }

      if (cb_SKOI.Checked == true)
      {
        gbSKOI_IPIL   = true;
        gbSKOI_IPIM   = true;
        gsSKOI_IPIL   = "Y";
        gsSKOI_IPIM   = "Y";
      }
      else
      {
        gbSKOI_IPIL   = false;
        gbSKOI_IPIM   = false;
        gsSKOI_IPIL   = "N";
        gsSKOI_IPIM   = "N";
      }

      if (cb_TCPSPOI.Checked == true)
      {
        gbTCPSPOI_IPIL   = true;
        gbTCPSPOI_IPIM   = true;
        gsTCPSPOI_IPIL   = "Y";
        gsTCPSPOI_IPIM   = "Y";
      }
      else
      {
        gbTCPSPOI_IPIL   = false;
        gbTCPSPOI_IPIM   = false;
        gsTCPSPOI_IPIL   = "N";
        gsTCPSPOI_IPIM   = "N";
      }

      if (cb_UDPSPOI.Checked == true)
      {
        gbUDPSPOI_IPIL   = true;
        gbUDPSPOI_IPIM   = true;
        gsUDPSPOI_IPIL   = "Y";
        gsUDPSPOI_IPIM   = "Y";
      }
      else
      {
        gbUDPSPOI_IPIL   = false;
        gbUDPSPOI_IPIM   = false;
        gsUDPSPOI_IPIL   = "N";
        gsUDPSPOI_IPIM   = "N";
      }

      if (cb_URLOI.Checked == true)
      {
        gbURLOI_IPIL   = true;
        gbURLOI_IPIM   = true;
        gsURLOI_IPIL   = "Y";
        gsURLOI_IPIM   = "Y";
      }
      else
      {
        gbURLOI_IPIL   = false;
        gbURLOI_IPIM   = false;
        gsURLOI_IPIL   = "N";
        gsURLOI_IPIM   = "N";
      }

      // rkRP is used only to make sure the key path exists; rkRPA is the key the values are
      // written into.
      RegistryKey rkRP     = null;

      RegistryKey rkRPA    = null;

      // Opened for writing; null here means the WIPNEM key is missing or cannot be opened.
      rkRP     = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WIPNEM\\", true);

      // When the WIPNEM key does not exist, it is created first and Parameters is created beneath
      // it. If SOFTWARE cannot be opened for writing, rkRP is null and CreateSubKey throws.
      if (rkRP == null)
      {
        // SOFTWARE under HKLM is opened for writing only so that the WIPNEM key can be created.
        rkRP = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\", true);
        // CreateSubKey returns the new key, which is closed at once because only its existence
        // matters here.
        rkRP.CreateSubKey("WIPNEM").Close();

        rkRP.Close();

        // Reopened so that Parameters can be created beneath the new key; if it still cannot be
        // opened, Parameters is not created and rkRPA below comes back null.
        rkRP = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WIPNEM", true);


        if (rkRP != null)
        {
          rkRP.CreateSubKey("Parameters").Close();

          rkRP.Close();
        }
      }
      else
      {
        // When WIPNEM exists but Parameters is missing, only Parameters is created.
        rkRP.Close();

        // Null here means Parameters is missing.
        rkRP = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WIPNEM\\Parameters\\", true);

        if (rkRP == null)
        {
          rkRP = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WIPNEM", true);

          if (rkRP != null)
          {
            rkRP.CreateSubKey("Parameters").Close();

            rkRP.Close();
          }
        }
        else
        {
          // Parameters already exists, and this key was only opened to check that.
          rkRP.Close();
        }
      }

      // The key is reopened here so that all values are written under Parameters. If it still
      // cannot be opened, nothing is saved and the globals keep their previous values.
      rkRPA     = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WIPNEM\\Parameters\\", true);

      if (rkRPA != null)
      {
      // Each value is written to the registry and copied into its global on the same line, so the
      // two are updated together, value by value.
      rkRPA.SetValue("COI",    tb_COI.Text);             gsCOI = tb_COI.Text;
      // The flag strings come from the check box handling at the top of this method.
      rkRPA.SetValue("COIIPIL", gsCOI_IPIL);
      rkRPA.SetValue("COIIPIM", gsCOI_IPIM);
      rkRPA.SetValue("CTI",    tb_CTI.Text);             gsCTI = tb_CTI.Text;

      // An empty box is filled with its default so that Convert.ToUInt32 never receives an empty
      // string. Non-numeric or negative text would still throw a FormatException or
      // OverflowException after earlier values had already been written.
      if (mtb_EBRaT.Text.Length == 0)
        mtb_EBRaT.Text = "5";

      // guE_BRaT is the kb/s threshold that the external BoP routines compare byte rates against;
      // an empty box gives 5.
      rkRPA.SetValue("E_BRaT",  mtb_EBRaT.Text);        guE_BRaT = Convert.ToUInt32(mtb_EBRaT.Text);

      if (mtb_EBReT.Text.Length == 0)
        mtb_EBReT.Text = "10000000";

      rkRPA.SetValue("E_BReT",  mtb_EBReT.Text);        guE_BReT = Convert.ToUInt32(mtb_EBReT.Text);

      if (mtb_EBSeT.Text.Length == 0)
        mtb_EBSeT.Text = "1000000";

      rkRPA.SetValue("E_BSeT",  mtb_EBSeT.Text);        guE_BSeT = Convert.ToUInt32(mtb_EBSeT.Text);

      if (mtb_ECT.Text.Length == 0)
        mtb_ECT.Text = "128";

      // E_CT sets both the number of conversation slots walked by the SOU_E logging routine and
      // its scan threshold of E_CT/3.
      rkRPA.SetValue("E_CT",    mtb_ECT.Text);          guE_CT = Convert.ToUInt32(mtb_ECT.Text);

      if (mtb_EPRaT.Text.Length == 0)
        mtb_EPRaT.Text = "1";

      // guE_PRaT is the packets-per-second threshold that the external BoP routines compare
      // against; an empty box gives 1.
      rkRPA.SetValue("E_PRaT",  mtb_EPRaT.Text);        guE_PRaT = Convert.ToUInt32(mtb_EPRaT.Text);

      if (mtb_EPReT.Text.Length == 0)
        mtb_EPReT.Text = "25000";

      rkRPA.SetValue("E_PReT",  mtb_EPReT.Text);        guE_PReT = Convert.ToUInt32(mtb_EPReT.Text);

      if (mtb_EPSeT.Text.Length == 0)
        mtb_EPSeT.Text = "25000";

      rkRPA.SetValue("E_PSeT",  mtb_EPSeT.Text);        guE_PSeT = Convert.ToUInt32(mtb_EPSeT.Text);

      rkRPA.SetValue("FCRDOI", tb_FCRDOI.Text);         gsFCRDOI = tb_FCRDOI.Text;
      rkRPA.SetValue("FCRDOI_IPIL", gsFCRDOI_IPIL);
      rkRPA.SetValue("FCRDOI_IPIM", gsFCRDOI_IPIM);
      rkRPA.SetValue("FCRDTI", tb_FCRDTI.Text);         gsFCRDTI = tb_FCRDTI.Text;

      if (mtb_IBRaT.Text.Length == 0)
        mtb_IBRaT.Text = "5";

      // The internal byte rate threshold, guI_BRaT, also defaults to 5 kb/s.
      rkRPA.SetValue("I_BRaT",  mtb_IBRaT.Text);        guI_BRaT = Convert.ToUInt32(mtb_IBRaT.Text);

      if (mtb_IBReT.Text.Length == 0)
        mtb_IBReT.Text = "10000000";

      rkRPA.SetValue("I_BReT",  mtb_IBReT.Text);        guI_BReT = Convert.ToUInt32(mtb_IBReT.Text);

      if (mtb_IBSeT.Text.Length == 0)
        mtb_IBSeT.Text = "10000000";

      rkRPA.SetValue("I_BSeT",  mtb_IBSeT.Text);        guI_BSeT = Convert.ToUInt32(mtb_IBSeT.Text);

      if (mtb_ICT.Text.Length == 0)
        mtb_ICT.Text = "128";

      // ICT plays the same role for the SOU_I routine, through guI_CT.
      rkRPA.SetValue("I_CT",    mtb_ICT.Text);         guI_CT = Convert.ToUInt32(mtb_ICT.Text);

      // The ignore check boxes are kept only as "Y"/"N" strings, both in the registry and in the
      // globals.
      if (cb_IgnoreICMP.Checked == true)
      {
        rkRPA.SetValue("IICMP", "Y"); gsIgnoreICMP = "Y"; 
      }
      else
      {
        rkRPA.SetValue("IICMP", "N"); gsIgnoreICMP = "N"; 
      }

      // The internal networks and their names are saved as typed, with no check in this method.
      rkRPA.SetValue("I_N",     tb_IN.Text);          gsI_Networks    = tb_IN.Text;
      rkRPA.SetValue("I_NN",    tb_INN.Text);         gsI_NetworkNames = tb_INN.Text;

      rkRPA.SetValue("IPAOI", tb_IPAOI.Text);           gsIPAOI = tb_IPAOI.Text;
      rkRPA.SetValue("IPAOI_IPIL", gsIPAOI_IPIL);
      rkRPA.SetValue("IPAOI_IPIM", gsIPAOI_IPIM);
      rkRPA.SetValue("IPATI", tb_IPATI.Text);           gsIPATI = tb_IPATI.Text;

      if (mtb_IPRaT.Text.Length == 0)
        mtb_IPRaT.Text = "5";

      // guI_PRaT, the internal packets-per-second threshold, defaults to 5, where the external one
      // defaults to 1.
      rkRPA.SetValue("I_PRaT",  mtb_IPRaT.Text);        guI_PRaT = Convert.ToUInt32(mtb_IPRaT.Text);

      if (mtb_IPReT.Text.Length == 0)
        mtb_IPReT.Text = "25000";

      rkRPA.SetValue("I_PReT",  mtb_IPReT.Text);        guI_PReT = Convert.ToUInt32(mtb_IPReT.Text);

      if (mtb_IPSeT.Text.Length == 0)
        mtb_IPSeT.Text = "25000";

      rkRPA.SetValue("I_PSeT",  mtb_IPSeT.Text);        guI_PSeT = Convert.ToUInt32(mtb_IPSeT.Text);

      if (cb_IgnoreTCP.Checked == true)
      {
        rkRPA.SetValue("ITCP", "Y"); gsIgnoreTCP = "Y";
      }
      else
      {
        rkRPA.SetValue("ITCP", "N"); gsIgnoreTCP = "N"; 
      }

      if (cb_IgnoreUDP.Checked == true)
      {
        rkRPA.SetValue("IUDP", "Y"); gsIgnoreUDP = "Y"; 
      }
      else
      {
        rkRPA.SetValue("IUDP", "N"); gsIgnoreUDP = "N"; 
      }

      // The license code is saved as typed; this method does not check whether it is valid.
      rkRPA.SetValue("LC", tb_LC.Text);               gsLicenseCode = tb_LC.Text;

      // The log directory is saved without checking that it exists.
      rkRPA.SetValue("LFD", tb_LFD.Text);             gsLogFileDirectory = tb_LFD.Text;

      // LIPATU is written straight from its global because it has no UI control.
      rkRPA.SetValue("LIPATU", gsLIPATU);

      // gsMailServer becomes the SmtpClient host when the next run starts; a capture already
      // running keeps its current client.
      rkRPA.SetValue("MS",    tb_MS.Text);            gsMailServer = tb_MS.Text;
      rkRPA.SetValue("NOI",   tb_NOI.Text);           gsNOI = tb_NOI.Text;
      rkRPA.SetValue("NOI_IPIL", gsNOI_IPIL);
      rkRPA.SetValue("NOI_IPIM", gsNOI_IPIM);
      rkRPA.SetValue("NTI",   tb_NTI.Text);           gsNTI = tb_NTI.Text;

      // OS is always written as "D".
      rkRPA.SetValue("OS", "D"); 

      // Three separate pattern slots; any one that is not empty makes WIPNEMRun convert packet
      // text.
      rkRPA.SetValue("REOI_1",   tb_REOI_1.Text);            gsREOI_1 = tb_REOI_1.Text;
      rkRPA.SetValue("REOI_2",   tb_REOI_2.Text);            gsREOI_2 = tb_REOI_2.Text;
      rkRPA.SetValue("REOI_3",   tb_REOI_3.Text);            gsREOI_3 = tb_REOI_3.Text;

      rkRPA.SetValue("SKOI", tb_SKOI.Text);           gsSKOI = tb_SKOI.Text;
      rkRPA.SetValue("SKOI_IPIL", gsSKOI_IPIL);
      rkRPA.SetValue("SKOI_IPIM", gsSKOI_IPIM);
      rkRPA.SetValue("SKTI", tb_SKTI.Text);           gsSKTI = tb_SKTI.Text;

      // gsTo is the recipient that WIPNEMRun passes to MailMessage when the next run starts.
      rkRPA.SetValue("T",           tb_T.Text);             gsTo = tb_T.Text;

      rkRPA.SetValue("TCPSPOI", tb_TCPSPOI.Text);     gsTCPSPOI = tb_TCPSPOI.Text;
      rkRPA.SetValue("TCPSPOI_IPIL", gsTCPSPOI_IPIL);
      rkRPA.SetValue("TCPSPOI_IPIM", gsTCPSPOI_IPIM);
      rkRPA.SetValue("TCPSPTI", tb_TCPSPTI.Text);     gsTCPSPTI = tb_TCPSPTI.Text;

      rkRPA.SetValue("UDPSPOI", tb_UDPSPOI.Text);     gsUDPSPOI = tb_UDPSPOI.Text;
      rkRPA.SetValue("UDPSPOI_IPIL", gsUDPSPOI_IPIL);
      rkRPA.SetValue("UDPSPOI_IPIM", gsUDPSPOI_IPIM);
      rkRPA.SetValue("UDPSPTI", tb_UDPSPTI.Text);     gsUDPSPTI = tb_UDPSPTI.Text;

      rkRPA.SetValue("URLOI",  tb_URLOI.Text);        gsURLOI = tb_URLOI.Text;
      rkRPA.SetValue("URLOI_IPIL", gsURLOI_IPIL);
      rkRPA.SetValue("URLOI_IPIM", gsURLOI_IPIM);
      rkRPA.SetValue("URLTI",  tb_URLTI.Text);        gsURLTI = tb_URLTI.Text;

      // The version string depends on whether the license code was validated earlier. It is not
      // re-checked against the LC value saved above.
      if (gbLicenseCodeValid == true)
      {
        gsVersion = "WIPNEM Licensed Edition v1.0";
      }
      else
      {
        gsVersion = "WIPNEM Shareware Edition v1.0";
      }

      // V is written last, once the version string has been chosen.
      rkRPA.SetValue("V", gsVersion);

      // The close sits inside the null check, so the key is closed only when it was opened.
      rkRPA.Close();
      }
    }

    /// <summary>
    /// Builds the external byte-or-packet threshold report as an e-mail; it reuses goMailMessage
    /// from WIPNEMRun and replaces its Subject and Body each time.
    /// </summary>
    public void WIPNEMSendMailMessageBoP_E()
    {
      uint   uIA = 0;
      uint   uDA = 0;
      uint   uURLTI = 0;
      uint   uPR = 0;
      uint   uPS = 0;

      bool   bConversationMatch = false;

      string sDA = "";
      string sHostName = "";
      string sIP_PacketType = "";

      // The span and the rates are computed exactly as in the log version, so the log and the mail
      // agree on which sources pass.
      TimeSpan tsDuration = System.DateTime.Now - gadtE_ConversationList[giIndexSIPA, 0];

      uint uERDTR = Convert.ToUInt32((8L * gauE_BytesReceivedList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));
      uint uESDTR = Convert.ToUInt32((8L * gauE_BytesSentList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));

      uPR = Convert.ToUInt32(gauE_PacketsReceivedList[giIndexSIPA, 0] / tsDuration.TotalSeconds);
      uPS = Convert.ToUInt32(gauE_PacketsSentList[giIndexSIPA, 0] / tsDuration.TotalSeconds);

      // Nothing is sent unless an aggregate rate reaches its threshold, as for the status message.

      if ((uERDTR < guE_BRaT) && (uESDTR < guE_BRaT) && (uPR < guE_PRaT) && (uPS < guE_PRaT)) return;

      // The lookup happens only after the threshold test has passed.
      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // The headline is built once and used both as the subject, after the host name, and as the
      // first line of the body.
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "exceeded a byte or packet threshold (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      // Lines in the body end with CRLF, and blank lines separate the sections.
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n";

      // Conversations are appended to the body one at a time, two lines each, followed by a blank
      // line.
      for (uIA = 1; uIA < gaiE_ConversationListYCount[giIndexSIPA]; uIA++)
      {
        uDA = gauE_ConversationList[giIndexSIPA, uIA];
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasE_HostNameList[giIndexSIPA, uIA];

        if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP";
        else if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP";
        else
          sIP_PacketType = "UDP";

        bConversationMatch = false;

        for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
        {
          if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
          {
            bConversationMatch = true;
            break;
          }
        }

        uint uRDTR = Convert.ToUInt32((8L * gauE_BytesReceivedList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));
        uint uSDTR = Convert.ToUInt32((8L * gauE_BytesSentList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));

        uPR = Convert.ToUInt32(gauE_PacketsReceivedList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);
        uPS = Convert.ToUInt32(gauE_PacketsSentList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);

        // Entries that match the URL ignore list, or that are below all four rate thresholds, are
        // left out.
        if ((bConversationMatch == false) && ((uRDTR >= guE_BRaT) || (uSDTR >= guE_BRaT) || (uPR >= guE_PRaT) || (uPS >= guE_PRaT)))
        {
          goMailMessage.Body += "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                "DIPA " + sDA + " (" + sHostName + ") \r\n" +
                                "       " + sIP_PacketType +
                                " SP " + (gauE_ServicePortsList[giIndexSIPA, uIA] >> 16) +
                                " DP " + (gauE_ServicePortsList[giIndexSIPA, uIA] & 0x0000FFFF) +
                                " PR " + gauE_PacketsReceivedList[giIndexSIPA, uIA] +
                                " PS " + gauE_PacketsSentList[giIndexSIPA, uIA] +
                                " BR " + gauE_BytesReceivedList[giIndexSIPA, uIA] +
                                " BS " + gauE_BytesSentList[giIndexSIPA, uIA] +
                                " ERDTR " + uRDTR + "kb/s  ESDTR " + uSDTR + "kb/s \r\n\r\n";
        }
      }

      goMailMessage.Body += "Estimated aggregate receive data transfer rate is " + uERDTR + "kb/s\r\n" +
                            "Estimated aggregate send data transfer rate is "    + uESDTR + "kb/s\r\n";

      // The message is sent only after the whole body is built, on the capture thread.
      WIPNEMSendSMTPMessage();
    }

    public void WIPNEMSendMailMessageBoP_I()
    {
      uint   uIA = 0;
      uint   uDA = 0;
      uint   uURLTI = 0;
      uint   uPR = 0;
      uint   uPS = 0;

      bool   bConversationMatch = false;

      string sDA = "";
      string sHostName = "";
      string sIP_PacketType = "";

      // The span again starts at this source's slot 0 time in the internal list.
      TimeSpan tsDuration = System.DateTime.Now - gadtI_ConversationList[giIndexSIPA, 0];

      uint uERDTR = Convert.ToUInt32((8L * gauI_BytesReceivedList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));
      uint uESDTR = Convert.ToUInt32((8L * gauI_BytesSentList[giIndexSIPA, 0]) / (tsDuration.TotalSeconds * 1000));

      uPR = Convert.ToUInt32(gauI_PacketsReceivedList[giIndexSIPA, 0] / tsDuration.TotalSeconds);
      uPS = Convert.ToUInt32(gauI_PacketsSentList[giIndexSIPA, 0] / tsDuration.TotalSeconds);

      // Nothing is sent unless an aggregate rate reaches its threshold, as for the status message.

      if ((uERDTR < guI_BRaT) && (uESDTR < guI_BRaT) && (uPR < guI_PRaT) && (uPS < guI_PRaT)) return;

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "exceeded a byte or packet threshold (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n";

      for (uIA = 1; uIA < gaiI_ConversationListYCount[giIndexSIPA]; uIA++)
      {
        uDA = gauI_ConversationList[giIndexSIPA, uIA];
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasI_HostNameList[giIndexSIPA, uIA];

        if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP";
        else if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP";
        else
          sIP_PacketType = "UDP";

        bConversationMatch = false;

        for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
        {
          if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
          {
            bConversationMatch = true;
            break;
          }
        }

        uint uRDTR = Convert.ToUInt32((8L * gauI_BytesReceivedList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));
        uint uSDTR = Convert.ToUInt32((8L * gauI_BytesSentList[giIndexSIPA, uIA]) / (tsDuration.TotalSeconds * 1000));

        uPR = Convert.ToUInt32(gauI_PacketsReceivedList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);
        uPS = Convert.ToUInt32(gauI_PacketsSentList[giIndexSIPA, uIA] / tsDuration.TotalSeconds);

        // An entry is included when it is not ignored and any one of its four rates reaches its
        // threshold.
        if ((bConversationMatch == false) && ((uRDTR >= guI_BRaT) || (uSDTR >= guI_BRaT) || (uPR >= guI_PRaT) || (uPS >= guI_PRaT)))
        {
          goMailMessage.Body += "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                "DIPA " + sDA + " (" + sHostName + ") \r\n" +
                                "       " + sIP_PacketType +
                                " SP " + (gauI_ServicePortsList[giIndexSIPA, uIA] >> 16) +
                                " DP " + (gauI_ServicePortsList[giIndexSIPA, uIA] & 0x0000FFFF) +
                                " PR " + gauI_PacketsReceivedList[giIndexSIPA, uIA] +
                                " PS " + gauI_PacketsSentList[giIndexSIPA, uIA] +
                                " BR " + gauI_BytesReceivedList[giIndexSIPA, uIA] +
                                " BS " + gauI_BytesSentList[giIndexSIPA, uIA] +
                                " ERDTR " + uRDTR + "kb/s  ESDTR " + uSDTR + "kb/s \r\n\r\n";
        }
      }

      goMailMessage.Body += "Estimated aggregate receive data transfer rate is " + uERDTR + "kb/s\r\n" +
                            "Estimated aggregate send data transfer rate is "    + uESDTR + "kb/s\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// Builds the COI mail for the current packet from the same per-packet globals as the COI log
    /// entry.
    /// </summary>
    public void WIPNEMSendMailMessageCOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered a conversation of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // The subject and the body share the headline, so the subject alone tells the reader the
      // source and the event.
      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      // The data stream goes with the message when that list's _IPIM flag is on.

      if (gbCOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      // Subject and Body stay set on the shared message until the next report replaces them.
      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// The FCRDOI mail has the same shape as the COI mail, with its own headline and its own _IPIM
    /// flag.
    /// </summary>
    public void WIPNEMSendMailMessageFCRDOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered a foreign country root domain of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      if (gbFCRDOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// This mail has no username list, matching the IPAOI log entry, so no lookup is made.
    /// </summary>
    public void WIPNEMSendMailMessageIPAOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered an IPA of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      if (gbIPAOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// Like the IPAOI mail, this one leaves out the username list.
    /// </summary>
    public void WIPNEMSendMailMessageNOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered an IPA within a network of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      if (gbNOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// The keyword headline puts the match information last and always says external network.
    /// </summary>
    public void WIPNEMSendMailMessageSKOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "external network (" + gsMessageBodyNetworkName + ") keyword search match for " + gsMessageEventInfo + ".";

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      // The data stream is appended after the detail line, separated by a blank line.
      if (gbSKOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// Mails the external SOU report; the scan check and the listing match the SOU_E log routine,
    /// and here both headlines carry the network name.
    /// </summary>
    public void WIPNEMSendMailMessageSOU_E()
    {
      bool bScanCheck = false;
      bool bConversationMatch = false;

      uint   uIP_ClassB       = 0;
      uint   uIA              = 0;
      uint   uDA              = 0;
      uint   uURLTI           = 0;

      string sDA  = "";
      string sHostName = "";
      string sIP_PacketType = "";
      string sHeadline = "";

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // The same scan check as the status message and the log.

      for (uIA = 0; uIA < 65536; uIA++) gauIP_ClassBCountList[uIA] = 0;

      // Counting starts from the table zeroed just above, since gauIP_ClassBCountList is shared
      // with the log routines.
      for (uIA = 0; uIA < guE_CT; uIA++)
      {
        uIP_ClassB = gauE_ConversationList[giIndexSIPA, uIA];
        uIP_ClassB = ((uIP_ClassB >> 24) << 8) + ((uIP_ClassB >> 16) & 0x000000ff);
        gauIP_ClassBCountList[uIP_ClassB]++;
        // With guE_CT at 128, 42 conversations in one network mark a scan.
        if (gauIP_ClassBCountList[uIP_ClassB] >= (guE_CT/3))
        {
          bScanCheck = true;
          break;
        }
      }

      if (bScanCheck == true)
        sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") appears to be scanning " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";
      else
        sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") appears to be engaging in excessive usage on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n";

      // The listing covers slots 1 to guE_CT - 1, as in the log version.
      for (uIA = 1; uIA < guE_CT; uIA++)
      {
        uDA = gauE_ConversationList[giIndexSIPA, uIA];
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasE_HostNameList[giIndexSIPA, uIA];

        if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP";
        else if (gauE_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP";
        else
          sIP_PacketType = "UDP";

        bConversationMatch = false;

        for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
        {
          if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
          {
            bConversationMatch = true;
            break;
          }
        }

        if (bConversationMatch == false)
        {
          // Rates here divide by gtsDelta, rounded by Convert.ToInt32.
          goMailMessage.Body += "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                "DIPA " + sDA + " (" + sHostName + ") \r\n" +
                                "       " + sIP_PacketType +
                                " SP " + (gauE_ServicePortsList[giIndexSIPA, uIA] >> 16) +
                                " DP " + (gauE_ServicePortsList[giIndexSIPA, uIA] & 0x00ffff) +
                                " PR " + gauE_PacketsReceivedList[giIndexSIPA, uIA] +
                                " PS " + gauE_PacketsSentList[giIndexSIPA, uIA] +
                                " BR " + gauE_BytesReceivedList[giIndexSIPA, uIA] +
                                " BS " + gauE_BytesSentList[giIndexSIPA, uIA] +
                                " ERDTR " + Convert.ToInt32((gauE_BytesReceivedList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000)) +
                                " kb/s ESDTR " + Convert.ToInt32((gauE_BytesSentList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000)) + "kb/s\r\n\r\n";
        }
      }

      // The aggregate lines come from slot 0 of the external byte lists.
      goMailMessage.Body += "Estimated aggregate receive data transfer rate is " + Convert.ToInt32((gauE_BytesReceivedList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000)) + "kb/s\r\n" +
                            "Estimated aggregate send data transfer rate is "    + Convert.ToInt32((gauE_BytesSentList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000))     + "kb/s\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// The internal SOU mail, driven by guI_CT and the internal tables.
    /// </summary>
    public void WIPNEMSendMailMessageSOU_I()
    {
      bool bScanCheck = false;
      bool bConversationMatch = false;

      uint   uIP_ClassB       = 0;
      uint   uIA              = 0;
      uint   uDA              = 0;
      uint   uURLTI           = 0;

      string sDA  = "";
      string sHostName = "";
      string sIP_PacketType = "";
      string sHeadline = "";

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      // The same scan check as the status message and the log.

      for (uIA = 0; uIA < 65536; uIA++) gauIP_ClassBCountList[uIA] = 0;

      // With guI_CT at 128, the scan threshold is 42 conversations in one network.
      for (uIA = 0; uIA < guI_CT; uIA++)
      {
        uIP_ClassB = gauI_ConversationList[giIndexSIPA, uIA];
        uIP_ClassB = ((uIP_ClassB >> 24) << 8) + ((uIP_ClassB >> 16) & 0x000000ff);
        gauIP_ClassBCountList[uIP_ClassB]++;
        if (gauIP_ClassBCountList[uIP_ClassB] >= (guI_CT/3))
        {
          bScanCheck = true;
          break;
        }
      }

      if (bScanCheck == true)
        sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") appears to be scanning " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";
      else
        sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") appears to be engaging in excessive usage on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n";

      // The listing covers slots 1 to guI_CT - 1.
      for (uIA = 1; uIA < guI_CT; uIA++)
      {
        uDA = gauI_ConversationList[giIndexSIPA, uIA];
        sDA = String.Format("{0}.{1}.{2}.{3}", uDA >> 24, (uDA >> 16) & 0x000000FF, (uDA >> 8) & 0x000000FF, uDA & 0x000000FF);

        sHostName = gasI_HostNameList[giIndexSIPA, uIA];

        if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciICMP_PacketType)
          sIP_PacketType = "ICMP";
        else if (gauI_PacketTypeList[giIndexSIPA, uIA] == gciTCP_PacketType)
          sIP_PacketType = "TCP";
        else
          sIP_PacketType = "UDP";

        bConversationMatch = false;

        for (uURLTI = 0; uURLTI < giURLTI_ListCount; uURLTI++)
        {
          if (sHostName.IndexOf(gasURLTI_List[uURLTI]) >= 0)
          {
            bConversationMatch = true;
            break;
          }
        }

        if (bConversationMatch == false)
        {
          // Per-entry rates use gtsDelta, as in the internal log version.
          goMailMessage.Body += "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                                "DIPA " + sDA + " (" + sHostName + ") \r\n" +
                                "       " + sIP_PacketType +
                                " SP " + (gauI_ServicePortsList[giIndexSIPA, uIA] >> 16) +
                                " DP " + (gauI_ServicePortsList[giIndexSIPA, uIA] & 0x00ffff) +
                                " PR " + gauI_PacketsReceivedList[giIndexSIPA, uIA] +
                                " PS " + gauI_PacketsSentList[giIndexSIPA, uIA] +
                                " BR " + gauI_BytesReceivedList[giIndexSIPA, uIA] +
                                " BS " + gauI_BytesSentList[giIndexSIPA, uIA] +
                                " ERDTR " + Convert.ToInt32((gauI_BytesReceivedList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000)) +
                                " kb/s ESDTR " + Convert.ToInt32((gauI_BytesSentList[giIndexSIPA, uIA]*8)/(gtsDelta.TotalSeconds*1000)) + "kb/s\r\n\r\n";
        }
      }

      goMailMessage.Body += "Estimated aggregate receive data transfer rate is " + Convert.ToInt32((gauI_BytesReceivedList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000)) + "kb/s\r\n" +
                            "Estimated aggregate send data transfer rate is "    + Convert.ToInt32((gauI_BytesSentList[giIndexSIPA, 0]*8)/(gtsDelta.TotalSeconds*1000))     + "kb/s\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// The TCP port mail, with no username list, reporting the current packet's ports.
    /// </summary>
    public void WIPNEMSendMailMessageTCPSPOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered a TCP service port of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      if (gbTCPSPOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// The UDP port mail, built the same way as the TCP one.
    /// </summary>
    public void WIPNEMSendMailMessageUDPSPOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered a UDP service port of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      if (gbUDPSPOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    /// <summary>
    /// The URL mail resolves the username list before building the body, like the URLOI log entry.
    /// </summary>
    public void WIPNEMSendMailMessageURLOI()
    {
      string sHeadline = gsSourceIPA + " (" + gsSourceHostName + ") " +
                         "encountered an URL of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").";

      if (gbUsernameListResolved == false) WIPNEMRetrieveUsernameListUsingSIPA();

      goMailMessage.Subject = gsLocalHostName + ": " + sHeadline;
      goMailMessage.Body    = System.DateTime.Now.ToString() + "\r\n\r\n" +
                              gsLocalHostName + ": " + sHeadline + "\r\n\r\n" +
                              "Recent user account list:\r\n\r\n" +
                              "   " + gsUsernameList + "\r\n\r\n" +
                              "Recent conversation list follows:\r\n\r\n" +
                              "   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") " +
                              "DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") \r\n" +
                              "       " + gsIP_PacketType +
                              " SP " + guSourcePort + " DP " + guDestinationPort +
                              " PL " + giPacketLength + gsMessageBodyTrailer + "\r\n";

      if (gbURLOI_IPIM == true)
        goMailMessage.Body += "\r\nPortion of matching data stream follows:\r\n\r\n" + gsPacketBuffer + "\r\n";

      WIPNEMSendSMTPMessage();
    }

    // Sends goMailMessage, as the WIPNEMSendMailMessage routines set it, through goSmtpClient.
    // As with the Test button, a failed send does not end the program.

    public void WIPNEMSendSMTPMessage()
    {
      try
      {
        // Send is synchronous, so the capture thread waits for the SMTP exchange to finish before
        // it reads the next packet.
        goSmtpClient.Send(goMailMessage);
      }
      catch
      {
      }
    }

    public void WIPNEMShowMessageBoxAboutLE()
    {
      // A modal box showing the licensed edition string; it returns once the user closes it.
      MessageBox.Show("WIPNEM Licensed Edition v1.0", "Windows IP Network Event Monitor (Licensed Edition)");
    }

    public void WIPNEMShowMessageBoxAboutSE()
    {
      // The shareware counterpart, showing the same string that gsVersion holds when the license
      // code is not valid.
      MessageBox.Show("WIPNEM Shareware Edition v1.0", "Windows IP Network Event Monitor (Shareware Edition)");
    }
  }
}
