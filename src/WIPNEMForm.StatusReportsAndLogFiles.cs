/*
 * Builds the text of alert reports and opens the day's log files for the form. Every method reads
 * and writes shared form fields rather than taking parameters. The excessive-usage report decides
 * between scanning and heavy use by counting the source's conversation partners per
 * first-two-octet network. It then lists each conversation with per-peer and aggregate transfer
 * rates, skipping hosts matched by the URLTI list. The port and URL reports print a single
 * conversation from fields describing the current packet, and file logging opens one append-mode
 * writer per category that has entries configured.
 */
using System;
using System.IO;

namespace WIPNEM
{
	public partial class WIPNEMForm : System.Windows.Forms.Form
	{
		public void WIPNEMDisplayStatusMessageSOU_I()
		{
			bool bScanningFound=false;
			uint uIR_ConversationEntry=0;
			uint uConversationIPClassBAsUInt32=0;
			string sHostNameListEntry="";
			string sConversationIPAListEntry="";
			string sConversationProtocol="";
            TimeSpan ts;
            // Elapsed time since the timestamp kept in slot 0 of this source's conversation row;
            // it is the divisor of every rate below. If it is zero, the double division yields
            // infinity or NaN, and Convert.ToInt32 throws OverflowException.
            ts = DateTime.Now - gadtI_ConversationList[giIndexSIPA, 0];

			if(gbUsernameListResolved==false) 
			{
				WIPNEMRetrieveUsernameListUsingSIPA();
			}

			// The 65536 counters, one per possible first-two-octet prefix, are cleared on every
			// call because the array persists between reports.
			for(int li_Index=0;li_Index<=65535;li_Index++)
				gauIP_ClassBCountList[li_Index]=0;

			bScanningFound=false;
			for(int li_Index=0;li_Index<guI_CT;li_Index++)
			{
				uIR_ConversationEntry=gauI_ConversationList[giIndexSIPA,li_Index];

				uConversationIPClassBAsUInt32=gauI_ConversationList[giIndexSIPA,li_Index]>>24;
				uConversationIPClassBAsUInt32=uConversationIPClassBAsUInt32<<8;
				uConversationIPClassBAsUInt32=uConversationIPClassBAsUInt32+((gauI_ConversationList[giIndexSIPA,li_Index]>>16)&(255));
				
				gauIP_ClassBCountList[uConversationIPClassBAsUInt32]++;
				// Scanning is declared as soon as one prefix holds at least a third of the guI_CT
				// entries, using integer division. With 30 entries, the tenth hit on the same
				// prefix stops the count. With fewer than three entries the threshold is 0, so the
				// first entry already counts as scanning.
				if(gauIP_ClassBCountList[uConversationIPClassBAsUInt32]>=(guI_CT/3))
				{
					bScanningFound=true;
					break;
				}
			}

			WIPNEMDisplayStatusMessage(DateTime.Now.ToString());
			WIPNEMDisplayStatusMessage(" ");
			if(bScanningFound==true)
				WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") appears to be scanning " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
			else
				WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") appears to be engaging in excessive usage on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("Recent user account list:");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("   " + gsUsernameList);
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("Recent conversation list follows:");
			WIPNEMDisplayStatusMessage(" ");
			// Listing starts at index 1, while entry 0 supplies the start time and the aggregate
			// byte counts reported after the loop.
			for(int li_Index=1;li_Index<guI_CT;li_Index++)
			{
				uIR_ConversationEntry=gauI_ConversationList[giIndexSIPA,li_Index];

				// Renders the packed address as a dotted quad, most significant byte first.
				sConversationIPAListEntry=string.Format("{0}.{1}.{2}.{3}",uIR_ConversationEntry>>24,(uIR_ConversationEntry>>16)&255,(uIR_ConversationEntry>>8)&255,uIR_ConversationEntry&255);

				sHostNameListEntry=gasI_HostNameList[giIndexSIPA,li_Index];

				// Any packet type that is neither the ICMP nor the TCP constant is shown as UDP.
				if(gauI_PacketTypeList[giIndexSIPA,li_Index]==gciICMP_PacketType)
					sConversationProtocol="ICMP";
				else if(gauI_PacketTypeList[giIndexSIPA,li_Index]==gciTCP_PacketType)
					sConversationProtocol="TCP";
				else
					sConversationProtocol="UDP";

				bool bIgnorable=false;

				// A conversation is hidden when its host name contains an entry of the URLTI list,
				// at any position, the very start of the name included.
				if(giURLTI_ListCount>0)
				{
					for(int li_URLTI_List_Index=0;li_URLTI_List_Index<giURLTI_ListCount;li_URLTI_List_Index++)
					{
						if(sHostNameListEntry.IndexOf(gasURLTI_List[li_URLTI_List_Index])>=0)
						{
							bIgnorable=true;
							break;
						}
					}
				}
				if(!bIgnorable)
				{
					WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + sConversationIPAListEntry + " (" + sHostNameListEntry + ") ");
					// Ports are packed with the source port in the upper 16 bits and the
					// destination port in the lower 16. Rates are bits over milliseconds, which
					// gives kb/s: 1,250,000 bytes over 10 s gives 8*1250000/10000 = 1000.
					WIPNEMDisplayStatusMessage("       " + sConversationProtocol +" SP " + (gauI_ServicePortsList[giIndexSIPA,li_Index]>>16) + " DP " + (gauI_ServicePortsList[giIndexSIPA,li_Index]&65535) + " PR " + gauI_PacketsReceivedList[giIndexSIPA,li_Index] + " PS " + gauI_PacketsSentList[giIndexSIPA,li_Index] + " BR " + gauI_BytesReceivedList[giIndexSIPA,li_Index] + " BS " + gauI_BytesSentList[giIndexSIPA,li_Index] + " ERDTR " + System.Convert.ToInt32(8L*gauI_BytesReceivedList[giIndexSIPA,li_Index]/((ts.TotalSeconds)*1000)) + " kb/s  ESDTR " + System.Convert.ToInt32(8L*gauI_BytesSentList[giIndexSIPA,li_Index]/((ts.TotalSeconds)*1000))+"kb/s ");
					WIPNEMDisplayStatusMessage(" ");
				}
			}
			WIPNEMDisplayStatusMessage(" ");
			// Aggregate rates use the totals in entry 0 of this source's row, with the same
			// elapsed time as the per-conversation rates.
			WIPNEMDisplayStatusMessage("Estimated aggregate receive data transfer rate is " + System.Convert.ToInt32(8L*gauI_BytesReceivedList[giIndexSIPA,0]/((ts.TotalSeconds)*1000)) + "kb/s");
			WIPNEMDisplayStatusMessage("Estimated aggregate send data transfer rate is " + System.Convert.ToInt32(8L*gauI_BytesSentList[giIndexSIPA,0]/ ((ts.TotalSeconds)*1000)) + "kb/s");
			WIPNEMDisplayStatusMessage(" ");
		}


