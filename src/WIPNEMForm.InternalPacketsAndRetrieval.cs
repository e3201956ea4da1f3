using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace WIPNEM
{
  public partial class WIPNEMForm : System.Windows.Forms.Form
   {
      public void WIPNEMProcessPacket_I()
      //Caller:  WIPNEMRun (each packet between internal networks)
      //Process packet.

         {
            //Initialize some event message variables.
            gsMessageBodyHeader  = "";
            gsMessageBodyNetwork = "an internal";
            gsMessageBodyTrailer = "";
            gsMessageEventInfo   = "";
            gsMessageSubjectNetwork = "IN";
         
            //Count all packets processed.
            guI_PacketCount++;

            //Check conversationlist for source IPA.
            for(int xi = 0; xi < giI_ConversationListXCount; xi++)
               {
                  // Each row keeps its source address in column 0 and its destinations in columns
                  // 1 up to the row's YCount. The loop stops at the first row whose source matches
                  // either address of the packet, so a pair is only ever looked up under one row.
                  if(gauI_ConversationList[xi,0] == guSourceIPA) //found sIPA
                    {
                       gbFoundSIPA = true;
                       giIndexSIPA = xi;
                       for(int yi = 1; yi < gaiI_ConversationListYCount[giIndexSIPA]; yi++) //scan dIPAs
                          {
                             if(gauI_ConversationList[giIndexSIPA,yi] == guDestinationIPA) //found dIPA
                                {
                                   gbFoundDIPA = true;
                                   giIndexDIPA = yi;
                                   break;
                                } //endif
                          } //endfor
                       break;
                    } //endif
                   else
                    {
                       // The packet runs against the stored direction. The flow is recorded under
                       // the existing row, and the inbound flag is inverted so the byte and packet
                       // counters stay relative to the stored source.
                       if(gauI_ConversationList[xi,0] == guDestinationIPA)  //found "reversed" sIPA
                         {
                            gbInboundPacket = !gbInboundPacket;  //reverse packet type
                            gbReverseIPAs = true;
                            gbFoundSIPA = true;
                            giIndexSIPA = xi;
                            for(int yi = 1; yi < gaiI_ConversationListYCount[giIndexSIPA]; yi++) //scan dIPAs
                               {
                                  // In a reversed match the packet's source is looked for among
                                  // the stored destinations, because the stored destination is the
                                  // packet's source.
                                  if(gauI_ConversationList[giIndexSIPA,yi] == guSourceIPA) //found "reversed" dIPA
                                     {
                                        gbFoundDIPA = true;
                                        giIndexDIPA = yi;
                                        break;
                                     } //endif
                               } //endfor
                            break;
                         } //endif
                    } //endif
               } //endfor

            //If sIPA not found and dIPA is less than sIPA, this typically indicates a
            //response packet and here, reverse the sIPA and dIPA so that the packets
            //flow in one direction in the conversations list, from sIPA to dIPA, making
            //things consistent.
            if(!gbFoundSIPA)
               {
                  if(guDestinationIPA < guSourceIPA)
                    {
                       gbReverseIPAs = true;
                       gbInboundPacket = !gbInboundPacket;
                    } //endif
               } //endif

            // The dotted strings must be built in the same orientation as the stored row.
            // Otherwise the host names and the username lookups would refer to the wrong ends of
            // the conversation.
            if(!gbReverseIPAs)
              {
                //Not reversed, this is "normal"
                gsDestinationIPA = string.Format("{0}.{1}.{2}.{3}",gabPacketBuffer[16],gabPacketBuffer[17],gabPacketBuffer[18],
                                                 gabPacketBuffer[19]);
                gsSourceIPA      = string.Format("{0}.{1}.{2}.{3}",gabPacketBuffer[12],gabPacketBuffer[13], gabPacketBuffer[14],
                                                 gabPacketBuffer[15]);
              } //endif
            else
              {
                //Reversed, something wrong here...because dIPA is less than sIPA
                gsDestinationIPA = string.Format("{0}.{1}.{2}.{3}",gabPacketBuffer[12],gabPacketBuffer[13], gabPacketBuffer[14],
                                                 gabPacketBuffer[15]);
                gsSourceIPA      = string.Format("{0}.{1}.{2}.{3}",gabPacketBuffer[16],gabPacketBuffer[17],gabPacketBuffer[18],
                                                 gabPacketBuffer[19]);

                //Reverse so no error
                guDestinationIPA = ((uint)gabPacketBuffer[12]   *16777216)
                                  +((uint)gabPacketBuffer[13]   *65536)
                                  +((uint)gabPacketBuffer[14]   *256)
                                  +(uint)gabPacketBuffer[15];

                guSourceIPA      = ((uint)gabPacketBuffer[16]  *16777216)
                                  +((uint)gabPacketBuffer[17]  *65536)
                                  +((uint)gabPacketBuffer[18]  *256)
                                  +(uint)gabPacketBuffer[19];

                // IP protocol 1 is ICMP, which has no port fields. Both ports take the same single
                // byte, so the value is identical whichever way the pair is stored.
                if(guIP_PacketType != gciICMP_PacketType)
                  {
                     // The addresses were swapped, so the ports are swapped as well: the packet's
                     // first port field becomes the destination port.
                     guDestinationPort = ((uint)gabPacketBuffer[20]*256)+gabPacketBuffer[21];
                     guSourcePort      = ((uint)gabPacketBuffer[22]*256)+gabPacketBuffer[23];
                  } //endif
                else                                   //use port from type 3 Version IHL up
                  {                                    //for ICMP destination unreachable packets
                     guDestinationPort = gabPacketBuffer[20];         //note: unlike the AIX rmonv2
                     guSourcePort = gabPacketBuffer[20];              //our ports match for either ICMP
                  } //endif                                            // sIPA/dIPA combination (bi-
              } //endif                                                //directional pair)

            //Determine whether to resolve IPAs to hostnames.
            if(gsResolveIPAs == "Y")
               {
                  // DNS is only queried for addresses not already held in the host name list. A
                  // source that is already known reuses column 0 of its row, and a known
                  // destination reuses its own column.
                  if(!gbFoundSIPA)
                    {
                       goIPHES  = Dns.Resolve(gsSourceIPA);
                       gsSourceHostName = goIPHES.HostName;
                       goIPHED  = Dns.Resolve(gsDestinationIPA);
                       gsDestinationHostName = goIPHED.HostName;
                    } //endif
                  else
                    {
                       if(!gbFoundDIPA)
                         {
                            gsSourceHostName = gasI_HostNameList[giIndexSIPA,0]; //from previous
                            goIPHED  = Dns.Resolve(gsDestinationIPA);
                            gsDestinationHostName = goIPHED.HostName;
                         } //endif
                       else
                         {
                            //Get hostnames from conversations list
                            gsSourceHostName      = gasI_HostNameList[giIndexSIPA,0]; //prevdone
                            gsDestinationHostName = gasI_HostNameList[giIndexSIPA,giIndexDIPA];
                         } //endif
                    } //endif
               } //endif
             else
               {
                  gsSourceHostName = gsSourceIPA;
                  gsDestinationHostName = gsDestinationIPA;
               } //endif

             // New rows and columns are only created here, through WIPNEMAddSIPA_I and
             // WIPNEMAddDIPA_I. Counters are updated only when both ends were found. A packet that
             // opens a new conversation is recorded by the add methods and returns early.
             if((!gbFoundSIPA)||(!gbFoundDIPA))
               {
                  if(!gbFoundSIPA)  //new source IPA, but...
                    {
                       // guI_NOIPA is the capacity of the source list. When it is full, the whole
                       // internal list is cleared rather than an entry being evicted.
                       if(giI_ConversationListXCount < guI_NOIPA) //if room in sIPAs list, add
                         {
                            //
                            //Just before a new sIPA is added, check whether a new day of
                            //processing has started; if so, reopen the log files and reset.
                            //
                            // The daily rollover is checked only when a new source would be added.
                            // On a day change the logs are reopened and both lists are cleared.
                            // The packet that triggered the rollover is then not added.
                            if(DateTime.Now.Day != gdtPreviousTimeStamp.Day)
                               {
                                  WIPNEMCloseLogFiles();
                                  WIPNEMOpenLogFiles();
                                  WIPNEMResetAll_E();
                                  WIPNEMResetAll_I();
                                  gdtPreviousTimeStamp = DateTime.Now;
                                  // After a rollover, collection stops when the license flag is
                                  // not set, before any more packets are counted.
                                  if(!gbLicenseCodeValid)
                                    {
                                       WIPNEMClickStopButton();
                                       return;
                                    } //endif
                               } //endif
                             else
                               {
                                  WIPNEMAddSIPA_I();
                                  return;
                               } //endif
                         } //endif
                       else
                         {
                            //Can't add a new sIPA and so we must display message and reset
                            //SIPAs list.
                            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());
                            WIPNEMDisplayStatusMessage(" ");
                            WIPNEMDisplayStatusMessage("WIPNEM End of Internal Network List (list will be reset)");
                            WIPNEMDisplayStatusMessage(" ");
                            if(gbLogUsingEMail)
                              {
                                 goMailMessage.Subject = gsLocalHostName+ ": WIPNEM End of Internal Network List (list will be reset)";
                                 goMailMessage.Body    = gsLocalHostName+ ": WIPNEM End of Internal Network List (list will be reset)";
                                 WIPNEMSendSMTPMessage();
                              } //endif
                            WIPNEMResetAll_I();
                            return;
                         }//endif
                    }  //if else
                  else
                    {
                       if(!gbFoundDIPA) //sIPA found but not the dIPA
                         {
                            // guI_CT caps the destinations per source. When the cap is reached,
                            // the conversation-count alert is raised and the row is collapsed back
                            // to the current destination.
                            if(gaiI_ConversationListYCount[giIndexSIPA] < guI_CT)
                              {
                                 if(System.DateTime.Now.Day != gdtPreviousTimeStamp.Day)  // If day change
                                    {
                                       WIPNEMCloseLogFiles();
                                       WIPNEMOpenLogFiles();
                                       WIPNEMResetAll_E();
                                       WIPNEMResetAll_I();
                                       gdtPreviousTimeStamp = System.DateTime.Now;
                                       if(!gbLicenseCodeValid)
                                          {
                                             WIPNEMClickStopButton();
                                             return;
                                          } //endif
                                    } //endif
                                  else
                                    {
                                       WIPNEMAddDIPA_I();
                                       return;
                                    } //endif
                              } //endif
                            else
                              {
                                 // Display packet statistics
                                 //The conversations threshold for this sIPA has been reached
                                 gtsDelta = DateTime.Now.Subtract(gadtI_ConversationList[giIndexSIPA,0]);
                                 WIPNEMDisplayStatusMessageSOU_I();
                                 if(gbLogUsingEMail)
                                   {WIPNEMSendMailMessageSOU_I();} //endif
                                 if(gbLogUsingFile)
                                   {WIPNEMSaveLogMessageSOU_I();} //endif  

                                 WIPNEMResetSIPA_I();
                                 return;
                              } //endif
                         } //endif
                    } //endif
               } //endif
             else
               {
                   //Get packet statistics.
                   if(gbInboundPacket)  //increment bytes and packets received
                      {
                         // Column 0 holds the running totals for the source across all of its
                         // destinations. The current column holds the totals for this pair alone.
                         // Both are always updated together.
                         gauI_BytesReceivedList[giIndexSIPA,0]     +=(uint)giPacketLength;
                         gauI_BytesReceivedList[giIndexSIPA,giIndexDIPA]
                                                                   +=(uint)giPacketLength;
                         gauI_PacketsReceivedList[giIndexSIPA,0]   ++;
                         gauI_PacketsReceivedList[giIndexSIPA,giIndexDIPA]
                                                                   ++;
                      } //endif
                    else              //increment bytes and packets sent 
                      {
                        gauI_BytesSentList[giIndexSIPA,0]          +=(uint)giPacketLength;
                        gauI_BytesSentList[giIndexSIPA,giIndexDIPA]
                                                                   +=(uint)giPacketLength;
                        gauI_PacketsSentList[giIndexSIPA,0]        ++;
                        gauI_PacketsSentList[giIndexSIPA,giIndexDIPA]
                                                                   ++;
                      } //endif

                   // Only the most recent protocol seen for the pair is kept.
                   gauI_PacketTypeList[giIndexSIPA,giIndexDIPA] = guIP_PacketType;

                   //Save port information.
                   gauI_ServicePortsList[giIndexSIPA,giIndexDIPA] = (guSourcePort<<16)+guDestinationPort;

                   //Report problem when certain thresholds are met or exceeded
                   if(gauI_BytesReceivedList[giIndexSIPA,0] >= guI_BReT || gauI_BytesSentList[giIndexSIPA,0] >= guI_BSeT ||
                      gauI_PacketsReceivedList[giIndexSIPA,0] >= guI_PReT || gauI_PacketsSentList[giIndexSIPA,0] >= guI_PSeT)
                     {
                        // An alert is raised only while the message count in column 0 of the row
                        // is below 3. The row is reset in either case, so the counting starts
                        // again from this packet.
                        if(gauI_PacketMessageList[giIndexSIPA,0] < 3)  //message this packet type count not exceeded
                          {
                             gtsDelta = DateTime.Now.Subtract(gadtI_ConversationList[giIndexSIPA,0]);
                             WIPNEMDisplayStatusMessageBoP_I();
                             if(gbLogUsingEMail)
                               {WIPNEMSendMailMessageBoP_I();} //endif
                             if(gbLogUsingFile)
                               {WIPNEMSaveLogMessageBoP_I();} //endif  
                          } //endif
                        // Resetting reuses column 1 for the current destination and seeds it with
                        // this packet's length and count.
                        WIPNEMResetSIPA_I();
                     } //endif
               } //endif
         }//end WIPNEMProcessPacket_I
      /// <summary>
      /// This clears every cell up to each row's YCount and then the counts themselves. The tables
      /// keep their size; only their contents and counts are reset.
      /// </summary>
      public void WIPNEMResetAll_E()
      //Caller:  WIPNEMRun
      //         WIPNEMProcessPacket_I
      //         WIPNEMProcessPacket_E
      //Reset External Network conversation List window.

         {
            // Only rows below the current X count are touched. Rows beyond it are left as they
            // were and are overwritten when they are added again.
            for(int i = 0; i < giE_ConversationListXCount; i++)
               {
                  for(int j = 0; j < gaiE_ConversationListYCount[i]; j++)
                     {
                        //Clear each sourceipa/destinationipa/ports in the list.
                              gadtE_ConversationList[i,j] = DateTime.Now;
                              gauE_BytesReceivedList[i,j] = 0;
                              gauE_BytesSentList[i,j] = 0;
                              gauE_ConversationList[i,j] = 0;
                              gauE_PacketsReceivedList[i,j] = 0;
                              gauE_PacketsSentList[i,j] = 0;
                              gauE_PacketTypeList[i,j] = 0;
                              gauE_ServicePortsList[i,j] = 0;
                              gasE_HostNameList[i,j] =  "";
                     } //endfor
                  gaiE_ConversationListYCount[i] = 0;
               } //endfor

            // The service port lists have one slot per port number, 0 through 65535. They are only
            // cleared when port reporting is enabled.
            if(gsReportSPU == "Y")
               {
                  for(int jb1 = 0; jb1 < gciTCP_SP_ListMaximum; jb1++) //clear TCP port list
                     {gauE_TCPSPU_List[jb1]  = 0;} //endfor
                  for(int jb1 = 0; jb1 < gciUDP_SP_ListMaximum; jb1++) //clear UDP port list
                     {gauE_UDPSPU_List[jb1]  = 0;} //endfor
               } //endif

            giE_ConversationListXCount = 0;
            // Column 0 is reserved for the source address and totals, so the destination index
            // restarts at 1.
            giIndexDIPA = 1;
            giIndexSIPA = 0;
            guE_PacketCount = 0;
         }//end WIPNEMResetAll_E
      public void WIPNEMResetAll_I()
      //Caller:  WIPNEMProcessPacket_I
      //         WIPNEMRun
      //         WIPNEMProcessPacket_E
      //Reset Internal Network conversation List window.

         {
            // This has the same layout rules as the external reset; see WIPNEMResetAll_E.
            for(int i = 0; i < giI_ConversationListXCount; i++)
               {
                  for(int j = 0; j < gaiI_ConversationListYCount[i]; j++)
                     {
                        //Clear each sourceipa/destinationipa/ports in the list.
                              gadtI_ConversationList[i,j] = DateTime.Now;
                              gauI_BytesReceivedList[i,j] = 0;
                              gauI_BytesSentList[i,j] = 0;
                              gauI_ConversationList[i,j] = 0;
                              gauI_PacketsReceivedList[i,j] = 0;
                              gauI_PacketsSentList[i,j] = 0;
                              gauI_PacketTypeList[i,j] = 0;
                              gauI_ServicePortsList[i,j] = 0;
                              gasI_HostNameList[i,j] =  "";
                     } //endfor
                  gaiI_ConversationListYCount[i] = 0;
               } //endfor
            if(gsReportSPU == "Y")
               {
                  for(int jb1 = 0; jb1 < gciTCP_SP_ListMaximum; jb1++) //clear TCP port list
                     {gauI_TCPSPU_List[jb1]  = 0;} //endfor
                  for(int jb1 = 0; jb1 < gciUDP_SP_ListMaximum; jb1++) //clear UDP port list
                     {gauI_UDPSPU_List[jb1]  = 0;} //endfor
               } //endif

            giI_ConversationListXCount = 0;
            giIndexDIPA = 1;
            giIndexSIPA = 0;
            guI_PacketCount = 0;
         }//end WIPNEMResetAll_I
      /// <summary>
      /// The row at giIndexSIPA keeps its source address in column 0. Everything else is rebuilt so
      /// that the row holds the single current destination in column 1. giIndexSIPA must already
      /// point at a valid row.
      /// </summary>
      public void WIPNEMResetSIPA_E()
      //Reset Source IPA Elements.
         {
            //Because a new sIPA has been found which was not in the conversations list, reset
            //conversations, hostname, packets, and bytes lists for this sIPA.  Create a new
            //conversation from this sIPA and the dIPA.  Save packet_type and packet lengths.

            gaiE_ConversationListYCount[giIndexSIPA] = 2;
            giIndexDIPA =1;
            gadtE_ConversationList[giIndexSIPA,0]        = DateTime.Now;
            gadtE_ConversationList[giIndexSIPA,giIndexDIPA] = DateTime.Now;
         
            // The destination address and name overwrite column 1. Any other destinations of the
            // row are dropped from use, though not zeroed.
            gauE_ConversationList[giIndexSIPA,giIndexDIPA] = guDestinationIPA;
            gasE_HostNameList[giIndexSIPA,giIndexDIPA]  = gsDestinationHostName;

            gauE_PacketTypeList[giIndexSIPA,0]                 = guIP_PacketType;
            gauE_PacketTypeList[giIndexSIPA,giIndexDIPA]       = guIP_PacketType;

            //Save port information.
            gauE_ServicePortsList[giIndexSIPA,0]     = (guSourcePort<<16)+guDestinationPort;  //sIPA details
            gauE_ServicePortsList[giIndexSIPA,giIndexDIPA] = (guSourcePort<<16)+guDestinationPort;  //dIPA details
      
            //SOUoIPA Reset Bytes and packets containers
            if(gbInboundPacket)          //Inbound packet for a SIPA
              {
                  //sIPA table count
                  gauE_BytesReceivedList[giIndexSIPA,0]     = (uint)giPacketLength;
                  gauE_BytesReceivedList[giIndexSIPA,giIndexDIPA] = (uint)giPacketLength;
                  gauE_BytesSentList[giIndexSIPA,0]         = 0;
                  gauE_BytesSentList[giIndexSIPA,giIndexDIPA]     = 0;
                  gauE_PacketsReceivedList[giIndexSIPA,0]   = 1;
                  gauE_PacketsReceivedList[giIndexSIPA,giIndexDIPA] = 1;
                  gauE_PacketsSentList[giIndexSIPA,0]       = 0;
                  gauE_PacketsSentList[giIndexSIPA,giIndexDIPA]   = 0;
              }                        //Outbound packet for a SIPA
              else
                {
                  //sIPA to dIPA table count
                  gauE_BytesReceivedList[giIndexSIPA,0]   = 0;
                  gauE_BytesReceivedList[giIndexSIPA,giIndexDIPA] = 0;
                  gauE_BytesSentList[giIndexSIPA,0]       = (uint)giPacketLength;
                  gauE_BytesSentList[giIndexSIPA,giIndexDIPA]     = (uint)giPacketLength;   
                  gauE_PacketsReceivedList[giIndexSIPA,0]   = 0;
                  gauE_PacketsReceivedList[giIndexSIPA,giIndexDIPA] = 0;
                  gauE_PacketsSentList[giIndexSIPA,0]       = 1;
                  gauE_PacketsSentList[giIndexSIPA,giIndexDIPA]   = 1;
                }//endif
         } //end WIPNEMResetSIPA_E
      /// <summary>
      /// This is the internal copy of WIPNEMResetSIPA_E and keeps the same rules. It is called
      /// after an alert so the row starts counting afresh.
      /// </summary>
      public void WIPNEMResetSIPA_I()
      //Caller:  Method WIPNEMProcessPacket_I
      //Reset Source IPA Elements.
         {
            //Because a new sIPA has been found which was not in the conversations list, reset
            //conversations, hostname, packets, and bytes lists for this sIPA.  Create a new
            //conversation from this sIPA and the dIPA.  Save packet_type and packet lengths.

            gaiI_ConversationListYCount[giIndexSIPA] = 2;
            giIndexDIPA =1;
            gadtI_ConversationList[giIndexSIPA,0]        = DateTime.Now;
            gadtI_ConversationList[giIndexSIPA,giIndexDIPA] = DateTime.Now;
         
            // Column 1 now holds the current destination, matching the destination index set just
            // above.
            gauI_ConversationList[giIndexSIPA,giIndexDIPA] = guDestinationIPA;
            gasI_HostNameList[giIndexSIPA,giIndexDIPA]  = gsDestinationHostName;

            gauI_PacketTypeList[giIndexSIPA,0]                 = guIP_PacketType;
            gauI_PacketTypeList[giIndexSIPA,giIndexDIPA]       = guIP_PacketType;

            //Save port information.
            gauI_ServicePortsList[giIndexSIPA,0]     = (guSourcePort<<16)+guDestinationPort;  //sIPA details
            gauI_ServicePortsList[giIndexSIPA,giIndexDIPA] = (guSourcePort<<16)+guDestinationPort;  //dIPA details
      
            //SOUoIPA Reset Bytes and packets containers
            if(gbInboundPacket)          //Inbound packet for a SIPA
              {
                  //sIPA table count
                  gauI_BytesReceivedList[giIndexSIPA,0]     = (uint)giPacketLength;
                  gauI_BytesReceivedList[giIndexSIPA,giIndexDIPA] = (uint)giPacketLength;
                  gauI_BytesSentList[giIndexSIPA,0]         = 0;
                  gauI_BytesSentList[giIndexSIPA,giIndexDIPA]     = 0;
                  gauI_PacketsReceivedList[giIndexSIPA,0]   = 1;
                  gauI_PacketsReceivedList[giIndexSIPA,giIndexDIPA] = 1;
                  gauI_PacketsSentList[giIndexSIPA,0]       = 0;
                  gauI_PacketsSentList[giIndexSIPA,giIndexDIPA]   = 0;
              }                        //Outbound packet for a SIPA
              else
                {
                  //sIPA to dIPA table count
                  gauI_BytesReceivedList[giIndexSIPA,0]   = 0;
                  gauI_BytesReceivedList[giIndexSIPA,giIndexDIPA] = 0;
                  gauI_BytesSentList[giIndexSIPA,0]       = (uint)giPacketLength;
                  gauI_BytesSentList[giIndexSIPA,giIndexDIPA]     = (uint)giPacketLength;   
                  gauI_PacketsReceivedList[giIndexSIPA,0]   = 0;
                  gauI_PacketsReceivedList[giIndexSIPA,giIndexDIPA] = 0;
                  gauI_PacketsSentList[giIndexSIPA,0]       = 1;
                  gauI_PacketsSentList[giIndexSIPA,giIndexDIPA]   = 1;
                }//endif
         } //end WIPNEMResetSIPA_I
     
      /// <summary>
      /// The key and its Parameters subkey are created under HKEY_LOCAL_MACHINE if missing. This
      /// needs write access to that hive, and opening SOFTWARE for writing fails without it.
      /// </summary>
      public void WIPNEMRetrieveRegistryVariables()
      //Caller: Constructor and event handler.
      //Retrieve baseline configuration items from the registry.

         
        {
            RegistryKey makkey;
            RegistryKey skey;

            //Open LocalMachine\SOFTWARE\WIPNEM, create\parameters as necessary.
            skey  = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WIPNEM\",true);  //get pointer to open sub key

            // On the first run both keys are created. Every value below then falls back to its
            // default.
            if(skey == null)                                          //if key is null (does not exist)
              {
                 skey  = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\",true);     //get pointer to open Software key
                 skey.CreateSubKey("WIPNEM").Close();                             //try to create "WIPNEM\" under SOFTWARE
                 skey.Close();                                                    //close this pointer skey
                 skey    = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WIPNEM",true); //get point to this key, opensubkey
                 if(skey != null)                                                    //if we have a pointer create subkey "parameters"
                   {
                      skey.CreateSubKey("Parameters").Close();
                      skey.Close();                                                //and close the pointer again.
                   } //end if                                                   //endif
              }                                                //endif
            else
              {
                 // The key exists but Parameters may not. That case is handled separately, so a
                 // half-created key is repaired.
                 skey.Close();                                           //close the WIPNEM pointer first
                 skey  = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WIPNEM\Parameters\",true);          //variables exist so get pointer
                 if(skey == null)                                        //failed to get pointer to WIPNEM "variables key
                   {
                     skey  = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WIPNEM",true);     //open subkey
                     if(skey != null)
                        {
                           skey.CreateSubKey("Parameters").Close();       //create sub key "parameters"
                           skey.Close();                                  //and close pointer skye
                        } //endif
                   } //endif
                 else
                   { skey.Close(); }                                     //Parameters exists: close its pointer
               }//endif

            // This is opened again after creation. If it is still missing, every setting keeps its
            // previous value.
            makkey  = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WIPNEM\Parameters\",true);          //get pointer "write subkey: see SubKeyBase in .NET

            if(makkey != null)  //Retrieve variables from the windows registry
               {
                  // Each value is read as a string and cast, so each must be stored as a string
                  // value. An empty string falls back to the same default as a missing value.
                  gsE_BRaT                = (string)makkey.GetValue("E_BRaT","5");        //external bytes received in past hour threshold
                  if(gsE_BRaT.Length == 0)
                    {gsE_BRaT = "5";} //endif

                  gsE_BReT                = (string)makkey.GetValue("E_BReT","10000000");  //external bytes received threshold
                  if(gsE_BReT.Length == 0)
                    {gsE_BReT = "10000000";} //endif

                  gsE_BSeT                = (string)makkey.GetValue("E_BSeT","1000000");   //external bytes sent threshold
                  if(gsE_BSeT.Length == 0)
                    {gsE_BSeT = "1000000";} //endif
            
                  gsE_CT                  = (string)makkey.GetValue("E_CT","128");         //external conversations threshold
                  if(gsE_CT.Length == 0)
                    {gsE_CT = "128";} //endif
           
                  gsE_NOIPA               = (string)makkey.GetValue("E_NOIPA","16384");    //external number of internal IPAs
                  if(gsE_NOIPA.Length == 0)
                    {gsE_NOIPA = "16384";} //endif
           
                  gsE_PRaT                = (string)makkey.GetValue("E_PRaT","1");        //external packets received in past hour threshold
                  if(gsE_PRaT.Length == 0)
                    {gsE_PRaT = "1";} //endif

                  gsE_PReT                = (string)makkey.GetValue("E_PReT","25000");    //external packets received threshold
                  if(gsE_PReT.Length == 0)
                    {gsE_PReT = "25000";} //endif

                  gsE_PSeT                = (string)makkey.GetValue("E_PSeT","25000");    //external packets sent threshold
                  if(gsE_PSeT.Length == 0)
                    {gsE_PSeT = "25000";} //endif

                  gsI_BRaT                = (string)makkey.GetValue("I_BRaT","5");        //internal bytes received in past hour threshold
                  if(gsI_BRaT.Length == 0)
                    {gsI_BRaT = "5";} //endif

                  gsI_BReT                = (string)makkey.GetValue("I_BReT","10000000");  //internal bytes received threshold
                  if(gsI_BReT.Length == 0)
                    {gsI_BReT = "10000000";} //endif

                  gsI_BSeT                = (string)makkey.GetValue("I_BSeT","10000000");  //internal bytes sent threshold
                  if(gsI_BSeT.Length == 0)
                    {gsI_BSeT = "10000000";} //endif

                  gsI_CT                  = (string)makkey.GetValue("I_CT","128");         //internal conversations threshold       
                  if(gsI_CT.Length == 0)
                    {gsI_CT = "128";} //endif

                  // The network names and addresses have no default. An empty value stays empty.
                  gsI_NetworkNames        = (string)makkey.GetValue("I_NN","");                 //Network name     
                  gsI_Networks            = (string)makkey.GetValue("I_N","");                  //Network address

                  gsI_NOIPA               = (string)makkey.GetValue("I_NOIPA","512");          //internal number of internal IPAs 
                  if(gsI_NOIPA.Length == 0)
                    {gsI_NOIPA = "512";} //endif

                  gsI_PRaT                = (string)makkey.GetValue("I_PRaT","1");        //internal packets received in past hour threshold
                  if(gsI_PRaT.Length == 0)
                    {gsI_PRaT = "1";} //endif

                  gsI_PReT                = (string)makkey.GetValue("I_PReT","25000");    //internal packets received threshold
                  if(gsI_PReT.Length == 0)
                    {gsI_PReT = "25000";} //endif

                  gsI_PSeT                = (string)makkey.GetValue("I_PSeT","25000");    //internal packets sent threshold
                  if(gsI_PSeT.Length == 0)
                    {gsI_PSeT = "25000";} //endif

                  gsCOI                   = (string)makkey.GetValue("COI","");                  //Container Overview IPA list
                  gsCOI_IPIL              = (string)makkey.GetValue("COIIPIL","N");             //Report only container IPAs at the low level
                  gsCOI_IPIM              = (string)makkey.GetValue("COIIPIM","N");             //Report only container IPAs at the medium level          
                  gsCTI                   = (string)makkey.GetValue("CTI","");                  //Container Throughput IPA list
                  gsFCRDOI                = (string)makkey.GetValue("FCRDOI","");               //FCR DIPA_OverviewIPAs list
                  gsFCRDOI_IPIL           = (string)makkey.GetValue("FCRDOI_IPIL","N");         //Report any FCR dIPA to container IPA cpm at w low level
                  gsFCRDOI_IPIM           = (string)makkey.GetValue("FCRDOI_IPIM","N");         //Report any FCR dIPA to container IPA cpm at w medium level
                  gsFCRDTI                = (string)makkey.GetValue("FCRDTI","");               //FCR ThroughPutIPAs list
                  gsFrom                  = (string)makkey.GetValue("F","");                    //smtp email from
                  gsIgnoreICMP            = (string)makkey.GetValue("IICMP","N");               //ignore ICMP packets (fastpath)
                  gsIPAOI                 = (string)makkey.GetValue("IPAOI","");                //IP Addresses overview IPAs list
                  gsIPAOI_IPIL            = (string)makkey.GetValue("IPAOI_IPIL","N");          //Report any source or destination IPA at the low level
                  gsIPAOI_IPIM            = (string)makkey.GetValue("IPAOI_IPIM","N");          //Report any source or destination IPA at the medium level
                  gsIPATI                 = (string)makkey.GetValue("IPATI","");                //IP Addresses ThroughPutIPAs list
                  gsIgnoreTCP             = (string)makkey.GetValue("ITCP","N");                //ignore TCP packets (fastpath)
                  gsIgnoreUDP             = (string)makkey.GetValue("IUDP","N");                //ignore UDP packets (fastpath)
                  gsLicenseCode           = (string)makkey.GetValue("LC","");                   //license code
                  gsLIPATU                = (string)makkey.GetValue("LIPATU","");               //Local IP Addresses to Use List       
                  gsLogFileDirectory      = (string)makkey.GetValue("LFD","C:\\WIPNEM\\Logs");  //log file directory
                  gsMailServer            = (string)makkey.GetValue("MS","");                   //smtp email server
                  gsNOI                   = (string)makkey.GetValue("NOI","");                  //Network overview IPAs list
                  gsNOI_IPIL              = (string)makkey.GetValue("NOI_IPIL","N");            //Report any source or destination IPA at the low level
                  gsNOI_IPIM              = (string)makkey.GetValue("NOI_IPIM","N");            //Report any source or destination IPA at the medium level
                  gsNTI                   = (string)makkey.GetValue("NTI","");                  //Network ThroughPut IPAs list
                  gsOperationalState      = (string)makkey.GetValue("OS","D");                  //Operational state
                  gsReportSPU             = (string)makkey.GetValue("RSPU","N");                //SPU list in report? (no)       
                  gsResolveIPAs           = (string)makkey.GetValue("RIPA","Y");                //resolve IPAs to hostnames?
                  gsResolveUsernames      = (string)makkey.GetValue("RU","Y");                  //resolve IPAs to usernames?  
                  gsREOI_1                = (string)makkey.GetValue("REOI_1","");               //Report Exclusion Overview IPAs 1 list
                  gsREOI_2                = (string)makkey.GetValue("REOI_2","");               //Report Exclusion Overview IPAs 2 list
                  gsREOI_3                = (string)makkey.GetValue("REOI_3","");               //Report Exclusion Overview IPAs 3 list
                  gsSKOI                  = (string)makkey.GetValue("SKOI","");                 //Search Keywords URL Overview IPAs list
                  gsSKOI_ConvertCase      = (string)makkey.GetValue("SKOI_CC","N");             //Convert URL string to upper case before compare?
                  gsSKOI_IPIL             = (string)makkey.GetValue("SKOI_IPIL","N");           //Report any keyword hits at the  low level
                  gsSKOI_IPIM             = (string)makkey.GetValue("SKOI_IPIM","N");           //Report any keyword hits at the  medium level  
                  gsSKTI                  = (string)makkey.GetValue("SKTI","");                 //Search Keywords URL ThroughPut IPAs list
                  gsTo                    = (string)makkey.GetValue("T","");                    //smtp to
                  gsTCPSPOI               = (string)makkey.GetValue("TCPSPOI","");              //TCP Service Ports Overview IPAs list
                  gsTCPSPOI_IPIL          = (string)makkey.GetValue("TCPSPOI_IPIL","N");        //Report any TCP Ports reference at the  low level
                  gsTCPSPOI_IPIM          = (string)makkey.GetValue("TCPSPOI_IPIM","N");        //Report any TCP Ports reference at the  medium level
                  gsTCPSPTI               = (string)makkey.GetValue("TCPSPTI","");              //TCP Service Ports ThroughPut IPAs list
                  gsUDPSPOI               = (string)makkey.GetValue("UDPSPOI","");              //UDP Service Ports Overview IPAs list
                  gsUDPSPOI_IPIL          = (string)makkey.GetValue("UDPSPOI_IPIL","N");        //Report any UDP Ports reference at the  low level
                  gsUDPSPOI_IPIM          = (string)makkey.GetValue("UDPSPOI_IPIM","N");        //Report any UDP Ports reference at the  medium level
                  gsUDPSPTI               = (string)makkey.GetValue("UDPSPTI","");              //UDP Service Ports ThroughPut IPAs list
                  gsURLOI                 = (string)makkey.GetValue("URLOI","");                //URL Overview IPAs list
                  gsURLOI_IPIL            = (string)makkey.GetValue("URLOI_IPIL","N");          //Report any URL fetch or posting at the low level
                  gsURLOI_IPIM            = (string)makkey.GetValue("URLOI_IPIM","N");          //Report any URL fetch or posting at the medium level
                  gsURLTI                 = (string)makkey.GetValue("URLTI","");                //URL ThroughPut IPAs list
                  gsVersion               = (string)makkey.GetValue("V","");                    //version of this program                 

                  // The operational state is overwritten with "U" right after being read. The
                  // value read above is kept only in gsOperationalState.
                  makkey.SetValue("OS","U");                                                    //set OperationState "Operational State" set "Undefined"
                  makkey.Close();                                                               //Close registry pointer
               } //endif
         }//end Retrieve Registry Variables

      //The next two methods WIPNEMRetrieveUsernameListUsingDIPA & WIPNEMRetrieveUsernameListUsingSIPA
      //call underlying network methods.

      public void WIPNEMRetrieveUsernameListUsingDIPA()
      //Attempt to retrieve username(s) from (workstation) destination IPA.
         {
            int startIndex        = 0;     //NetWkstaUserEnum stuff: index
            int i             = 0;         //count of effective read entries
            int totalEntries      = 0;  //number of logged on users
            int nStructSize       = 0;    //NetWkstaUserEnum calculation
            int result          = 0;   //return response from method
            WKSTA_USER_INFO_1 wiStruct; //get UserInfo struct

            IntPtr funcBuffer;
            IntPtr bufferStart;

         //If we have selected username resolution and the conversation is remote
            if(gsResolveUsernames == "Y")  //Resolve username listing is selected
               {
                  // Username lookup runs only when the source network value is 4 or the
                  // destination network value is 1024. Otherwise the list is cleared.
                  if ((guSourceNetwork == gciI_SourceNetwork) || (guDestinationNetwork == gciI_DestinationNetwork))
                    {

                        //initialize variables
                        nStructSize = Marshal.SizeOf(typeof(WKSTA_USER_INFO_1));
                        Type dwStructType = typeof(WKSTA_USER_INFO_1);

                        //Retrieve info from the remote dIPA
                        StringBuilder serverName  = new StringBuilder(@"\\" + gsDestinationIPA);

                        gsUsernameList = "";
                        do
                          {
                            // Level 1 returns WKSTA_USER_INFO_1 records, and -1 asks for as much
                            // data as is available. ERROR_MORE_DATA means the call must be
                            // repeated, with startIndex carrying the resume point.
                            result = NetWkstaUserEnum(serverName, 1, out funcBuffer,MAX_PREFERRED_LENGTH,
                                                       out i, out totalEntries,out startIndex);
                            bufferStart = funcBuffer;

                            if((result == NERR_SUCCESS) || (result == ERROR_MORE_DATA))
                              {
                                 // i is the number of records returned in this batch. Each record
                                 // is read at the current pointer.
                                 for(int index=0; index < i; index++)
                                   {
                                      wiStruct = (WKSTA_USER_INFO_1)Marshal.PtrToStructure(funcBuffer,dwStructType);

                                      // A name already present as a substring of the list is not
                                      // added again.
                                      if((gsUsernameList.IndexOf(wiStruct.wkui1_username) < 0) && (index > 0))
                                        {
                                           if(index > 1)          //concatinate ", "
                                             { gsUsernameList += ", ";}  //endif
                                           gsUsernameList = gsUsernameList + wiStruct.wkui1_username + " (D)";
                                        } //endif

                                      // Records lie contiguously, so the pointer advances by one
                                      // structure size. The pointer is kept whole (64-bit).
                                      funcBuffer = new IntPtr(funcBuffer.ToInt64() + nStructSize);

                                    //increment pointer
                                   }  //endfor
                             } //endif

                       //perform manditory buffer deallocation
                       if(result == ERROR_MORE_DATA) { NetApiBufferFree(bufferStart); }  //each earlier batch
                       } while (result == ERROR_MORE_DATA);              //end do
                    // The buffer returned by NetWkstaUserEnum must be released with
                    // NetApiBufferFree.
                    NetApiBufferFree(bufferStart);  //clean up
                  } //endif
                else
                  {
                      gsUsernameList = "";   //internal conversation
                  }
               }      // if we have selected username resolution...
                else
                  {  //no resolution selected
                     gsUsernameList = "";
                  } //endif
         } //end WIPNEMRetrieveUsernameListUsingDIPA

      /// <summary>
      /// This follows the same enumeration rules as WIPNEMRetrieveUsernameListUsingDIPA, against
      /// the source address. The names are tagged with "(S)" instead of "(D)".
      /// </summary>
      public void WIPNEMRetrieveUsernameListUsingSIPA()
      //Attempt to retrieve username(s) from (workstation) source IPA.
         {
            int startIndex        = 0;     //NetWkstaUserEnum stuff: index
            int i             = 0;         //count of effective read entries
            int totalEntries      = 0;     //number of logged on users
            int nStructSize       = 0;     //NetWkstaUserEnum calculation
            int result            = 0;    //return response from method
            WKSTA_USER_INFO_1 wiStruct = new WKSTA_USER_INFO_1(); //get UserInfo struct

            IntPtr funcBuffer;
            IntPtr bufferStart;

            string sSourceUsernameList;

            //If we have selected username resolution.
            if(gsResolveUsernames == "Y")
               {
                  if ((guSourceNetwork == gciI_SourceNetwork) || (guDestinationNetwork == gciI_DestinationNetwork))
                    {
                        //initialize variables
                        nStructSize = Marshal.SizeOf(typeof(WKSTA_USER_INFO_1));
                        Type dwStructType = typeof(WKSTA_USER_INFO_1);

                        //Retrieve info from the remote sIPA
                        StringBuilder serverName  = new StringBuilder(@"\\" + gsSourceIPA);
                        gsUsernameList = "";

                        do
                          {
                             result = NetWkstaUserEnum(serverName, 1, out funcBuffer,MAX_PREFERRED_LENGTH,
                                                        out i, out totalEntries,out startIndex);
                             bufferStart = funcBuffer;
                             if((result == NERR_SUCCESS) || (result == ERROR_MORE_DATA))
                               {
                                  for(int index=0; index < i; index++)
                                    {
                                       wiStruct = (WKSTA_USER_INFO_1)Marshal.PtrToStructure(funcBuffer,dwStructType);

                                       if((gsUsernameList.IndexOf(wiStruct.wkui1_username) < 0) && (index > 0))
                                         {
                                            if(index > 1)  //concatinate ", "
                                              { 
                                                 gsUsernameList += ", ";
                                              }
                                            gsUsernameList = gsUsernameList + wiStruct.wkui1_username + " (S)";
                                         }
                                       funcBuffer = new IntPtr(funcBuffer.ToInt64() + nStructSize);
                                   } //endfor
                              } //endif

                        //perform manditory buffer deallocation
                        if(result == ERROR_MORE_DATA) { NetApiBufferFree(bufferStart); }  //each earlier batch
                        } while (result == ERROR_MORE_DATA);             //end do
                     NetApiBufferFree(bufferStart);  //clean up

                     // When the destination also qualifies, the destination names are fetched too.
                     // The source names are saved first because that call overwrites
                     // gsUsernameList.
                     if(guDestinationNetwork == gciI_DestinationNetwork)
                       {
                          sSourceUsernameList = gsUsernameList;  //save sIPA(s) username(s).
                          WIPNEMRetrieveUsernameListUsingDIPA();
                          // With both lists present they are joined with the source names first.
                          // With only the destination names present, gsUsernameList already holds
                          // them.
                          if((sSourceUsernameList.Length > 0) && (gsUsernameList.Length > 0))  //if both are found
                            {  
                               gsUsernameList = sSourceUsernameList + ", " + gsUsernameList;
                            } //endif
                          else
                            {  
                               if(sSourceUsernameList.Length > 0)
                                 {
                                    gsUsernameList = sSourceUsernameList;
                                 } //endif
                            } //endif
                       } //endif
                    } //endif
                 else
                    {   //We have no remote conversation, so user resolution is meaningless
                        gsUsernameList = "";
                    } //endif
               }      // if we needed to resolve the usernames...
                else  { gsUsernameList = ""; }  //endif
            gbUsernameListResolved = true;  //the list now holds this packet's usernames
         } //end  WIPNEMRetrieveUsernameListUsingSIPA
  } //end WIPNEMForm
} //end namespace
