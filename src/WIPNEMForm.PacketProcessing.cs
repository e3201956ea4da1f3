/*
 * Classifies one captured IPv4 packet held in gabPacketBuffer and, for external traffic, tracks it
 * per conversation. WIPNEMProcessAndCategorizePacket decodes the protocol, length, addresses and
 * ports into shared form fields. It clears gbProcessPacket when an ignore rule or protocol setting
 * excludes the packet, tags each endpoint as internal or external, and raises alerts for
 * addresses, conversations, networks, ports, host names and payload keywords of interest.
 * WIPNEMProcessPacket_E reads fields the first method set, including guDestinationNetwork and
 * gbInboundPacket, so it relies on that method having run on the same packet. It finds or adds the
 * address pair in the external conversation tables, fills host names, adds byte and packet counts
 * and checks thresholds. The flags gbProcessPacket, gbReverseIPAs, gbFoundSIPA and gbFoundDIPA are
 * only ever moved one way here, so the caller must reset them before each packet.
 */
using System;
using System.Net;

namespace WIPNEM
{
	public partial class WIPNEMForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs the ignore filters, then the network tagging, then the alert checks, all in order
		/// on the same shared fields; a later stage runs only while gbProcessPacket is still true.
		/// </summary>
		public void WIPNEMProcessAndCategorizePacket()
		{			
			// Offsets follow the IPv4 header: byte 9 is the protocol number and bytes 2–3 the
			// big-endian total length, e.g. bytes 0x05 0xDC give (5<<8)+220 = 1500.
			guIP_PacketType = gabPacketBuffer[9];
			guIP_PacketLength = ((uint)gabPacketBuffer[2]<<8) + ((uint)gabPacketBuffer[3]);
			
            // Any protocol that is neither TCP nor ICMP is labelled "UDP" here, but later checks
            // compare against gciUDP_PacketType and still tell other protocols apart.
            if (guIP_PacketType == gciTCP_PacketType)
            {
                gsIP_PacketType = "TCP";
            }
            else if (guIP_PacketType == gciICMP_PacketType)
            {
                gsIP_PacketType = "ICMP";
            }
            else
            {
                gsIP_PacketType = "UDP";
            }
			
			// Offsets 20–23 assume a 20-byte header with no options. ICMP has no ports, so its
			// byte 20, the ICMP type, is stored as both ports.
			if (guIP_PacketType == gciICMP_PacketType)
			{
				guSourcePort = gabPacketBuffer[20];
				guDestinationPort = gabPacketBuffer[20];
			}
			else
			{
				guSourcePort = ((uint)gabPacketBuffer[20]<<8) + ((uint)gabPacketBuffer[21]);
				guDestinationPort = ((uint)gabPacketBuffer[22]<<8) + ((uint)gabPacketBuffer[23]);		
			}						
						
			guSourceIPA = ((uint)gabPacketBuffer[12]<<24) + ((uint)gabPacketBuffer[13]<<16) + ((uint)gabPacketBuffer[14]<<8) + ((uint)gabPacketBuffer[15]);			
			
			guDestinationIPA = ((uint)gabPacketBuffer[16]<<24) + ((uint)gabPacketBuffer[17]<<16) + ((uint)gabPacketBuffer[18]<<8) + ((uint)gabPacketBuffer[19]);

			// The port ignore tables are indexed directly by port number, so they need an entry
			// for every port up to 65535. This method only ever clears gbProcessPacket, so its
			// value on entry carries through every filter.
			if ((guIP_PacketType == gciTCP_PacketType) && (giTCPSPTI_Count > 0))
			{
				if (gabTCPSPTI[guSourcePort] || gabTCPSPTI[guDestinationPort])
				{
					gbProcessPacket = false;
				}
			}
			else if ((guIP_PacketType == gciUDP_PacketType) && (giUDPSPTI_Count > 0))
			{
				if (gabUDPSPTI[guSourcePort] || gabUDPSPTI[guDestinationPort])
				{
					gbProcessPacket = false;
				}
			}
			
			// An address on the ignore list drops the packet when it is either endpoint.
			if (gbProcessPacket && (giIPATI_ListCount > 0))
			{		
				for (int i=0; i<giIPATI_ListCount; i++)
				{
					if ((gauIPATI_List[i] == guSourceIPA) || (gauIPATI_List[i] == guDestinationIPA))
					{
						gbProcessPacket = false;
						break;
					}
				}
			}
			
			// A conversation row holds two addresses; the packet is dropped only when both its
			// endpoints are among them, in either direction.
			if (gbProcessPacket && (giCTI_ListCount > 0))
			{		
				for (int i=0; i<giCTI_ListCount; i++)
				{
					if ((guSourceIPA == gauCTI_List[i , 0]) || (guSourceIPA == gauCTI_List[i , 1]))
					{
						if ((guDestinationIPA == gauCTI_List[i , 0]) || (guDestinationIPA == gauCTI_List[i , 1]))
						{
							gbProcessPacket = false;
							break;
						}
					}
				}
			}		
			
			// Columns 0 and 1 are inclusive lower and upper bounds; either endpoint inside any
			// range drops the packet.
			if (gbProcessPacket && (giNTI_ListCount > 0))
			{		
				for (int i=0; i<giNTI_ListCount; i++)
				{
					if (((guSourceIPA >= gauNTI_List[i , 0]) && (guSourceIPA <= gauNTI_List[i , 1])) || ((guDestinationIPA >= gauNTI_List[i , 0]) && (guDestinationIPA <= gauNTI_List[i , 1])))
					{
						gbProcessPacket = false;
						break;
					}
				}
			}			
				
			if (gbProcessPacket)
			{
				// Each endpoint is tagged by the first internal range that contains it.
				// gsMessageBodyNetworkName keeps the name assigned last, so within one row the
				// destination's match overwrites the source's.
				gsMessageBodyNetworkName = "";
				guDestinationNetwork = 0;
				guSourceNetwork = 0;
				
				if (giI_NetworkListCount > 0)
				{
					for (int i=0; i<giI_NetworkListCount; i++)
					{
						if ((guSourceNetwork == 0) && ((guSourceIPA >= gauI_NetworkList[i , 0]) && (guSourceIPA <= gauI_NetworkList[i , 1])))
						{
							guSourceNetwork = gciI_SourceNetwork;
							gsMessageBodyNetworkName = gasI_NetworkNameList[i];
						}						
						if ((guDestinationNetwork == 0) && ((guDestinationIPA >= gauI_NetworkList[i , 0]) && (guDestinationIPA <= gauI_NetworkList[i , 1])))
						{
							guDestinationNetwork = gciI_DestinationNetwork;
							gsMessageBodyNetworkName = gasI_NetworkNameList[i];
						}
						if ((guSourceNetwork > 0) && (guDestinationNetwork > 0))
						{
							break;
						}
					}
					
					// A packet touching the internal network is kept only if it is ICMP, TCP or
					// UDP and that protocol's ignore setting is exactly "N"; the empty branches
					// are the keep cases.
					if ((guSourceNetwork == gciI_SourceNetwork) || (guDestinationNetwork == gciI_DestinationNetwork))
					{
						if ((guIP_PacketType == gciICMP_PacketType) && (gsIgnoreICMP == "N"))
						{
						}
						else if ((guIP_PacketType == gciTCP_PacketType) && (gsIgnoreTCP == "N"))
						{
						}
						else if ((guIP_PacketType == gciUDP_PacketType) && (gsIgnoreUDP == "N"))
						{
						}
						else
						{
							gbProcessPacket = false;
						}
					}
				}
			}
			
			if (gbProcessPacket)
			{
				// An endpoint found in no internal range is tagged external, so after this both
				// network fields are non-zero.
				if (guSourceNetwork == 0)
				{
					guSourceNetwork = gciE_SourceNetwork;
				}
				if (guDestinationNetwork == 0)
				{
					guDestinationNetwork = gciE_DestinationNetwork;
				}		
				
				// External traffic gets the same protocol rule as internal traffic above.
				if ((guSourceNetwork == gciE_SourceNetwork) || (guDestinationNetwork == gciE_DestinationNetwork))
				{
					if ((guIP_PacketType == gciICMP_PacketType) && (gsIgnoreICMP == "N"))
					{
					}
					else if ((guIP_PacketType == gciTCP_PacketType) && (gsIgnoreTCP == "N"))
					{
					}
					else if ((guIP_PacketType == gciUDP_PacketType) && (gsIgnoreUDP == "N"))
					{
					}
					else
					{
						gbProcessPacket = false;
					}
				}					
			}
			
			if (gbProcessPacket)
			{
				// Inbound means only the destination is internal; internal-to-internal traffic and
				// traffic from an internal source both stay not inbound.
				gbInboundPacket = false;
				
				if ((guSourceNetwork == gciI_SourceNetwork) && (guDestinationNetwork == gciI_DestinationNetwork))
				{
				}
				else if (guDestinationNetwork == gciI_DestinationNetwork)
				{
					gbInboundPacket = true;
				}
				
				// The alert blocks below are independent, so one packet can raise several kinds of
				// alert; each list stops at its first match.
				if (giIPAOI_ListCount > 0)
				{
					for (int i=0; i<giIPAOI_ListCount; i++)
					{
						if ((guSourceIPA == gauIPAOI_List[i]) || (guDestinationIPA == gauIPAOI_List[i]))
						{						
							gsMessageBodyHeader = "";
							gsMessageBodyNetwork = "a";
							gsMessageBodyTrailer = "";
							gsMessageEventInfo = WIPNEMConvertIPAUINTToString(gauIPAOI_List[i]);
							gsMessageSubjectNetwork = "";
							
							WIPNEMDisplayStatusMessageIPAOI();
									
							if (gbLogUsingEMail)
							{
								WIPNEMSendMailMessageIPAOI();
							}
							if (gbLogUsingFile)
							{
								WIPNEMSaveLogMessageIPAOI();
							}
							
							break;
						}
					}
				}
				
				if (giCOI_ListCount > 0)
				{		
					for (int i=0; i<giCOI_ListCount; i++)
					{
						// Unlike the conversation ignore rule, this needs the exact pair, in
						// either direction.
						if (((guSourceIPA == gauCOI_List[i , 0]) && (guDestinationIPA == gauCOI_List[i , 1])) || ((guSourceIPA == gauCOI_List[i , 1]) && (guDestinationIPA == gauCOI_List[i , 0])))
						{						
							gsMessageBodyHeader = "";
							gsMessageBodyNetwork = "a";
							gsMessageBodyTrailer = "";
							gsMessageEventInfo = WIPNEMConvertIPAUINTToString(guSourceIPA) + ", " + WIPNEMConvertIPAUINTToString(guDestinationIPA);
							gsMessageSubjectNetwork = "";
													
							WIPNEMDisplayStatusMessageCOI();
									
							if (gbLogUsingEMail)
							{
								WIPNEMSendMailMessageCOI();
							}
							if (gbLogUsingFile)
							{
								WIPNEMSaveLogMessageCOI();
							}
							
							break;
						}
					}
				}
				
				if (giNOI_ListCount > 0)
				{
					for (int i=0; i<giNOI_ListCount; i++)
					{
						// For each range the source is tested before the destination, so at most
						// one NOI alert is raised, naming whichever endpoint matched first.
						if ((guSourceIPA >= gauNOI_List[i , 0]) && (guSourceIPA <= gauNOI_List[i , 1]))
						{						
							gsMessageBodyHeader = "";
							gsMessageBodyNetwork = "a";
							gsMessageBodyTrailer = "";
							gsMessageEventInfo = WIPNEMConvertIPAUINTToString(guSourceIPA);
							gsMessageSubjectNetwork = "";
													
							WIPNEMDisplayStatusMessageNOI();
									
							if (gbLogUsingEMail)
							{
								WIPNEMSendMailMessageNOI();
							}
							if (gbLogUsingFile)
							{
								WIPNEMSaveLogMessageNOI();
							}
							
							break;
						}
						else if ((guDestinationIPA >= gauNOI_List[i , 0]) && (guDestinationIPA <= gauNOI_List[i , 1]))
						{						
							gsMessageBodyHeader = "";
							gsMessageBodyNetwork = "a";
							gsMessageBodyTrailer = "";
							gsMessageEventInfo = WIPNEMConvertIPAUINTToString(guDestinationIPA);
							gsMessageSubjectNetwork = "";
													
							WIPNEMDisplayStatusMessageNOI();
									
							if (gbLogUsingEMail)
							{
								WIPNEMSendMailMessageNOI();
							}
							if (gbLogUsingFile)
							{
								WIPNEMSaveLogMessageNOI();
							}
							
							break;
						}
					}
				}
				
				// Uses the same port-indexed lookup as the ignore tables; the event text lists
				// both ports, e.g. "SP 443, DP 51000".
				if ((guIP_PacketType == gciTCP_PacketType) && (giTCPSPOI_Count > 0))
				{
					if (gabTCPSPOI[guSourcePort] || gabTCPSPOI[guDestinationPort])
					{						
						gsMessageBodyHeader = "";
						gsMessageBodyNetwork = "a";
						gsMessageBodyTrailer = "";
						gsMessageEventInfo = "SP " + guSourcePort + ", " + "DP " + guDestinationPort;
						gsMessageSubjectNetwork = "";
						
						WIPNEMDisplayStatusMessageTCPSPOI();
								
						if (gbLogUsingEMail)
						{
							WIPNEMSendMailMessageTCPSPOI();
						}
						
						if (gbLogUsingFile)
						{
							WIPNEMSaveLogMessageTCPSPOI();
						}
					}
				}
				else if ((guIP_PacketType == gciUDP_PacketType) && (giUDPSPOI_Count > 0))
				{
					if (gabUDPSPOI[guSourcePort] || gabUDPSPOI[guDestinationPort])
					{						
						gsMessageBodyHeader = "";
						gsMessageBodyNetwork = "a";
						gsMessageBodyTrailer = "";
						gsMessageEventInfo = "SP " + guSourcePort + ", " + "DP " + guDestinationPort;
						gsMessageSubjectNetwork = "";
						
						WIPNEMDisplayStatusMessageUDPSPOI();
								
						if (gbLogUsingEMail)
						{
							WIPNEMSendMailMessageUDPSPOI();
						}
						
						if (gbLogUsingFile)
						{
							WIPNEMSaveLogMessageUDPSPOI();
						}
					}
				}				
				
				// gsSourceHostName and gsDestinationHostName are not set in this method; the test
				// uses whatever they hold when it runs.
				if (giFCRDOI_ListCount > 0)
				{
					for (int i=0; i<giFCRDOI_ListCount; i++)
					{
						// This is a suffix test on the first occurrence. For host "a.example.com"
						// (13 characters) and entry "example.com" (11 characters), the limit is
						// 13-11-1=1, and IndexOf returns 2, so it matches. A host name shorter than
						// the entry gets the limit -1, which the not-found -1 does not exceed.
						if ((gsSourceHostName.IndexOf(gasFCRDOI_List[i]) > (Math.Max(gsSourceHostName.Length - gasFCRDOI_List[i].Length, 0) - 1)) || (gsDestinationHostName.IndexOf(gasFCRDOI_List[i]) > (Math.Max(gsDestinationHostName.Length - gasFCRDOI_List[i].Length, 0) - 1)))
						{							
							gsMessageEventInfo = gasFCRDOI_List[i];
							
							WIPNEMDisplayStatusMessageFCRDOI();
							
							if (gbLogUsingEMail)
							{
								WIPNEMSendMailMessageFCRDOI();
							}
							
							if (gbLogUsingFile)
							{
								WIPNEMSaveLogMessageFCRDOI();
							}
							
							break;
						}
					}
				}
				
				// Unlike the domain test above, a URL entry matches anywhere in either host name.
				if (giURLOI_ListCount > 0)
				{
					for (int i=0; i<giURLOI_ListCount; i++)
					{
						if ((gsSourceHostName.IndexOf(gasURLOI_List[i]) >= 0) || (gsDestinationHostName.IndexOf(gasURLOI_List[i]) >= 0))
						{							
							gsMessageEventInfo = gasURLOI_List[i];
							
							WIPNEMDisplayStatusMessageURLOI();
							
							if (gbLogUsingEMail)
							{
								WIPNEMSendMailMessageURLOI();
							}
							
							if (gbLogUsingFile)
							{
								WIPNEMSaveLogMessageURLOI();
							}
							
							break;
						}
					}
				}
				
				// The payload search runs when there is at least one keyword or a non-empty
				// pattern; a null gsPacketBuffer skips it entirely.
				if ((giSKOI_ListCount > 0) || (gsREOI_1.Length > 0) || (gsREOI_2.Length > 0) || (gsREOI_3.Length > 0))
				{
					gbAbortSearch = false;
					
					if (gsPacketBuffer != null)
					{
						// gsPacketBuffer itself is overwritten with its upper- or lower-case form;
						// any value other than "U" or "L" leaves the case unchanged.
						if (gsSKOI_ConvertCase == "U")
						{
							gsPacketBuffer = gsPacketBuffer.ToUpper();
						}
						else if (gsSKOI_ConvertCase == "L")
						{
							gsPacketBuffer = gsPacketBuffer.ToLower();
						}
						
						// Any ignore keyword found in the payload sets gbAbortSearch and
						// suppresses every keyword and pattern alert for this packet. Ignore
						// keywords are checked only when there is something to search for.
						if (giSKTI_ListCount > 0)
						{
							for (int i=0; i<giSKTI_ListCount; i++)
							{
								if (gsPacketBuffer.IndexOf(gasSKTI_List[i]) >= 0)
								{
									gbAbortSearch = true;
									
									break;
								}
							}
						}						
						
						if (!gbAbortSearch)
						{
							for (int i=0; i<giSKOI_ListCount; i++)
							{
								if (gsPacketBuffer.IndexOf(gasSKOI_List[i]) >= 0)
								{							
									gsMessageEventInfo = gasSKOI_List[i];
									
									WIPNEMDisplayStatusMessageSKOI();
									
									if (gbLogUsingEMail)
									{
										WIPNEMSendMailMessageSKOI();
									}
									
									if (gbLogUsingFile)
									{
										WIPNEMSaveLogMessageSKOI();
									}
									
									break;
								}
							}
						}						
						
						// Each of the three patterns is tested separately and reports as an SKOI
						// alert with the pattern text as event info, so one packet can raise up to
						// three pattern alerts plus one keyword alert.
						if (!gbAbortSearch)
						{
							if ((gsREOI_1.Length > 0) && (greREOI_1.IsMatch(gsPacketBuffer)))
							{
								gsMessageEventInfo = gsREOI_1;
							
								WIPNEMDisplayStatusMessageSKOI();
							
								if (gbLogUsingEMail)
								{
									WIPNEMSendMailMessageSKOI();
								}
							
								if (gbLogUsingFile)
								{
									WIPNEMSaveLogMessageSKOI();
								}
							}
						}		
						
						if (!gbAbortSearch)
						{
							if ((gsREOI_2.Length > 0) && (greREOI_2.IsMatch(gsPacketBuffer)))
							{
								gsMessageEventInfo = gsREOI_2;
							
								WIPNEMDisplayStatusMessageSKOI();
							
								if (gbLogUsingEMail)
								{
									WIPNEMSendMailMessageSKOI();
								}
							
								if (gbLogUsingFile)
								{
									WIPNEMSaveLogMessageSKOI();
								}
							}
						}		
						
						if (!gbAbortSearch)
						{
							if ((gsREOI_3.Length > 0) && (greREOI_3.IsMatch(gsPacketBuffer)))
							{
								gsMessageEventInfo = gsREOI_3;
							
								WIPNEMDisplayStatusMessageSKOI();
							
								if (gbLogUsingEMail)
								{
									WIPNEMSendMailMessageSKOI();
								}
							
								if (gbLogUsingFile)
								{
									WIPNEMSaveLogMessageSKOI();
								}
							}
						}					
					}
				}
			}
		}


