using System.IO;
using System.Net;
using System.Windows.Forms;

namespace WIPNEM
{
    public partial class WIPNEMForm : Form
    {
        /// <summary>
        /// Appends one destination column to the existing E row named by giIndexSIPA and records
        /// the current packet in it. The column count for that row is both the next free index and
        /// the number of used columns.
        /// </summary>
        public void WIPNEMAddDIPA_E() 
        {
            // Returns without writing when the row index is outside the table or the row already
            // has as many columns as the table is wide; giIndexDIPA then keeps whatever value it
            // had before.
            if ((giIndexSIPA < 0) || (giIndexSIPA >= gauE_ConversationList.GetLength(0)) ||
                (gaiE_ConversationListYCount[giIndexSIPA] >= gauE_ConversationList.GetLength(1)))
            {
                return;
            }
            // The new column takes the row's current count, and the count then grows by one. A row
            // holding columns 0 to 3 has count 4, so the new destination goes into column 4 and
            // the count becomes 5.
            giIndexDIPA = gaiE_ConversationListYCount[giIndexSIPA];
            gaiE_ConversationListYCount[giIndexSIPA]++;
            gadtE_ConversationList[giIndexSIPA, giIndexDIPA] = System.DateTime.Now;
            gauE_ConversationList[giIndexSIPA, giIndexDIPA] = guDestinationIPA;
            gasE_HostNameList[giIndexSIPA, giIndexDIPA] = gsDestinationHostName;
            // After the packet type, the ports are packed with the source in the high 16 bits and
            // the destination in the low 16: source 49152 and destination 80 give 49152 × 65536 +
            // 80 = 3221225552.
            gauE_PacketTypeList[giIndexSIPA, giIndexDIPA] = guIP_PacketType;
            // TCP and UDP packets may have a source and destination port number
            gauE_ServicePortsList[giIndexSIPA, giIndexDIPA] = (guSourcePort << 16) + guDestinationPort;
            // Column 0 accumulates the row total, while the new column starts with just this
            // packet and zero in the other direction. With 1500 bytes already received on the row,
            // an inbound 60-byte packet makes column 0 read 1560 and the new column 60, with
            // packets received 1.
            if (gbInboundPacket)
            {
                // The int length is cast to uint, and the running total in column 0 wraps silently
                // past uint.MaxValue in the default unchecked context.
                gauE_BytesReceivedList[giIndexSIPA, 0] += (uint)giPacketLength;
                gauE_BytesReceivedList[giIndexSIPA, giIndexDIPA] = (uint)giPacketLength;
                gauE_BytesSentList[giIndexSIPA, giIndexDIPA] = 0;

                gauE_PacketsReceivedList[giIndexSIPA, 0]++;
                gauE_PacketsReceivedList[giIndexSIPA, giIndexDIPA] = 1;
                gauE_PacketsSentList[giIndexSIPA, giIndexDIPA] = 0;
            }
            else
            {
                // Outbound case: the same bookkeeping as the inbound branch, applied to the sent
                // totals and counts instead.
                gauE_BytesReceivedList[giIndexSIPA, giIndexDIPA] = 0;
                gauE_BytesSentList[giIndexSIPA, 0] += (uint)giPacketLength;
                gauE_BytesSentList[giIndexSIPA, giIndexDIPA] = (uint)giPacketLength;

                gauE_PacketsReceivedList[giIndexSIPA, giIndexDIPA] = 0;
                gauE_PacketsSentList[giIndexSIPA, 0]++;
                gauE_PacketsSentList[giIndexSIPA, giIndexDIPA] = 1;
            }
        }

