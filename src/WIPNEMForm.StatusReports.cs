using System;
using System.Windows.Forms;

namespace WIPNEM
{
    public partial class WIPNEMForm : Form
    {
        /// <summary>
        /// Checks the source at giIndexSIPA against the E rate thresholds and, only if one is
        /// reached, prints a header, the user account list, the conversations that reach the
        /// thresholds themselves, and the aggregate rates; nothing is printed otherwise.
        /// </summary>
        public void WIPNEMDisplayStatusMessageBoP_E()
        {
            bool lbURLTI_List = false;
            TimeSpan ltsDuration;
            string lsHostName = "";
            string lsDestinationIPA = "";
            string lsIP_PacketType = "";
            UInt32 luExchangeDataTransferRateInbound = 0;
            UInt32 luExchangeDataTransferRateOutbound = 0;
            UInt32 luCurrentDestinationIPA = 0;
            UInt32 luPacketsReceived;
            UInt32 luPacketsSent;
            UInt32 luServicePortsSummary;
            UInt32 luBytesReceived;
            UInt32 luBytesSent;
            UInt32 luDataTransferRateInbound;
            UInt32 luDataTransferRateOutbound;

            // Column 0 of gadtE_ConversationList is the source's start time, so ltsDuration is the
            // whole observation window, and every rate in this method is averaged over that window
            // rather than over a recent interval.
            ltsDuration = DateTime.Now - gadtE_ConversationList[giIndexSIPA, 0];

            // Bytes are multiplied by 8 to get bits and divided by seconds times 1000, giving
            // kilobits per second; for example 1,250,000 bytes over 10 seconds gives 10,000,000 /
            // 10,000 = 1000 kb/s, and Convert.ToUInt32 rounds the double to the nearest whole
            // number.
            luExchangeDataTransferRateInbound = Convert.ToUInt32((8L * gauE_BytesReceivedList[giIndexSIPA, 0]) / (ltsDuration.TotalSeconds * 1000));

            luExchangeDataTransferRateOutbound = Convert.ToUInt32((8L * gauE_BytesSentList[giIndexSIPA, 0]) / (ltsDuration.TotalSeconds * 1000));

            // Packet counts are divided by the seconds alone, so the value compared with guE_PRaT
            // is packets per second.
            luPacketsReceived = Convert.ToUInt32(gauE_PacketsReceivedList[giIndexSIPA, 0] / ltsDuration.TotalSeconds);

            // This reuses luPacketsSent, which the conversation loop later overwrites, so this
            // aggregate value is only valid for the threshold test just below.
            luPacketsSent = Convert.ToUInt32(gauE_PacketsSentList[giIndexSIPA, 0] / ltsDuration.TotalSeconds);

            // The report fires if any one of the four aggregate rates reaches its threshold; byte
            // rates are compared with guE_BRaT and packet rates with guE_PRaT, and the same two
            // thresholds cover both directions.
            if ((luExchangeDataTransferRateInbound >= guE_BRaT) || (luExchangeDataTransferRateOutbound >= guE_BRaT) || (luPacketsReceived >= guE_PRaT) || (luPacketsSent >= guE_PRaT))
            {
                // The username resolver is called only while gbUsernameListResolved is false, so a
                // list resolved earlier is reused, and gsUsernameList is printed as it stands
                // after this point.
                if (gbUsernameListResolved == false)
                {
                    WIPNEMRetrieveUsernameListUsingSIPA();
                }

                // Each report counts towards the cap of 3 a source.
                gauE_PacketMessageList[giIndexSIPA, 0]++;

                // The bracketed reason names the first raw total, tested in the order bytes
                // received, bytes sent, packets received, packets sent, that has reached its own
                // total threshold; these are counts, not the rates that triggered the report, so
                // the reason can be empty even though a report is printed.
                if (gauE_BytesReceivedList[giIndexSIPA, 0] >= guE_BReT)
                {
                    gsMessageEventInfo = "BR " + guE_BReT;
                }
                else if (gauE_BytesSentList[giIndexSIPA, 0] >= guE_BSeT)
                {
                    gsMessageEventInfo = "BS " + guE_BSeT;
                }
                else if (gauE_PacketsReceivedList[giIndexSIPA, 0] >= guE_PReT)
                {
                    gsMessageEventInfo = "PR " + guE_PReT;
                }
                else if (gauE_PacketsSentList[giIndexSIPA, 0] >= guE_PSeT)
                {
                    gsMessageEventInfo = "PS " + guE_PSeT;
                }
                else
                {
                    gsMessageEventInfo = "";
                }

                // Each line goes to the display as a separate call, and the " " calls supply the
                // blank lines between sections.
                WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") exceeded a byte or packet threshold (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage("Recent user account list:");

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage("   " + gsUsernameList);

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage("Recent conversation list follows:");

                WIPNEMDisplayStatusMessage(" ");

                // The loop starts at 1 because column 0 holds the aggregate, and it stops at this
                // source's own conversation count in gaiE_ConversationListYCount.
                for (int i = 1; i < gaiE_ConversationListYCount[giIndexSIPA]; i++)
                {
                    // Any packet type other than the ICMP or TCP codes is labelled UDP.
                    if (gauE_PacketTypeList[giIndexSIPA, i] == gciICMP_PacketType)
                    {
                        lsIP_PacketType = "ICMP";
                    }
                    else if (gauE_PacketTypeList[giIndexSIPA, i] == gciTCP_PacketType)
                    {
                        lsIP_PacketType = "TCP";
                    }
                    else
                    {
                        lsIP_PacketType = "UDP";
                    }

                    luCurrentDestinationIPA = gauE_ConversationList[giIndexSIPA, i];

                    // The address is stored as a 32-bit value with the first octet in the top
                    // byte; for example 0xC0A80001 formats as 192.168.0.1.
                    lsDestinationIPA = string.Format("{0}.{1}.{2}.{3}", (luCurrentDestinationIPA >> 24), ((luCurrentDestinationIPA & 0x00FF0000) >> 16), ((luCurrentDestinationIPA & 0x0000FF00) >> 8), luCurrentDestinationIPA & 0x000000FF);

                    lsHostName = gasE_HostNameList[giIndexSIPA, i];

                    // The flag is reset for each conversation so that a match from an earlier host
                    // name does not hide this one.
                    lbURLTI_List = false;

                    if (giURLTI_ListCount > 0)
                    {
                        for (int i1 = 0; i1 < giURLTI_ListCount; i1++)
                        {
                            // A listed entry found anywhere in the host name counts, the start
                            // included.
                            if (lsHostName.IndexOf(gasURLTI_List[i1]) >= 0)
                            {
                                lbURLTI_List = true;

                                break;
                            }
                        }
                    }

                    // A conversation whose host name matched the list is skipped entirely, so it
                    // is neither rate-checked nor printed.
                    if (lbURLTI_List == false)
                    {
                        // The ports are packed with the source port in the high 16 bits and the
                        // destination port in the low 16; for example 0x01BB0050 prints as SP 443
                        // DP 80.
                        luServicePortsSummary = gauE_ServicePortsList[giIndexSIPA, i];
                        luBytesReceived = gauE_BytesReceivedList[giIndexSIPA, i];
                        luBytesSent = gauE_BytesSentList[giIndexSIPA, i];

                        // Per-conversation rates are averaged over the same window as the
                        // aggregate, the source's start time, not the conversation's own start.
                        luDataTransferRateInbound = Convert.ToUInt32((8L * gauE_BytesReceivedList[giIndexSIPA, i]) / (ltsDuration.TotalSeconds * 1000));

                        luDataTransferRateOutbound = Convert.ToUInt32((8L * gauE_BytesSentList[giIndexSIPA, i]) / (ltsDuration.TotalSeconds * 1000));

                        luPacketsReceived = Convert.ToUInt32(gauE_PacketsReceivedList[giIndexSIPA, i] / ltsDuration.TotalSeconds);

                        luPacketsSent = Convert.ToUInt32(gauE_PacketsSentList[giIndexSIPA, i] / ltsDuration.TotalSeconds);

                        // Only conversations that reach the aggregate thresholds on their own are
                        // listed, so a source whose load is spread across many small conversations
                        // can produce a report with an empty conversation list.
                        if ((luDataTransferRateInbound >= guE_BRaT) || (luDataTransferRateOutbound >= guE_BRaT) || (luPacketsReceived >= guE_PRaT) || (luPacketsSent >= guE_PRaT))
                        {
                            WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + lsDestinationIPA + " (" + lsHostName + ") ");

                            // ERDTR and ESDTR are the estimated receive and send rates computed
                            // above, and PR and PS show raw packet totals rather than the
                            // per-second values used in the test.
                            WIPNEMDisplayStatusMessage("       " + lsIP_PacketType + " SP " + (luServicePortsSummary >> 16) + " DP " + (luServicePortsSummary & 0x0000FFFF) + " PR " + gauE_PacketsReceivedList[giIndexSIPA, i] + " PS " + gauE_PacketsSentList[giIndexSIPA, i] + " BR " + luBytesReceived + " BS " + luBytesSent + " ERDTR " + luDataTransferRateInbound + "kb/s  ESDTR " + luDataTransferRateOutbound + "kb/s ");

                            WIPNEMDisplayStatusMessage(" ");
                        }
                    }
                }

                // These lines print the aggregate rates worked out before the loop; the loop does
                // not change the two luExchange variables.
                WIPNEMDisplayStatusMessage("Estimated aggregate receive data transfer rate is " + luExchangeDataTransferRateInbound + "kb/s");

                WIPNEMDisplayStatusMessage("Estimated aggregate send data transfer rate is " + luExchangeDataTransferRateOutbound + "kb/s");

                WIPNEMDisplayStatusMessage(" ");
            }
        }