		/// <summary>
		/// Sets the direction of the addresses, finds the row and column for the pair, fills host
		/// names, then either adds the pair to the tables or adds this packet's counts and checks
		/// the thresholds.
		/// </summary>
		public void WIPNEMProcessPacket_E()  // External network.
		{			
			gsMessageBodyHeader = "";
			gsMessageBodyNetwork = "an external";
			gsMessageBodyTrailer = "";			
			gsMessageEventInfo = "";
			gsMessageSubjectNetwork = "EN";
			
			guE_PacketCount++;
			
			// gbReverseIPAs is only set true here, never cleared. When the destination is
			// internal, addresses and ports are swapped, so the internal destination becomes
			// guSourceIPA, the value matched against column 0 of the conversation rows.
			if (guDestinationNetwork == gciI_DestinationNetwork)
			{
				gbReverseIPAs = true;
			}
													
			if (gbReverseIPAs == false)
			{
				gsDestinationIPA = string.Format("{0}.{1}.{2}.{3}", gabPacketBuffer[16], gabPacketBuffer[17], gabPacketBuffer[18], gabPacketBuffer[19]);
				gsSourceIPA = string.Format("{0}.{1}.{2}.{3}", gabPacketBuffer[12], gabPacketBuffer[13], gabPacketBuffer[14], gabPacketBuffer[15]);						
			}
			else
			{
				gsDestinationIPA = string.Format("{0}.{1}.{2}.{3}", gabPacketBuffer[12], gabPacketBuffer[13], gabPacketBuffer[14], gabPacketBuffer[15]);
				gsSourceIPA = string.Format("{0}.{1}.{2}.{3}", gabPacketBuffer[16], gabPacketBuffer[17], gabPacketBuffer[18], gabPacketBuffer[19]);
				
				guDestinationIPA = ((uint)gabPacketBuffer[12]<<24) + ((uint)gabPacketBuffer[13]<<16) + ((uint)gabPacketBuffer[14]<<8) + ((uint)gabPacketBuffer[15]);

				guSourceIPA = ((uint)gabPacketBuffer[16]<<24) + ((uint)gabPacketBuffer[17]<<16) + ((uint)gabPacketBuffer[18]<<8) + ((uint)gabPacketBuffer[19]);
											
				// Ports swap along with the addresses; ICMP keeps its type byte in both.
				if (guIP_PacketType != gciICMP_PacketType)
				{			
					guDestinationPort = ((uint)gabPacketBuffer[20]<<8) + ((uint)gabPacketBuffer[21]);
					guSourcePort = ((uint)gabPacketBuffer[22]<<8) + ((uint)gabPacketBuffer[23]);
				}
				else
				{			
					guDestinationPort = gabPacketBuffer[20];
					guSourcePort = gabPacketBuffer[20];					
				}
			}			
			
			// Column 0 of each row is the source address and columns 1 to
			// gaiE_ConversationListYCount[row]-1 hold its destinations, which is why j starts at
			// 1. gbFoundSIPA and gbFoundDIPA are only ever set true here.
			for (int i=0; i<giE_ConversationListXCount; i++)
			{
				if (gauE_ConversationList[i, 0] == guSourceIPA)
				{				
					gbFoundSIPA = true;
					giIndexSIPA = i;
							
					for (int j=1; j<gaiE_ConversationListYCount[giIndexSIPA]; j++)
					{
						if (gauE_ConversationList[giIndexSIPA, j] == guDestinationIPA)
						{
							gbFoundDIPA = true;
							giIndexDIPA = j;
							break;
						}
					}

					break;
				}
			}			
			
			// Names for pairs already in the tables come from gasE_HostNameList, laid out like the
			// conversation table. Only addresses not yet stored are looked up with Dns.Resolve,
			// which blocks until the lookup finishes.
			if (gsResolveIPAs == "Y")
			{
				if (gbFoundSIPA == false)
				{
					goIPHES = Dns.Resolve(gsSourceIPA);
					gsSourceHostName = goIPHES.HostName;						
				
					goIPHED = Dns.Resolve(gsDestinationIPA);
					gsDestinationHostName = goIPHED.HostName;												
				}
				else if (gbFoundDIPA == false)
				{									
					gsSourceHostName = gasE_HostNameList[giIndexSIPA , 0];													
				
					goIPHED = Dns.Resolve(gsDestinationIPA);
					gsDestinationHostName = goIPHED.HostName;									
				}
				else
				{				
					gsSourceHostName = gasE_HostNameList[giIndexSIPA , 0];								
					gsDestinationHostName = gasE_HostNameList[giIndexSIPA , giIndexDIPA];														
				}
			}
			else
			{
				gsSourceHostName = gsSourceIPA;
				gsDestinationHostName = gsDestinationIPA;									
			}
				
			// A missing source needs a new row and a missing destination a new column; in either
			// case this packet's counts are not added.
			if ((gbFoundSIPA == false) || (gbFoundDIPA == false))
			{
				if (gbFoundSIPA == false)
				{
					// guE_NOIPA caps the number of rows.
					if (giE_ConversationListXCount < guE_NOIPA)
					{
						// On the first new address after the calendar day changes, logs are
						// reopened and both internal and external tables are cleared; the address
						// is not added in that case.
						if (DateTime.Now.Day != gdtPreviousTimeStamp.Day)
						{
							WIPNEMCloseLogFiles();
							WIPNEMOpenLogFiles();
							WIPNEMResetAll_I();
							WIPNEMResetAll_E();	
							
							gdtPreviousTimeStamp = DateTime.Now;
							
							if (gbLicenseCodeValid == false)
							{
								WIPNEMClickStopButton();
							}
						}
						else
						{
							WIPNEMAddSIPA_E();							
						}
					}
					else
					{
						// When the row table is full, a notice is shown and optionally mailed, and
						// then the whole external table is reset.
						WIPNEMDisplayStatusMessage(DateTime.Now.ToString());
						WIPNEMDisplayStatusMessage(" ");
						WIPNEMDisplayStatusMessage("WIPNEM End of External Network List (list will be reset)");
						WIPNEMDisplayStatusMessage(" ");
					
						if (gbLogUsingEMail)
						{
					 		goMailMessage.Subject = gsLocalHostName + ": " + "WIPNEM End of External Network List (list will be reset)";
							goMailMessage.Body = gsLocalHostName + ": " + "WIPNEM End of External Network List (list will be reset)";
							WIPNEMSendSMTPMessage();
						}
					
						WIPNEMResetAll_E();
					}
				}
				else if (gbFoundDIPA == false)
				{
					// guE_CT caps destinations per row. A full row raises an SOU_E alert with the
					// time since the row's column-0 timestamp in gtsDelta, and then only that row
					// is reset.
					if (gaiE_ConversationListYCount[giIndexSIPA] < guE_CT)
					{
						if (DateTime.Now.Day != gdtPreviousTimeStamp.Day)
						{
							WIPNEMCloseLogFiles();
							WIPNEMOpenLogFiles();
							WIPNEMResetAll_I();
							WIPNEMResetAll_E();	
							
							gdtPreviousTimeStamp = DateTime.Now;
							
							if (gbLicenseCodeValid == false)
							{
								WIPNEMClickStopButton();
							}
						}
						else
						{
							WIPNEMAddDIPA_E();							
						}
					}
					else
					{						
						gtsDelta = DateTime.Now - gadtE_ConversationList[giIndexSIPA , 0];
								
						WIPNEMDisplayStatusMessageSOU_E();
						
						if (gbLogUsingEMail)
						{
							WIPNEMSendMailMessageSOU_E();
						}
						
						if (gbLogUsingFile)
						{
							WIPNEMSaveLogMessageSOU_E();
						}						
						
						WIPNEMResetSIPA_E();
					}
				}
			}
			else
			{
				if (gbInboundPacket)
				{
					// Counts use giPacketLength, which this method does not set. Column 0 holds
					// the row's totals across all destinations and the destination's column holds
					// the per-pair total, so both are updated.
					gauE_BytesReceivedList[giIndexSIPA , 0] += (uint)giPacketLength;
					gauE_BytesReceivedList[giIndexSIPA , giIndexDIPA] += (uint)giPacketLength;
					gauE_PacketsReceivedList[giIndexSIPA , 0] ++;
					gauE_PacketsReceivedList[giIndexSIPA , giIndexDIPA] ++;
				}
				else
				{
					gauE_BytesSentList[giIndexSIPA , 0] += (uint)giPacketLength;
					gauE_BytesSentList[giIndexSIPA , giIndexDIPA] += (uint)giPacketLength;
					gauE_PacketsSentList[giIndexSIPA , 0] ++;
					gauE_PacketsSentList[giIndexSIPA , giIndexDIPA] ++;
				}
								
				// Only the latest packet's type and ports are kept per pair. Ports are packed with
				// the source in the high 16 bits and the destination in the low 16, e.g. 443 and
				// 51000 give (443<<16)+51000 = 29083448.
				gauE_PacketTypeList[giIndexSIPA , giIndexDIPA] = guIP_PacketType;				
				gauE_ServicePortsList[giIndexSIPA , giIndexDIPA] = (guSourcePort<<16) + guDestinationPort;
				
				// Thresholds are tested on the row totals in column 0, and reaching any one resets
				// the row. The alert is skipped once gauE_PacketMessageList[row,0] reaches 3, a
				// counter this method reads but does not change.
				if ((gauE_BytesReceivedList[giIndexSIPA , 0] >= guE_BReT) || (gauE_BytesSentList[giIndexSIPA , 0] >= guE_BSeT) || (gauE_PacketsReceivedList[giIndexSIPA , 0] >= guE_PReT) || (gauE_PacketsSentList[giIndexSIPA , 0] >= guE_PSeT))
				{						
					if (gauE_PacketMessageList[giIndexSIPA , 0] < 3)
					{
						gtsDelta = DateTime.Now - gadtE_ConversationList[giIndexSIPA , 0];
								
						WIPNEMDisplayStatusMessageBoP_E();
						
						if (gbLogUsingEMail)
						{
							WIPNEMSendMailMessageBoP_E();
						}
						
						if (gbLogUsingFile)
						{
							WIPNEMSaveLogMessageBoP_E();
						}
					}
					
					WIPNEMResetSIPA_E();
				}
			}		
		}
	}
}