        public void WIPNEMAddDIPA_I() 
        {
            if ((giIndexSIPA < 0) || (giIndexSIPA >= gauI_ConversationList.GetLength(0)) ||
                (gaiI_ConversationListYCount[giIndexSIPA] >= gauI_ConversationList.GetLength(1)))
            {
                return;
            }
            giIndexDIPA = gaiI_ConversationListYCount[giIndexSIPA];
            gaiI_ConversationListYCount[giIndexSIPA]++;
            gadtI_ConversationList[giIndexSIPA, giIndexDIPA] = System.DateTime.Now;
            gauI_ConversationList[giIndexSIPA, giIndexDIPA] = guDestinationIPA;
            gasI_HostNameList[giIndexSIPA, giIndexDIPA] = gsDestinationHostName;
            gauI_PacketTypeList[giIndexSIPA, giIndexDIPA] = guIP_PacketType;
            // TCP and UDP packets may have a source and destination port number
            gauI_ServicePortsList[giIndexSIPA, giIndexDIPA] = (guSourcePort << 16) + guDestinationPort;
            // Column 0 totals grow by this packet, and the new column holds only this packet in
            // the direction it travelled.
            if (gbInboundPacket)
            {
                gauI_BytesReceivedList[giIndexSIPA, 0] += (uint)giPacketLength;
                gauI_BytesReceivedList[giIndexSIPA, giIndexDIPA] = (uint)giPacketLength;
                gauI_BytesSentList[giIndexSIPA, giIndexDIPA] = 0;

                gauI_PacketsReceivedList[giIndexSIPA, 0]++;
                gauI_PacketsReceivedList[giIndexSIPA, giIndexDIPA] = 1;
                gauI_PacketsSentList[giIndexSIPA, giIndexDIPA] = 0;
            }
            else
            {
                gauI_BytesReceivedList[giIndexSIPA, giIndexDIPA] = 0;
                gauI_BytesSentList[giIndexSIPA, 0] += (uint)giPacketLength;
                gauI_BytesSentList[giIndexSIPA, giIndexDIPA] = (uint)giPacketLength;

                gauI_PacketsReceivedList[giIndexSIPA, giIndexDIPA] = 0;
                gauI_PacketsSentList[giIndexSIPA, 0]++;
                gauI_PacketsSentList[giIndexSIPA, giIndexDIPA] = 1;
            }
        }
        /// <summary>
        /// Opens a new E row at the next free row index, with the source in column 0 and the first
        /// destination in column 1, and points giIndexSIPA and giIndexDIPA at them.
        /// </summary>
        public void WIPNEMAddSIPA_E()
        {
            // Returns without change when every row is in use, or when the table is narrower than
            // two columns and so cannot hold both the source and a destination.
            if ((giE_ConversationListXCount >= gauE_ConversationList.GetLength(0)) ||
                (gauE_ConversationList.GetLength(1) < 2))
            {
                return;
            }
            // Rows are handed out in order: the row count is the new row's index and then grows by
            // one, so the third row opened gets index 2.
            giIndexDIPA = 1;
            giIndexSIPA = giE_ConversationListXCount;
            giE_ConversationListXCount++;
            // The row starts with two used columns: the source in column 0 and its first
            // destination in column 1.
            gaiE_ConversationListYCount[giIndexSIPA] = 2;
            gadtE_ConversationList[giIndexSIPA, 0] = System.DateTime.Now;
            gadtE_ConversationList[giIndexSIPA, giIndexDIPA] = System.DateTime.Now;
            gauE_ConversationList[giIndexSIPA, 0] = guSourceIPA;
            gauE_ConversationList[giIndexSIPA, giIndexDIPA] = guDestinationIPA;
            gasE_HostNameList[giIndexSIPA, 0] = gsSourceHostName;
            gasE_HostNameList[giIndexSIPA, giIndexDIPA] = gsDestinationHostName;
            // Packet type and packed ports are stored only in column 0 here, and the destination
            // column gets neither.
            gauE_PacketTypeList[giIndexSIPA, 0] = guIP_PacketType;
            // TCP and UDP packets may have a source and destination port number
            gauE_ServicePortsList[giIndexSIPA, 0] = (guSourcePort << 16) + guDestinationPort;
            // All byte and packet counters of both columns start at zero, and this method does not
            // add the current packet's length or count to them.
            gauE_BytesReceivedList[giIndexSIPA, 0] = 0;
            gauE_BytesReceivedList[giIndexSIPA, giIndexDIPA] = 0;
            gauE_BytesSentList[giIndexSIPA, 0] = 0;
            gauE_BytesSentList[giIndexSIPA, giIndexDIPA] = 0;

            gauE_PacketsReceivedList[giIndexSIPA, 0] = 0;
            gauE_PacketsReceivedList[giIndexSIPA, giIndexDIPA] = 0;
            gauE_PacketsSentList[giIndexSIPA, 0] = 0;
            gauE_PacketsSentList[giIndexSIPA, giIndexDIPA] = 0;
            gauE_PacketMessageList[giIndexSIPA, 0] = 0;
        }
        public void WIPNEMAddSIPA_I()
        {
            if ((giI_ConversationListXCount >= gauI_ConversationList.GetLength(0)) ||
                (gauI_ConversationList.GetLength(1) < 2))
            {
                return;
            }
            giIndexDIPA = 1;
            giIndexSIPA = giI_ConversationListXCount;
            giI_ConversationListXCount++;
            // Count 2 marks column 0 for the source and column 1 for the first destination as
            // used.
            gaiI_ConversationListYCount[giIndexSIPA] = 2;
            gadtI_ConversationList[giIndexSIPA, 0] = System.DateTime.Now;
            gadtI_ConversationList[giIndexSIPA, giIndexDIPA] = System.DateTime.Now;
            gauI_ConversationList[giIndexSIPA, 0] = guSourceIPA;
            gauI_ConversationList[giIndexSIPA, giIndexDIPA] = guDestinationIPA;
            gasI_HostNameList[giIndexSIPA, 0] = gsSourceHostName;
            gasI_HostNameList[giIndexSIPA, giIndexDIPA] = gsDestinationHostName;
            gauI_PacketTypeList[giIndexSIPA, 0] = guIP_PacketType;
            // TCP and UDP packets may have a source and destination port number
            gauI_ServicePortsList[giIndexSIPA, 0] = (guSourcePort << 16) + guDestinationPort;
            // Counters start at zero, and the current packet is not counted here.
            gauI_BytesReceivedList[giIndexSIPA, 0] = 0;
            gauI_BytesReceivedList[giIndexSIPA, giIndexDIPA] = 0;
            gauI_BytesSentList[giIndexSIPA, 0] = 0;
            gauI_BytesSentList[giIndexSIPA, giIndexDIPA] = 0;

            gauI_PacketsReceivedList[giIndexSIPA, 0] = 0;
            gauI_PacketsReceivedList[giIndexSIPA, giIndexDIPA] = 0;
            gauI_PacketsSentList[giIndexSIPA, 0] = 0;
            gauI_PacketsSentList[giIndexSIPA, giIndexDIPA] = 0;
            gauI_PacketMessageList[giIndexSIPA, 0] = 0;
        }