		/// <summary>
		/// Reports one packet from the current-packet fields; it does not consult the conversation
		/// arrays or the username list.
		/// </summary>
		public void WIPNEMDisplayStatusMessageTCPSPOI()
		{
			WIPNEMDisplayStatusMessage(DateTime.Now.ToString());
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered a TCP service port of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("Recent conversation list follows:");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
			WIPNEMDisplayStatusMessage("       " + gsIP_PacketType +" SP " + guSourcePort + " DP " + guDestinationPort + " PL " + giPacketLength + gsMessageBodyTrailer);
			WIPNEMDisplayStatusMessage(" ");
		}


		/// <summary>
		/// Produces the same lines as the TCP report except for the protocol named in the headline.
		/// </summary>
		public void WIPNEMDisplayStatusMessageUDPSPOI()
		{
			WIPNEMDisplayStatusMessage(DateTime.Now.ToString());
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered a UDP service port of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("Recent conversation list follows:");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
			WIPNEMDisplayStatusMessage("       " + gsIP_PacketType +" SP " + guSourcePort + " DP " + guDestinationPort + " PL " + giPacketLength + gsMessageBodyTrailer);
			WIPNEMDisplayStatusMessage(" ");
		}

		/// <summary>
		/// Like the port reports, but it also prints the user account list, resolving it first if
		/// that has not been done.
		/// </summary>
		public void WIPNEMDisplayStatusMessageURLOI()
		{
			if(gbUsernameListResolved==false) 
			{
				WIPNEMRetrieveUsernameListUsingSIPA();
			}
			WIPNEMDisplayStatusMessage(DateTime.Now.ToString());
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered an URL of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("Recent user account list:");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("   " + gsUsernameList);
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("Recent conversation list follows:");
			WIPNEMDisplayStatusMessage(" ");
			WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");
			WIPNEMDisplayStatusMessage("       " + gsIP_PacketType + " SP " + guSourcePort + " DP " + guDestinationPort + " PL " + giPacketLength + gsMessageBodyTrailer);
			WIPNEMDisplayStatusMessage(" ");
		}




		/// <summary>
		/// This must run before anything writes through the writer fields. A category writer stays
		/// unassigned here when its list or count is zero.
		/// </summary>
		public void WIPNEMOpenLogFiles()
		{
			DateTime DT_Now;
			string sLogFileName="";

			DT_Now=DateTime.Now;

			// An empty directory setting skips creation. File paths then start with a backslash,
			// which is the root of the current drive.
			if(gsLogFileDirectory.Length>0)
			{
				DirectoryInfo oDirectoryInfo=new DirectoryInfo(gsLogFileDirectory);
				if(!oDirectoryInfo.Exists)
					Directory.CreateDirectory(gsLogFileDirectory);
			}

			if(gbLogUsingFile==true)
			{
				// Names are month-day-year without zero padding plus a suffix, so a new file is
				// started each day. The true argument appends to an existing file of that name.
				sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-BOP.log";
				gswBoP_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);

				// The BOP and general logs are opened whenever file logging is on; the others
				// below are opened only when their category has entries.
				sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + ".log";
				gswLogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);

				if(giCOI_ListCount>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-COI.log";
					gswCOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giFCRDOI_ListCount>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-FCRDOI.log";
					gswFCRDOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giIPAOI_ListCount>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-IPAOI.log";
					gswIPAOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giSKOI_ListCount>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-SKOI.log";
					gswSKOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giNOI_ListCount>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-NOI.log";
					gswNOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giTCPSPOI_Count>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-TCPSPOI.log";
					gswTCPSPOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giUDPSPOI_Count>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-UDPSPOI.log";
					gswUDPSPOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
				if(giURLOI_ListCount>0)
				{
					sLogFileName=DT_Now.Month + "-" + DT_Now.Day + "-" + DT_Now.Year + "-URLOI.log";
					gswURLOI_LogFile=new StreamWriter(gsLogFileDirectory + "\\" + sLogFileName,true);
				}
			}
		}
	}
}