        public void WIPNEMDisplayStatusMessageBoP_I()
        {
            bool lbURLTI_List = false;
            TimeSpan ltsDuration;
            string lsHostName = "";
            string lsDestinationIPA = "";
            string lsIP_PacketType = "";
            UInt32 luExchangeDataTransferRateInbound = 0;
            UInt32 luExchangeDataTransferRateOutbound = 0;
            UInt32 luCurrentDestinationIPA = 0;
            UInt32 luPacketsReceived;
            UInt32 luPacketsSent;
            UInt32 luServicePortsSummary;
            UInt32 luBytesReceived;
            UInt32 luBytesSent;
            UInt32 luDataTransferRateInbound;
            UInt32 luDataTransferRateOutbound;

            // The window again runs from the source's start time in column 0 of
            // gadtI_ConversationList, so rates are averages since then.
            ltsDuration = DateTime.Now - gadtI_ConversationList[giIndexSIPA, 0];

            luExchangeDataTransferRateInbound = Convert.ToUInt32((8L * gauI_BytesReceivedList[giIndexSIPA, 0]) / (ltsDuration.TotalSeconds * 1000));

            luExchangeDataTransferRateOutbound = Convert.ToUInt32((8L * gauI_BytesSentList[giIndexSIPA, 0]) / (ltsDuration.TotalSeconds * 1000));

            luPacketsReceived = Convert.ToUInt32(gauI_PacketsReceivedList[giIndexSIPA, 0] / ltsDuration.TotalSeconds);

            luPacketsSent = Convert.ToUInt32(gauI_PacketsSentList[giIndexSIPA, 0] / ltsDuration.TotalSeconds);

            // Any one aggregate rate reaching guI_BRaT for bytes or guI_PRaT for packets triggers
            // the report; if none does, the method prints nothing and leaves
            // gauI_PacketMessageList unchanged.
            if ((luExchangeDataTransferRateInbound >= guI_BRaT) || (luExchangeDataTransferRateOutbound >= guI_BRaT) || (luPacketsReceived >= guI_PRaT) || (luPacketsSent >= guI_PRaT))
            {
                if (gbUsernameListResolved == false)
                {
                    WIPNEMRetrieveUsernameListUsingSIPA();
                }

                gauI_PacketMessageList[giIndexSIPA, 0]++;

                // As in the E report, the reason shows the first raw total, in the order BR, BS,
                // PR, PS, that has reached its guI_ total threshold, or an empty string if none
                // has.
                if (gauI_BytesReceivedList[giIndexSIPA, 0] >= guI_BReT)
                {
                    gsMessageEventInfo = "BR " + guI_BReT;
                }
                else if (gauI_BytesSentList[giIndexSIPA, 0] >= guI_BSeT)
                {
                    gsMessageEventInfo = "BS " + guI_BSeT;
                }
                else if (gauI_PacketsReceivedList[giIndexSIPA, 0] >= guI_PReT)
                {
                    gsMessageEventInfo = "PR " + guI_PReT;
                }
                else if (gauI_PacketsSentList[giIndexSIPA, 0] >= guI_PSeT)
                {
                    gsMessageEventInfo = "PS " + guI_PSeT;
                }
                else
                {
                    gsMessageEventInfo = "";
                }

                WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") exceeded a byte or packet threshold (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage("Recent user account list:");

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage("   " + gsUsernameList);

                WIPNEMDisplayStatusMessage(" ");

                WIPNEMDisplayStatusMessage("Recent conversation list follows:");

                WIPNEMDisplayStatusMessage(" ");

                // Conversations run from column 1 up to this source's count in
                // gaiI_ConversationListYCount, leaving out the aggregate in column 0.
                for (int i = 1; i < gaiI_ConversationListYCount[giIndexSIPA]; i++)
                {
                    if (gauI_PacketTypeList[giIndexSIPA, i] == gciICMP_PacketType)
                    {
                        lsIP_PacketType = "ICMP";
                    }
                    else if (gauI_PacketTypeList[giIndexSIPA, i] == gciTCP_PacketType)
                    {
                        lsIP_PacketType = "TCP";
                    }
                    else
                    {
                        lsIP_PacketType = "UDP";
                    }

                    luCurrentDestinationIPA = gauI_ConversationList[giIndexSIPA, i];

                    // The top octet of the stored address comes first; 0x0A000005 prints as
                    // 10.0.0.5.
                    lsDestinationIPA = string.Format("{0}.{1}.{2}.{3}", (luCurrentDestinationIPA >> 24), ((luCurrentDestinationIPA & 0x00FF0000) >> 16), ((luCurrentDestinationIPA & 0x0000FF00) >> 8), luCurrentDestinationIPA & 0x000000FF);

                    lsHostName = gasI_HostNameList[giIndexSIPA, i];

                    lbURLTI_List = false;

                    if (giURLTI_ListCount > 0)
                    {
                        for (int i1 = 0; i1 < giURLTI_ListCount; i1++)
                        {
                            // A match anywhere in the host name, the start included, excludes a
                            // conversation.
                            if (lsHostName.IndexOf(gasURLTI_List[i1]) >= 0)
                            {
                                lbURLTI_List = true;

                                break;
                            }
                        }
                    }

                    // A host name on the list hides the conversation before its rates are
                    // computed.
                    if (lbURLTI_List == false)
                    {
                        luServicePortsSummary = gauI_ServicePortsList[giIndexSIPA, i];
                        luBytesReceived = gauI_BytesReceivedList[giIndexSIPA, i];
                        luBytesSent = gauI_BytesSentList[giIndexSIPA, i];

                        luDataTransferRateInbound = Convert.ToUInt32((8L * gauI_BytesReceivedList[giIndexSIPA, i]) / (ltsDuration.TotalSeconds * 1000));

                        luDataTransferRateOutbound = Convert.ToUInt32((8L * gauI_BytesSentList[giIndexSIPA, i]) / (ltsDuration.TotalSeconds * 1000));

                        luPacketsReceived = Convert.ToUInt32(gauI_PacketsReceivedList[giIndexSIPA, i] / ltsDuration.TotalSeconds);

                        luPacketsSent = Convert.ToUInt32(gauI_PacketsSentList[giIndexSIPA, i] / ltsDuration.TotalSeconds);

                        if ((luDataTransferRateInbound >= guI_BRaT) || (luDataTransferRateOutbound >= guI_BRaT) || (luPacketsReceived >= guI_PRaT) || (luPacketsSent >= guI_PRaT))
                        {
                            WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + lsDestinationIPA + " (" + lsHostName + ") ");

                            WIPNEMDisplayStatusMessage("       " + lsIP_PacketType + " SP " + (luServicePortsSummary >> 16) + " DP " + (luServicePortsSummary & 0x0000FFFF) + " PR " + gauI_PacketsReceivedList[giIndexSIPA, i] + " PS " + gauI_PacketsSentList[giIndexSIPA, i] + " BR " + luBytesReceived + " BS " + luBytesSent + " ERDTR " + luDataTransferRateInbound + "kb/s  ESDTR " + luDataTransferRateOutbound + "kb/s ");

                            WIPNEMDisplayStatusMessage(" ");
                        }
                    }
                }

                // These two summary lines are printed whether or not any conversation was listed.
                WIPNEMDisplayStatusMessage("Estimated aggregate receive data transfer rate is " + luExchangeDataTransferRateInbound + "kb/s");

                WIPNEMDisplayStatusMessage("Estimated aggregate send data transfer rate is " + luExchangeDataTransferRateOutbound + "kb/s");

                WIPNEMDisplayStatusMessage(" ");
            }
        }

        /// <summary>
        /// Reports one conversation of interest, using the current packet fields (destination
        /// address and host name, packet type, ports, length and trailer) that the caller must set
        /// before calling; it applies no threshold or host-name filter and prints every time it is
        /// called.
        /// </summary>
        public void WIPNEMDisplayStatusMessageCOI()
        {
            if (gbUsernameListResolved == false)
            {
                WIPNEMRetrieveUsernameListUsingSIPA();
            }

            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

            WIPNEMDisplayStatusMessage(" ");

            // gsMessageEventInfo is printed inside the brackets as the reason, so the caller is
            // expected to fill it in before this call.
            WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered a conversation of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("Recent user account list:");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("   " + gsUsernameList);

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("Recent conversation list follows:");

            WIPNEMDisplayStatusMessage(" ");

            // Unlike the multi-conversation reports, the destination here comes from
            // gsDestinationIPA as a ready-made string, so no octet formatting is done.
            WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");

            // PL is the packet length, and gsMessageBodyTrailer is appended directly with no
            // separator, so any spacing it needs must be part of the trailer itself.
            WIPNEMDisplayStatusMessage("       " + gsIP_PacketType + " SP " + guSourcePort + " DP " + guDestinationPort + " PL " + giPacketLength + gsMessageBodyTrailer);

            WIPNEMDisplayStatusMessage(" ");
        }

        /// <summary>
        /// Has the same layout as WIPNEMDisplayStatusMessageCOI and differs only in the header
        /// wording for a foreign country root domain; it also depends on the caller having set the
        /// packet fields.
        /// </summary>
        public void WIPNEMDisplayStatusMessageFCRDOI()
        {
            if (gbUsernameListResolved == false)
            {
                WIPNEMRetrieveUsernameListUsingSIPA();
            }

            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

            WIPNEMDisplayStatusMessage(" ");

            // The reason in brackets comes from gsMessageEventInfo as the caller left it.
            WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered a foreign country root domain of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");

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
        /// Reports a single packet to an address of interest; unlike the other single-packet
        /// reports it neither resolves nor prints the user account list.
        /// </summary>
        public void WIPNEMDisplayStatusMessageIPAOI()
        {
            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

            WIPNEMDisplayStatusMessage(" ");

            // Only the header sentence differs from WIPNEMDisplayStatusMessageNOI; the
            // conversation lines are identical.
            WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered an IPA of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("Recent conversation list follows:");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");

            WIPNEMDisplayStatusMessage("       " + gsIP_PacketType + " SP " + guSourcePort + " DP " + guDestinationPort + " PL " + giPacketLength + gsMessageBodyTrailer);

            WIPNEMDisplayStatusMessage(" ");
        }

        /// <summary>
        /// Reports a single packet whose destination falls within a network of interest; like the
        /// IPA report it leaves out the user account section.
        /// </summary>
        public void WIPNEMDisplayStatusMessageNOI()
        {
            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

            WIPNEMDisplayStatusMessage(" ");

            // gsMessageEventInfo, gsMessageBodyNetwork and gsMessageBodyNetworkName are all read
            // from shared state at the time of the call.
            WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") encountered an IPA within a network of interest (" + gsMessageEventInfo + ") on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("Recent conversation list follows:");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + gsDestinationIPA + " (" + gsDestinationHostName + ") ");

            WIPNEMDisplayStatusMessage("       " + gsIP_PacketType + " SP " + guSourcePort + " DP " + guDestinationPort + " PL " + giPacketLength + gsMessageBodyTrailer);

            WIPNEMDisplayStatusMessage(" ");
        }

        /// <summary>
        /// Reports a keyword match on a single packet; it resolves and prints the user account list
        /// like the conversation report.
        /// </summary>
        public void WIPNEMDisplayStatusMessageSKOI()
        {
            if (gbUsernameListResolved == false)
            {
                WIPNEMRetrieveUsernameListUsingSIPA();
            }

            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

            WIPNEMDisplayStatusMessage(" ");

            // This header names gsMessageBodyNetworkName but not gsMessageBodyNetwork, and puts
            // the matched keyword from gsMessageEventInfo at the end of the sentence.
            WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") external network (" + gsMessageBodyNetworkName + ") keyword search match for " + gsMessageEventInfo + ".");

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
        /// Labels the source at giIndexSIPA as scanning or as making excessive use of the network,
        /// then lists its E conversations with their totals and rates. It prints on every call and
        /// applies no rate threshold.
        /// </summary>
        public void WIPNEMDisplayStatusMessageSOU_E()
        {
            bool lbScanning = false;
            bool lbURLTI_List = false;
            UInt32 luCurrentDestinationIPA = 0;
            UInt32 luClassB_IPA;
            TimeSpan ltsDuration;
            string lsHostName = "";
            string lsDestinationIPA = "";
            string lsIP_PacketType = "";

            // As in the rate reports, all rates printed here are averaged from the source's start
            // time stored in column 0.
            ltsDuration = DateTime.Now - gadtE_ConversationList[giIndexSIPA, 0];

            if (gbUsernameListResolved == false)
            {
                WIPNEMRetrieveUsernameListUsingSIPA();
            }

            // The class B tally array is shared state, so it is cleared in full before each use;
            // otherwise counts from an earlier report would carry over.
            for (int i = 0; i < 65536; i++)
            {
                gauIP_ClassBCountList[i] = 0;
            }

            lbScanning = false;

            // This test walks the first guE_CT entries of the source's row, from column 0, and
            // stops as soon as one class B prefix has been seen often enough.
            for (int i = 0; i < guE_CT; i++)
            {
                luCurrentDestinationIPA = gauE_ConversationList[giIndexSIPA, i];

                // The top two octets are combined into an index from 0 to 65535, which matches the
                // array size; for example 10.20.x.x maps to 10 * 256 + 20 = 2580.
                luClassB_IPA = (luCurrentDestinationIPA >> 24) * 256 + ((luCurrentDestinationIPA & 0x00FF0000) >> 16);

                gauIP_ClassBCountList[luClassB_IPA]++;

                // The source is called scanning once a single /16 prefix reaches a third of
                // guE_CT, using integer division; with guE_CT of 30, the tenth destination in the
                // same prefix sets the flag.
                if (gauIP_ClassBCountList[luClassB_IPA] >= (guE_CT / 3))
                {
                    lbScanning = true;

                    break;
                }
            }

            WIPNEMDisplayStatusMessage(DateTime.Now.ToString());

            WIPNEMDisplayStatusMessage(" ");

            // Only the headline changes with the scanning flag; the account list and the
            // conversation listing below are printed the same way in both cases.
            if (lbScanning == true)
            {
                WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") appears to be scanning " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
            }
            else
            {
                WIPNEMDisplayStatusMessage(gsSourceIPA + " (" + gsSourceHostName + ") appears to be engaging in excessive usage on " + gsMessageBodyNetwork + " network (" + gsMessageBodyNetworkName + ").");
            }

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("Recent user account list:");

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("   " + gsUsernameList);

            WIPNEMDisplayStatusMessage(" ");

            WIPNEMDisplayStatusMessage("Recent conversation list follows:");

            WIPNEMDisplayStatusMessage(" ");

            // The listing uses guE_CT as its bound rather than the per-source count used by the
            // rate reports, and starts at 1 to skip the aggregate.
            for (int i = 1; i < guE_CT; i++)
            {
                luCurrentDestinationIPA = gauE_ConversationList[giIndexSIPA, i];

                lsDestinationIPA = string.Format("{0}.{1}.{2}.{3}", (luCurrentDestinationIPA >> 24), ((luCurrentDestinationIPA & 0x00FF0000) >> 16), ((luCurrentDestinationIPA & 0x0000FF00) >> 8), luCurrentDestinationIPA & 0x000000FF);

                lsHostName = gasE_HostNameList[giIndexSIPA, i];

                if (gauE_PacketTypeList[giIndexSIPA, i] == gciICMP_PacketType)
                {
                    lsIP_PacketType = "ICMP";
                }
                else if (gauE_PacketTypeList[giIndexSIPA, i] == gciTCP_PacketType)
                {
                    lsIP_PacketType = "TCP";
                }
                else
                {
                    lsIP_PacketType = "UDP";
                }

                // The flag is cleared for each conversation before the host name is checked
                // against the list.
                lbURLTI_List = false;

                if (giURLTI_ListCount > 0)
                {
                    for (int i1 = 0; i1 < giURLTI_ListCount; i1++)
                    {
                        if (lsHostName.IndexOf(gasURLTI_List[i1]) >= 0)
                        {
                            lbURLTI_List = true;

                            break;
                        }
                    }
                }

                // Here every conversation that is not on the list is printed, with no
                // per-conversation rate test.
                if (lbURLTI_List == false)
                {
                    WIPNEMDisplayStatusMessage("   SIPA " + gsSourceIPA + " (" + gsSourceHostName + ") DIPA " + lsDestinationIPA + " (" + lsHostName + ") ");

                    // Rates are computed inline with Convert.ToInt32 using the same kb/s formula;
                    // for example 2,500,000 bytes over 20 seconds gives 20,000,000 / 20,000 =
                    // 1000.
                    WIPNEMDisplayStatusMessage("       " + lsIP_PacketType + " SP " + (gauE_ServicePortsList[giIndexSIPA, i] >> 16) + " DP " + (gauE_ServicePortsList[giIndexSIPA, i] & 0x0000FFFF) + " PR " + gauE_PacketsReceivedList[giIndexSIPA, i] + " PS " + gauE_PacketsSentList[giIndexSIPA, i] + " BR " + gauE_BytesReceivedList[giIndexSIPA, i] + " BS " + gauE_BytesSentList[giIndexSIPA, i] + " ERDTR " + Convert.ToInt32((8L * gauE_BytesReceivedList[giIndexSIPA, i]) / (ltsDuration.TotalSeconds * 1000)) + " kb/s  ESDTR " + Convert.ToInt32((8L * gauE_BytesSentList[giIndexSIPA, i]) / (ltsDuration.TotalSeconds * 1000)) + "kb/s ");

                    WIPNEMDisplayStatusMessage(" ");
                }
            }

            WIPNEMDisplayStatusMessage(" ");

            // The aggregate rates come from column 0 of the byte arrays, divided by the same
            // window as the per-conversation lines.
            WIPNEMDisplayStatusMessage("Estimated aggregate receive data transfer rate is " + Convert.ToInt32((8L * gauE_BytesReceivedList[giIndexSIPA, 0]) / (ltsDuration.TotalSeconds * 1000)) + "kb/s");

            WIPNEMDisplayStatusMessage("Estimated aggregate send data transfer rate is " + Convert.ToInt32((8L * gauE_BytesSentList[giIndexSIPA, 0]) / (ltsDuration.TotalSeconds * 1000)) + "kb/s");

            WIPNEMDisplayStatusMessage(" ");
        }
    }
}