        /// <summary>
        /// Creates every table that the Add and reporting code indexes, sized from guE_NOIPA/guE_CT
        /// and guI_NOIPA/guI_CT, so it must run before any of those methods. Each call replaces the
        /// arrays, which discards all recorded data.
        /// </summary>
        public void WIPNEMAllocateRuntimeArrays()
        {
            // size the IP Class B count array and the packet buffer array
            gauIP_ClassBCountList = new uint[65536];
            // The Class B count list above has 65536 entries, one for each possible 16-bit value,
            // and the packet buffer holds 2048 bytes.
            gabPacketBuffer = new byte[2048];

            // size the OIPA list based on the NOIPA defined
            gadtE_ConversationList = new System.DateTime[guE_NOIPA, guE_CT];
            // One column count per row; new arrays start at zero, so every row begins empty until
            // WIPNEMAddSIPA_E sets it.
            gaiE_ConversationListYCount = new int[guE_NOIPA];
            gasE_HostNameList = new string[guE_NOIPA, guE_CT];
            gauE_BytesReceivedList = new uint[guE_NOIPA, guE_CT];
            gauE_BytesSentList = new uint[guE_NOIPA, guE_CT];
            gauE_ConversationList = new uint[guE_NOIPA, guE_CT];
            gauE_PacketMessageList = new uint[guE_NOIPA, guE_CT];
            gauE_PacketTypeList = new uint[guE_NOIPA, guE_CT];
            gauE_PacketsReceivedList = new uint[guE_NOIPA, guE_CT];
            gauE_PacketsSentList = new uint[guE_NOIPA, guE_CT];
            gauE_ServicePortsList = new uint[guE_NOIPA, guE_CT];

            // size the SPUs based on whether SPU reporting is on or off
            if (gsReportSPU == "Y")
            {
                // Only the exact string "Y" switches to full-size lists; "y" or any other value
                // gives one-element lists.
                gauE_TCPSPU_List = new uint[gciTCP_SP_ListMaximum];
                gauE_UDPSPU_List = new uint[gciUDP_SP_ListMaximum];
            }
            else
            {
                gauE_TCPSPU_List = new uint[1];
                gauE_UDPSPU_List = new uint[1];
            }
            if (giI_NetworkListCount > 0)
            {
                // size the IIPA list based on the NOIPA defined
                gadtI_ConversationList = new System.DateTime[guI_NOIPA, guI_CT];
                gaiI_ConversationListYCount = new int[guI_NOIPA];
                gasI_HostNameList = new string[guI_NOIPA, guI_CT];
                gauI_BytesReceivedList = new uint[guI_NOIPA, guI_CT];
                gauI_BytesSentList = new uint[guI_NOIPA, guI_CT];
                gauI_ConversationList = new uint[guI_NOIPA, guI_CT];
                gauI_PacketMessageList = new uint[guI_NOIPA, guI_CT];
                gauI_PacketTypeList = new uint[guI_NOIPA, guI_CT];
                gauI_PacketsReceivedList = new uint[guI_NOIPA, guI_CT];
                gauI_PacketsSentList = new uint[guI_NOIPA, guI_CT];
                gauI_ServicePortsList = new uint[guI_NOIPA, guI_CT];

                // size the SPUs based on whether SPU reporting is on or off
                if (gsReportSPU == "Y")
                {
                    // In this branch the I SPU lists are assigned only when reporting is on; when
                    // it is off, this branch leaves them as they were.
                    gauI_TCPSPU_List = new uint[gciTCP_SP_ListMaximum];
                    gauI_UDPSPU_List = new uint[gciUDP_SP_ListMaximum];
                }
            }
            else
            {
                // size the IIPA list based on the NOIPA defined, 0 ends up as 1
                gadtI_ConversationList = new System.DateTime[1, 1];
                // The single column-count entry starts at zero.
                gaiI_ConversationListYCount = new int[1];
                gasI_HostNameList = new string[1, 1];
                gauI_BytesReceivedList = new uint[1, 1];
                gauI_BytesSentList = new uint[1, 1];
                gauI_ConversationList = new uint[1, 1];
                gauI_PacketMessageList = new uint[1, 1];
                gauI_PacketTypeList = new uint[1, 1];
                gauI_PacketsReceivedList = new uint[1, 1];
                gauI_PacketsSentList = new uint[1, 1];
                gauI_ServicePortsList = new uint[1, 1];
                // size the SPUs based on whether SPU reporting is on or off
                gauI_TCPSPU_List = new uint[1];
                gauI_UDPSPU_List = new uint[1];
            }
        }

        /// <summary>
        /// Resolves the configured local host name and lists its addresses in the cb_LocalIPAs
        /// combo box, up to gciLIPATU_ListMaximum of them, then selects one and makes sure gsLIPATU
        /// holds a value.
        /// </summary>
        public void WIPNEMBuildLIPATUList()
        {
            int iIndex;

            gasLIPATU_List = new string[gciLIPATU_ListMaximum];

            // Get the IP address entry for the local IP address to use
            IPHostEntry ipHostEntry = Dns.GetHostByName(gsLocalHostName);
            // The count restarts at zero on each call, but the items below are appended to
            // whatever the combo box already holds.
            giLIPATU_ListCount = 0;
            foreach (IPAddress ipAddress in ipHostEntry.AddressList)
            {
                // The count stops at 9, and later addresses are left out.
                if (giLIPATU_ListCount < gciLIPATU_ListMaximum)
                {
                    gasLIPATU_List[giLIPATU_ListCount] = ipAddress.ToString();
                    giLIPATU_ListCount++;
                }
            }
            // If the host resolves to no addresses, the combo box gets nothing new and gsLIPATU
            // keeps its old value.
            if (giLIPATU_ListCount > 0)
            {
                for (iIndex = 0; iIndex < giLIPATU_ListCount; iIndex++)
                {
                    cb_LocalIPAs.Items.Add(gasLIPATU_List[iIndex]);
                }
                if (gsLIPATU.Length > 0)
                {
                    cb_LocalIPAs.SelectedIndex = cb_LocalIPAs.FindString(gsLIPATU);
                }
                else
                {
                    // With no saved choice, the first resolved address is selected and also
                    // becomes the saved choice.
                    cb_LocalIPAs.SelectedIndex = cb_LocalIPAs.FindString(gasLIPATU_List[0]);
                    gsLIPATU = gasLIPATU_List[0];
                }
            }

        }


        /// <summary>
        /// Clicks b_Stop from any thread: a call from another thread re-enters this method on the
        /// form's thread, and only that thread performs the click.
        /// </summary>
        private void WIPNEMClickStopButton()
        {
            if (b_Stop.InvokeRequired)
            {
                ClickStopButton d = new ClickStopButton(WIPNEMClickStopButton);
                try
                {
                    // Any exception from Invoke, for example after the form's window is gone, is
                    // discarded, and the click then does not happen.
                    this.Invoke(d, new object[] { });
                }
                catch { }
            }
            else
            {
                // PerformClick raises the button's Click event, so the Stop handler runs just as
                // it would for a user click.
                b_Stop.PerformClick();
            }
        }

        /// <summary>
        /// Closes the open log writers and then removes every empty file from the log directory.
        /// Closing comes first so that text still buffered in a writer reaches its file before the
        /// lengths are checked.
        /// </summary>
        public void WIPNEMCloseLogFiles()
        {
            if (gbLogUsingFile)
            {
                // The BoP and main logs are closed whenever they exist. Each of the other logs is
                // closed only when its matching list or count is positive and the writer exists.
                if (gswBoP_LogFile != null)
                {
                    gswBoP_LogFile.Close();
                }
                if (gswLogFile != null)
                {
                    gswLogFile.Close();
                }
                if (giCOI_ListCount > 0)
                {
                    if (gswCOI_LogFile != null)
                    {
                        gswCOI_LogFile.Close();
                    }
                }
                if (giFCRDOI_ListCount > 0)
                {
                    if (gswFCRDOI_LogFile != null)
                    {
                        gswFCRDOI_LogFile.Close();
                    }
                }
                if (giIPAOI_ListCount > 0)
                {
                    if (gswIPAOI_LogFile != null)
                    {
                        gswIPAOI_LogFile.Close();
                    }
                }
                if (giNOI_ListCount > 0)
                {
                    if (gswNOI_LogFile != null)
                    {
                        gswNOI_LogFile.Close();
                    }
                }
                if (giSKOI_ListCount > 0)
                {
                    if (gswSKOI_LogFile != null)
                    {
                        gswSKOI_LogFile.Close();
                    }
                }
                if (giTCPSPOI_Count > 0)
                {
                    if (gswTCPSPOI_LogFile != null)
                    {
                        gswTCPSPOI_LogFile.Close();
                    }
                }
                if (giUDPSPOI_Count > 0)
                {
                    if (gswUDPSPOI_LogFile != null)
                    {
                        gswUDPSPOI_LogFile.Close();
                    }
                }
                if (giURLOI_ListCount > 0)
                {
                    if (gswURLOI_LogFile != null)
                    {
                        gswURLOI_LogFile.Close();
                    }
                }
            }

            // This cleanup runs even when file logging is off. It looks at every top-level file in
            // the directory, not only the logs just closed, and any I/O exception from GetFiles or
            // Delete reaches the caller.
            if (gsLogFileDirectory.Length > 0)
            {
                DirectoryInfo dirLogsToDelete = new DirectoryInfo(gsLogFileDirectory);
                foreach (FileInfo fileInfo in dirLogsToDelete.GetFiles())
                {
                    if (fileInfo.Length == 0)
                    {
                        // The log file should be deleted if it has no data
                        fileInfo.Delete();
                    }
                }
            }
        }

        // convert dot notation IP address string to the corresponding unsigned integer
        public uint WIPNEMConvertIPAStringToUINT(string sIPA)
        {
            // Packs an IPv4 address into a uint, with the first octet in the most significant
            // byte.
            uint uIPA = 0;
            try
            {
                IPAddress address = IPAddress.Parse(sIPA);
                byte[] bIPA = address.GetAddressBytes();
                uIPA = ((uint)bIPA[0] << 24) + ((uint)bIPA[1] << 16) + ((uint)bIPA[2] << 8) + (uint)bIPA[3];
            }
            catch
            {
                uIPA = 0;
            }
            return uIPA;
        }
        // convert unsigned integer to the corresponding dot notation IP address string
        public string WIPNEMConvertIPAUINTToString(uint uIPA)
        {
            IPAddress address = new IPAddress(new byte[] { (byte)(uIPA >> 24), (byte)(uIPA >> 16), (byte)(uIPA >> 8), (byte)uIPA });
            return address.ToString();
        }


        /// <summary>
        /// Copies the stored settings strings into the form's controls. It replaces empty
        /// thresholds with defaults, normalizes each flag string to "Y" or "N" and sets the
        /// matching bool fields. Every gs string it reads must be non-null, since .Length is called
        /// or the value is compared directly.
        /// </summary>
        public void WIPNEMDisplayRegistryVariables()
        {
            // set the controls according to whether the license code is valid
            if (gbLicenseCodeValid)
            {
                tb_LC.Text = gsLicenseCode;
                tb_LFD.Text = gsLogFileDirectory;
                tb_MS.Text = gsMailServer;
                // File logging is on exactly when a log directory is set.
                if (gsLogFileDirectory.Length == 0)
                {
                    gbLogUsingFile = false;
                }
                else
                {
                    gbLogUsingFile = true;
                }
                // E-mail logging needs both a mail server and a recipient, and either one missing
                // turns it off.
                if ((gsMailServer.Length == 0) || (gsTo.Length == 0))
                {
                    gbLogUsingEMail = false;
                }
                else
                {
                    gbLogUsingEMail = true;
                }
                tb_REOI_1.Text = gsREOI_1;
                tb_REOI_2.Text = gsREOI_2;
                tb_REOI_3.Text = gsREOI_3;
                tb_SKOI.Text = gsSKOI;
                tb_SKTI.Text = gsSKTI;
                tb_T.Text = gsTo;
            }
            else
            {
                // An invalid license turns both logging modes off and blanks their text boxes,
                // while the stored strings keep their values.
                gbLogUsingEMail = false;
                gbLogUsingFile = false;
                tb_LC.Text = "";
                tb_LFD.Text = "";
                tb_MS.Text = "";
                tb_REOI_1.Text = "";
                tb_REOI_2.Text = "";
                tb_REOI_3.Text = "";
                tb_SKOI.Text = "";
                tb_SKTI.Text = "";
                tb_T.Text = "";
            }
            tb_COI.Text = gsCOI;
            // A flag counts as set for Y, y, T, t or 1. Anything else, including "" or "yes",
            // becomes "N" and false, and the normalized string is written back to the field.
            if ((gsCOI_IPIL == "Y") || (gsCOI_IPIL == "y") || (gsCOI_IPIL == "T") || (gsCOI_IPIL == "t") || (gsCOI_IPIL == "1"))
            {
                cb_COI.Checked = true;
                gsCOI_IPIL = "Y";
                gbCOI_IPIL = true;
            }
            else
            {
                cb_COI.Checked = false;
                gsCOI_IPIL = "N";
                gbCOI_IPIL = false;
            }
            if ((gsCOI_IPIM == "Y") || (gsCOI_IPIM == "y") || (gsCOI_IPIM == "T") || (gsCOI_IPIM == "t") || (gsCOI_IPIM == "1"))
            {
                cb_COI.Checked = true;
                gsCOI_IPIM = "Y";
                gbCOI_IPIM = true;
            }
            else
            {
                cb_COI.Checked = false;
                gsCOI_IPIM = "N";
                gbCOI_IPIM = false;
            }
            tb_CTI.Text = gsCTI;
            // Each empty threshold string is replaced by its default before it is shown, so the
            // field keeps the default afterwards.
            if (gsE_BRaT.Length == 0)
            {
                gsE_BRaT = "5";
            }
            mtb_EBRaT.Text = gsE_BRaT;
            if (gsE_BReT.Length == 0)
            {
                gsE_BReT = "10000000";
            }
            mtb_EBReT.Text = gsE_BReT;
            if (gsE_BSeT.Length == 0)
            {
                gsE_BSeT = "1000000";
            }
            mtb_EBSeT.Text = gsE_BSeT;
            if (gsE_CT.Length == 0)
            {
                gsE_CT = "128";
            }
            mtb_ECT.Text = gsE_CT;
            // gsE_NOIPA gets a default but is not shown in any control here; gsI_NOIPA is handled
            // the same way below.
            if (gsE_NOIPA.Length == 0)
            {
                gsE_NOIPA = "16384";
            }
            if (gsE_PRaT.Length == 0)
            {
                gsE_PRaT = "1";
            }
            mtb_EPRaT.Text = gsE_PRaT;
            if (gsE_PReT.Length == 0)
            {
                gsE_PReT = "25000";
            }
            mtb_EPReT.Text = gsE_PReT;
            if (gsE_PSeT.Length == 0)
            {
                gsE_PSeT = "25000";
            }
            mtb_EPSeT.Text = gsE_PSeT;
            tb_FCRDOI.Text = gsFCRDOI;
            if ((gsFCRDOI_IPIL == "Y") || (gsFCRDOI_IPIL == "y") || (gsFCRDOI_IPIL == "T") || (gsFCRDOI_IPIL == "t") || (gsFCRDOI_IPIL == "1"))
            {
                cb_FCRDOI.Checked = true;
                gsFCRDOI_IPIL = "Y";
                gbFCRDOI_IPIL = true;
            }
            else
            {
                cb_FCRDOI.Checked = false;
                gsFCRDOI_IPIL = "N";
                gbFCRDOI_IPIL = false;
            }
            if ((gsFCRDOI_IPIM == "Y") || (gsFCRDOI_IPIM == "y") || (gsFCRDOI_IPIM == "T") || (gsFCRDOI_IPIM == "t") || (gsFCRDOI_IPIM == "1"))
            {
                cb_FCRDOI.Checked = true;
                gsFCRDOI_IPIM = "Y";
                gbFCRDOI_IPIM = true;
            }
            else
            {
                cb_FCRDOI.Checked = false;
                gsFCRDOI_IPIM = "N";
                gbFCRDOI_IPIM = false;
            }
            tb_FCRDTI.Text = gsFCRDTI;
            // The three Ignore flags are normalized to "Y" or "N" and mirrored in their check
            // boxes, with no bool field set.
            if ((gsIgnoreICMP == "Y") || (gsIgnoreICMP == "y") || (gsIgnoreICMP == "T") || (gsIgnoreICMP == "t") || (gsIgnoreICMP == "1"))
            {
                cb_IgnoreICMP.Checked = true;
                gsIgnoreICMP = "Y";
            }
            else
            {
                cb_IgnoreICMP.Checked = false;
                gsIgnoreICMP = "N";
            }
            if ((gsIgnoreTCP == "Y") || (gsIgnoreTCP == "y") || (gsIgnoreTCP == "T") || (gsIgnoreTCP == "t") || (gsIgnoreTCP == "1"))
            {
                cb_IgnoreTCP.Checked = true;
                gsIgnoreTCP = "Y";
            }
            else
            {
                cb_IgnoreTCP.Checked = false;
                gsIgnoreTCP = "N";
            }
            if ((gsIgnoreUDP == "Y") || (gsIgnoreUDP == "y") || (gsIgnoreUDP == "T") || (gsIgnoreUDP == "t") || (gsIgnoreUDP == "1"))
            {
                cb_IgnoreUDP.Checked = true;
                gsIgnoreUDP = "Y";
            }
            else
            {
                cb_IgnoreUDP.Checked = false;
                gsIgnoreUDP = "N";
            }
            if (gsI_BRaT.Length == 0)
            {
                gsI_BRaT = "5";
            }
            mtb_IBRaT.Text = gsI_BRaT;
            if (gsI_BReT.Length == 0)
            {
                gsI_BReT = "10000000";
            }
            mtb_IBReT.Text = gsI_BReT;
            if (gsI_BSeT.Length == 0)
            {
                gsI_BSeT = "10000000";
            }
            mtb_IBSeT.Text = gsI_BSeT;
            if (gsI_CT.Length == 0)
            {
                gsI_CT = "128";
            }
            mtb_ICT.Text = gsI_CT;
            if (gsI_NOIPA.Length == 0)
            {
                gsI_NOIPA = "512";
            }
            if (gsI_PRaT.Length == 0)
            {
                gsI_PRaT = "1";
            }
            mtb_IPRaT.Text = gsI_PRaT;
            if (gsI_PReT.Length == 0)
            {
                gsI_PReT = "25000";
            }
            mtb_IPReT.Text = gsI_PReT;
            if (gsI_PSeT.Length == 0)
            {
                gsI_PSeT = "25000";
            }
            mtb_IPSeT.Text = gsI_PSeT;
            tb_IN.Text = gsI_Networks;
            tb_INN.Text = gsI_NetworkNames;
            if ((gsIPAOI_IPIL == "Y") || (gsIPAOI_IPIL == "y") || (gsIPAOI_IPIL == "T") || (gsIPAOI_IPIL == "t") || (gsIPAOI_IPIL == "1"))
            {
                cb_IPAOI.Checked = true;
                gsIPAOI_IPIL = "Y";
                gbIPAOI_IPIL = true;
            }
            else
            {
                cb_IPAOI.Checked = false;
                gsIPAOI_IPIL = "N";
                gbIPAOI_IPIL = false;
            }
            if ((gsIPAOI_IPIM == "Y") || (gsIPAOI_IPIM == "y") || (gsIPAOI_IPIM == "T") || (gsIPAOI_IPIM == "t") || (gsIPAOI_IPIM == "1"))
            {
                cb_IPAOI.Checked = true;
                gsIPAOI_IPIM = "Y";
                gbIPAOI_IPIM = true;
            }
            else
            {
                cb_IPAOI.Checked = false;
                gsIPAOI_IPIM = "N";
                gbIPAOI_IPIM = false;
            }
            tb_IPAOI.Text = gsIPAOI;
            tb_IPATI.Text = gsIPATI;
            if ((gsNOI_IPIL == "Y") || (gsNOI_IPIL == "y") || (gsNOI_IPIL == "T") || (gsNOI_IPIL == "t") || (gsNOI_IPIL == "1"))
            {
                cb_NOI.Checked = true;
                gsNOI_IPIL = "Y";
                gbNOI_IPIL = true;
            }
            else
            {
                cb_NOI.Checked = false;
                gsNOI_IPIL = "N";
                gbNOI_IPIL = false;
            }
            if ((gsNOI_IPIM == "Y") || (gsNOI_IPIM == "y") || (gsNOI_IPIM == "T") || (gsNOI_IPIM == "t") || (gsNOI_IPIM == "1"))
            {
                cb_NOI.Checked = true;
                gsNOI_IPIM = "Y";
                gbNOI_IPIM = true;
            }
            else
            {
                cb_NOI.Checked = false;
                gsNOI_IPIM = "N";
                gbNOI_IPIM = false;
            }
            tb_NOI.Text = gsNOI;
            tb_NTI.Text = gsNTI;
            if ((gsSKOI_IPIL == "Y") || (gsSKOI_IPIL == "y") || (gsSKOI_IPIL == "T") || (gsSKOI_IPIL == "t") || (gsSKOI_IPIL == "1"))
            {
                cb_SKOI.Checked = true;
                gsSKOI_IPIL = "Y";
                gbSKOI_IPIL = true;
            }
            else
            {
                cb_SKOI.Checked = false;
                gsSKOI_IPIL = "N";
                gbSKOI_IPIL = false;
            }
            if ((gsSKOI_IPIM == "Y") || (gsSKOI_IPIM == "y") || (gsSKOI_IPIM == "T") || (gsSKOI_IPIM == "t") || (gsSKOI_IPIM == "1"))
            {
                cb_SKOI.Checked = true;
                gsSKOI_IPIM = "Y";
                gbSKOI_IPIM = true;
            }
            else
            {
                cb_SKOI.Checked = false;
                gsSKOI_IPIM = "N";
                gbSKOI_IPIM = false;
            }
            tb_TCPSPOI.Text = gsTCPSPOI;
            if ((gsTCPSPOI_IPIL == "Y") || (gsTCPSPOI_IPIL == "y") || (gsTCPSPOI_IPIL == "T") || (gsTCPSPOI_IPIL == "t") || (gsTCPSPOI_IPIL == "1"))
            {
                cb_TCPSPOI.Checked = true;
                gsTCPSPOI_IPIL = "Y";
                gbTCPSPOI_IPIL = true;
            }
            else
            {
                cb_TCPSPOI.Checked = false;
                gsTCPSPOI_IPIL = "N";
                gbTCPSPOI_IPIL = false;
            }
            if ((gsTCPSPOI_IPIM == "Y") || (gsTCPSPOI_IPIM == "y") || (gsTCPSPOI_IPIM == "T") || (gsTCPSPOI_IPIM == "t") || (gsTCPSPOI_IPIM == "1"))
            {
                cb_TCPSPOI.Checked = true;
                gsTCPSPOI_IPIM = "Y";
                gbTCPSPOI_IPIM = true;
            }
            else
            {
                cb_TCPSPOI.Checked = false;
                gsTCPSPOI_IPIM = "N";
                gbTCPSPOI_IPIM = false;
            }
            tb_TCPSPTI.Text = gsTCPSPTI;
            tb_UDPSPOI.Text = gsUDPSPOI;
            if ((gsUDPSPOI_IPIL == "Y") || (gsUDPSPOI_IPIL == "y") || (gsUDPSPOI_IPIL == "T") || (gsUDPSPOI_IPIL == "t") || (gsUDPSPOI_IPIL == "1"))
            {
                cb_UDPSPOI.Checked = true;
                gsUDPSPOI_IPIL = "Y";
                gbUDPSPOI_IPIL = true;
            }
            else
            {
                cb_UDPSPOI.Checked = false;
                gsUDPSPOI_IPIL = "N";
                gbUDPSPOI_IPIL = false;
            }
            if ((gsUDPSPOI_IPIM == "Y") || (gsUDPSPOI_IPIM == "y") || (gsUDPSPOI_IPIM == "T") || (gsUDPSPOI_IPIM == "t") || (gsUDPSPOI_IPIM == "1"))
            {
                cb_UDPSPOI.Checked = true;
                gsUDPSPOI_IPIM = "Y";
                gbUDPSPOI_IPIM = true;
            }
            else
            {
                cb_UDPSPOI.Checked = false;
                gsUDPSPOI_IPIM = "N";
                gbUDPSPOI_IPIM = false;
            }
            tb_UDPSPTI.Text = gsUDPSPTI;
            tb_URLOI.Text = gsURLOI;
            if ((gsURLOI_IPIL == "Y") || (gsURLOI_IPIL == "y") || (gsURLOI_IPIL == "T") || (gsURLOI_IPIL == "t") || (gsURLOI_IPIL == "1"))
            {
                cb_URLOI.Checked = true;
                gsURLOI_IPIL = "Y";
                gbURLOI_IPIL = true;
            }
            else
            {
                cb_URLOI.Checked = false;
                gsURLOI_IPIL = "N";
                gbURLOI_IPIL = false;
            }
            if ((gsURLOI_IPIM == "Y") || (gsURLOI_IPIM == "y") || (gsURLOI_IPIM == "T") || (gsURLOI_IPIM == "t") || (gsURLOI_IPIM == "1"))
            {
                cb_URLOI.Checked = true;
                gsURLOI_IPIM = "Y";
                gbURLOI_IPIM = true;
            }
            else
            {
                cb_URLOI.Checked = false;
                gsURLOI_IPIM = "N";
                gbURLOI_IPIM = false;
            }
            tb_URLTI.Text = gsURLTI;
        }

        /// <summary>
        /// Appends a line to the lb_Status list box from any thread and selects it so the list
        /// scrolls to the newest entry.
        /// </summary>
        public void WIPNEMDisplayStatusMessage(string sTextString)
        {
            if (this.lb_Status.InvokeRequired)
            {
                // if invoked from another thread then invoke a callback on the form's thread
                SetTextCallback d = new SetTextCallback(WIPNEMDisplayStatusMessage);
                try
                {
                    // Runs this method again on the form's thread. If Invoke fails, the message is
                    // dropped.
                    this.Invoke(d, new object[] { sTextString });
                }
                catch { }
            }
            else
            {
                // handle the proper interfacing of the calling thread with the form
                // scroll to the bottom
                this.lb_Status.Items.Add(sTextString);
                try
                {
                    // Selecting the last index scrolls it into view, and Refresh repaints right
                    // away. Exceptions from either call are discarded once the line has been
                    // added.
                    this.lb_Status.SelectedIndex = this.lb_Status.Items.Count - 1;
                    this.lb_Status.Refresh();
                }
                catch { }
            }
        }
    }
}
