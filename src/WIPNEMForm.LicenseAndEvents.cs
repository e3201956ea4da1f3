/*
 * Runs the monitor form's startup, its Start, Stop, Exit, Test, About and Status buttons, the
 * license check and a wait loop over the open sockets. On load the form checks the stored license
 * code against this machine's network adapter MAC addresses and enables controls to match. It then
 * reads the registry settings, shows them and builds the local address list. Start saves the
 * settings, validates again, reads them back and runs WIPNEMRun on a new thread, locking editing
 * and showing the status list. Stop and Exit clear gbWIPNEMContinue and interrupt that thread.
 * gbLicenseCodeValid decides which controls Load and Stop enable and which About box appears.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Net.Mail;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Management;
namespace WIPNEM
{
    public partial class WIPNEMForm : Form
    {
        /// <summary>
        /// Switches between the settings view and the status view by setting every settings
        /// control's Visible to the opposite of the status list. The button caption names the view
        /// a click will lead to: "Status" while settings show, "Control" while the status list
        /// shows. A control added to the settings area must be added to both branches, or it stays
        /// visible or hidden in the wrong view.
        /// </summary>
        public void WIPNEMToggleStatusListBox()
        {
            if (lb_Status.Visible)
            {
                // Going back to settings: the list is hidden first, then the button caption and
                // every settings control are restored.
                lb_Status.Visible = false;
                b_Status.Text = "Status";
                b_Test.Visible = true;
                cb_COI.Visible = true;
                cb_FCRDOI.Visible = true;
                cb_IgnoreICMP.Visible = true;
                cb_IgnoreTCP.Visible = true;
                cb_IgnoreUDP.Visible = true;
                cb_IPAOI.Visible = true;
                cb_NOI.Visible = true;
                cb_SKOI.Visible = true;
                cb_TCPSPOI.Visible = true;
                cb_UDPSPOI.Visible = true;
                cb_URLOI.Visible = true;
                l_COI.Visible = true;
                l_CTI.Visible = true;
                l_EBRaT.Visible = true;
                l_EBReT.Visible = true;
                l_EBSeT.Visible = true;
                l_ECT.Visible = true;
                l_EPRaT.Visible = true;
                l_EPReT.Visible = true;
                l_EPSeT.Visible = true;
                l_FCRDOI.Visible = true;
                l_FCRDTI.Visible = true;
                l_IBRaT.Visible = true;
                l_IBReT.Visible = true;
                l_IBSeT.Visible = true;
                l_ICT.Visible = true;
                l_IN.Visible = true;
                l_INN.Visible = true;
                l_IPAOI.Visible = true;
                l_IPATI.Visible = true;
                l_IPRaT.Visible = true;
                l_IPReT.Visible = true;
                l_IPSeT.Visible = true;
                l_LFD.Visible = true;
                l_MS.Visible = true;
                l_NOI.Visible = true;
                l_NTI.Visible = true;
                l_REOI.Visible = true;
                l_SKOI.Visible = true;
                l_SKTI.Visible = true;
                l_T.Visible = true;
                l_TCPSPOI.Visible = true;
                l_TCPSPTI.Visible = true;
                l_UDPSPOI.Visible = true;
                l_UDPSPTI.Visible = true;
                l_URLOI.Visible = true;
                l_URLTI.Visible = true;
                mtb_EBRaT.Visible = true;
                mtb_EBReT.Visible = true;
                mtb_EBSeT.Visible = true;
                mtb_ECT.Visible = true;
                mtb_EPRaT.Visible = true;
                mtb_EPReT.Visible = true;
                mtb_EPSeT.Visible = true;
                mtb_IBRaT.Visible = true;
                mtb_IBReT.Visible = true;
                mtb_IBSeT.Visible = true;
                mtb_ICT.Visible = true;
                mtb_IPRaT.Visible = true;
                mtb_IPReT.Visible = true;
                mtb_IPSeT.Visible = true;
                tb_COI.Visible = true;
                tb_CTI.Visible = true;
                tb_FCRDOI.Visible = true;
                tb_FCRDTI.Visible = true;
                tb_IN.Visible = true;
                tb_INN.Visible = true;
                tb_IPAOI.Visible = true;
                tb_IPATI.Visible = true;
                tb_LFD.Visible = true;
                tb_MS.Visible = true;
                tb_NOI.Visible = true;
                tb_NTI.Visible = true;
                tb_REOI_1.Visible = true;
                tb_REOI_2.Visible = true;
                tb_REOI_3.Visible = true;
                tb_SKOI.Visible = true;
                tb_SKTI.Visible = true;
                tb_T.Visible = true;
                tb_TCPSPOI.Visible = true;
                tb_TCPSPTI.Visible = true;
                tb_UDPSPOI.Visible = true;
                tb_UDPSPTI.Visible = true;
                tb_URLOI.Visible = true;
                tb_URLTI.Visible = true;
            }
            else
            {
                // Going to status: the settings controls are hidden before the list is shown at
                // the end, so the list does not share the area with them.
                b_Status.Text = "Control";
                b_Test.Visible = false;
                cb_COI.Visible = false;
                cb_FCRDOI.Visible = false;
                cb_IgnoreICMP.Visible = false;
                cb_IgnoreTCP.Visible = false;
                cb_IgnoreUDP.Visible = false;
                cb_IPAOI.Visible = false;
                cb_NOI.Visible = false;
                cb_SKOI.Visible = false;
                cb_TCPSPOI.Visible = false;
                cb_UDPSPOI.Visible = false;
                cb_URLOI.Visible = false;
                l_COI.Visible = false;
                l_CTI.Visible = false;
                l_EBRaT.Visible = false;
                l_EBReT.Visible = false;
                l_EBSeT.Visible = false;
                l_ECT.Visible = false;
                l_EPRaT.Visible = false;
                l_EPReT.Visible = false;
                l_EPSeT.Visible = false;
                l_FCRDOI.Visible = false;
                l_FCRDTI.Visible = false;
                l_IBRaT.Visible = false;
                l_IBReT.Visible = false;
                l_IBSeT.Visible = false;
                l_ICT.Visible = false;
                l_IN.Visible = false;
                l_INN.Visible = false;
                l_IPAOI.Visible = false;
                l_IPATI.Visible = false;
                l_IPRaT.Visible = false;
                l_IPReT.Visible = false;
                l_IPSeT.Visible = false;
                l_LFD.Visible = false;
                l_MS.Visible = false;
                l_NOI.Visible = false;
                l_NTI.Visible = false;
                l_REOI.Visible = false;
                l_SKOI.Visible = false;
                l_SKTI.Visible = false;
                l_T.Visible = false;
                l_TCPSPOI.Visible = false;
                l_TCPSPTI.Visible = false;
                l_UDPSPOI.Visible = false;
                l_UDPSPTI.Visible = false;
                l_URLOI.Visible = false;
                l_URLTI.Visible = false;
                mtb_EBRaT.Visible = false;
                mtb_EBReT.Visible = false;
                mtb_EBSeT.Visible = false;
                mtb_ECT.Visible = false;
                mtb_EPRaT.Visible = false;
                mtb_EPReT.Visible = false;
                mtb_EPSeT.Visible = false;
                mtb_IBRaT.Visible = false;
                mtb_IBReT.Visible = false;
                mtb_IBSeT.Visible = false;
                mtb_ICT.Visible = false;
                mtb_IPRaT.Visible = false;
                mtb_IPReT.Visible = false;
                mtb_IPSeT.Visible = false;
                tb_COI.Visible = false;
                tb_CTI.Visible = false;
                tb_FCRDOI.Visible = false;
                tb_FCRDTI.Visible = false;
                tb_IN.Visible = false;
                tb_INN.Visible = false;
                tb_IPAOI.Visible = false;
                tb_IPATI.Visible = false;
                tb_LFD.Visible = false;
                tb_MS.Visible = false;
                tb_NOI.Visible = false;
                tb_NTI.Visible = false;
                tb_REOI_1.Visible = false;
                tb_REOI_2.Visible = false;
                tb_REOI_3.Visible = false;
                tb_SKOI.Visible = false;
                tb_SKTI.Visible = false;
                tb_T.Visible = false;
                tb_TCPSPOI.Visible = false;
                tb_TCPSPTI.Visible = false;
                tb_UDPSPOI.Visible = false;
                tb_UDPSPTI.Visible = false;
                tb_URLOI.Visible = false;
                tb_URLTI.Visible = false;
                lb_Status.Visible = true;
            }
        }
        /// <summary>
        /// Sets gbLicenseCodeValid by checking whether the stored code contains a string derived
        /// from the MAC address of any qualifying network adapter. It writes the result to the
        /// status list. Load and Start both call it, and Start calls it after saving so that a
        /// newly typed code is the one checked.
        /// </summary>
        public void WIPNEMValidateLicenseCode()
        {
            int iI = 0;
            RegistryKey keyWIPNEM_Parm;
            string[] asMACA = new string[32];
            // OpenSubKey returns null when the key does not exist. In that case gsLicenseCode
            // keeps its previous value, which is empty on first load.
            keyWIPNEM_Parm = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WIPNEM\\Parameters\\", true);
            if (keyWIPNEM_Parm != null)
            {
                gsLicenseCode = (string)keyWIPNEM_Parm.GetValue("LC", "");
                keyWIPNEM_Parm.Close();
            }
            // WMI query over every Win32_NetworkAdapter instance. Adapters without an
            // AdapterTypeID are skipped.
            SelectQuery sq = new SelectQuery("Win32_NetworkAdapter");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(sq);
            iI = 0;
            foreach (ManagementBaseObject info in searcher.Get())
            {
                if (info["AdapterTypeID"] != null)
                {
                    // The WMI uint16 property arrives boxed as a ushort, so this cast is an
                    // unboxing and needs that exact type.
                    ushort AdapterTypeID = (ushort)info["AdapterTypeID"];
                    string sName = (string)info["Name"];
                    string sMACA = (string)info["MACAddress"];
                    // Only adapters with AdapterTypeID zero whose name does not contain "Packet
                    // Scheduler Miniport" take part. iI counts how many MAC strings were collected
                    // into asMACA.
                    if ((AdapterTypeID == 0) && (sName.IndexOf("Packet Scheduler Miniport") < 0))
                    {
                        asMACA[iI] = sMACA;
                        if (iI < 32)
                        {
                            iI++;
                        }
                    }
                }
            }
            // The flag starts false on every call and is only ever set true below. With no
            // qualifying adapter (iI is 0) the code is always reported invalid.
            gbLicenseCodeValid = false;
            if (iI > 0)
            {
                string MACAddressString = "";
                string sLCModified = "";
                // Dashes are removed so the code can be typed in groups. For example "AB-CD-EF"
                // becomes "ABCDEF", and an empty code becomes an empty string that no candidate
                // can match.
                string[] asLC = gsLicenseCode.Split('-');
                foreach (string sLC in asLC)
                {
                    sLCModified = sLCModified + sLC;
                } // foreach (string sLC in asLC)
                // One candidate is tried per collected adapter. One match anywhere inside the
                // joined code is enough, and later matches change nothing.
                for (int jI = 0; jI < iI; jI++)
                {
                    // The candidate starts as ASCII "36" + MAC + "9". For a 17-character MAC this
                    // gives 20 bytes, of which the loop below shifts the first 17 and leaves the
                    // last 3 as they are.
                    byte[] byteMACA = Encoding.ASCII.GetBytes("36" + asMACA[jI] + "9");
                    for (int kI = 0; kI < asMACA[jI].Length; kI++)
                    {
                        // Byte compound addition wraps past 255 in the default unchecked context,
                        // so the shifted bytes stay in the 0 to 255 range.
                        byteMACA[kI] += gciUDP_PacketType;
                    }
                    MACAddressString = System.Text.Encoding.ASCII.GetString(byteMACA);
                    // IndexOf is case-sensitive and ordinal here only as far as the strings' own
                    // characters go, so the code must contain the candidate exactly as built.
                    if (sLCModified.IndexOf(MACAddressString) >= 0)
                    {
                        gbLicenseCodeValid = true;
                    }
                }
            }
            if (!gbLicenseCodeValid)
            {
                WIPNEMDisplayStatusMessage("Invalid License Code: " + gsLicenseCode);
            }
            else
            {
                WIPNEMDisplayStatusMessage("License Code: " + gsLicenseCode);
            }
            // The blank entry separates the license line from later status messages.
            WIPNEMDisplayStatusMessage(" ");
        } // public void WIPNEMValidateLicenseCode()
        /// <summary>
        /// Blocks the calling thread until an active socket has bytes waiting, polling about once
        /// per millisecond. It leaves giSocketToRead on the socket that was found, and the caller
        /// uses that index. The round-robin index is shared state that persists between calls, so
        /// each wait resumes scanning after the socket found last time. With giLIPATU_ListCount of
        /// 1 or less it returns at once without touching the index.
        /// </summary>
        public void WIPNEMWaitOnSockets()
        {
            bool bFoundDatagramToProcess;
            // Pause about 1 millisecond if there are no
            // datagrams to process.
            if (giLIPATU_ListCount > 1)
            {
                bFoundDatagramToProcess = false;
                do
                {
                    for (int iI = 0; iI < giLIPATU_ListCount; iI++)
                    {
                        // Moves the shared index forward and wraps it to zero, so no socket is
                        // favoured when several have data.
                        if (giSocketToRead < giLIPATU_ListCount)
                        {
                            giSocketToRead++;
                        }
                        else
                        {
                            giSocketToRead = 0;
                        }
                        // The short-circuit test reads Available only for sockets marked active in
                        // gabSocketActive.
                        if (gabSocketActive[giSocketToRead] && gaoSocketList[giSocketToRead].Available > 0)
                        {
                            bFoundDatagramToProcess = true;
                            break;
                        }
                    }
                    if (!bFoundDatagramToProcess)
                    {
                        // Thread.Sleep lets Stop and Exit wake this thread early through
                        // Thread.Interrupt, which raises ThreadInterruptedException here.
                        Thread.Sleep(1);
                    }
                } while (!bFoundDatagramToProcess);
            }
        } // public void WIPNEMWaitOnSockets()
        /// <summary>
        /// Sequential Unicode layout that mirrors the Win32 WKSTA_USER_INFO_1 structure. The order
        /// and types of the four LPWStr fields must match the native structure, or the marshaled
        /// strings come from the wrong pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WKSTA_USER_INFO_1
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wkui1_username;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wkui1_logon_domain;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wkui1_oth_domains;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wkui1_logon_server;
        }

        /// <summary>
        /// Delegate shapes for a parameterless call and for a call taking one string.
        /// </summary>
        delegate void ClickStopButton();
        delegate void SetTextCallback(string sTextString);

        /// <summary>
        /// Form-wide string state. Each field starts empty rather than null, so concatenation,
        /// Split and IndexOf on it work before the registry or the user has supplied a value.
        /// </summary>
        string gsCOI = "";
        string gsCOI_IPIL = "";
        string gsCOI_IPIM = "";
        string gsCTI = "";
        string gsDestinationHostName = "";
        string gsDestinationIPA = "";
        string gsE_BRaT = "";
        string gsE_BReT = "";
        string gsE_BSeT = "";
        string gsE_CT = "";
        string gsE_NOIPA = "";
        string gsE_PRaT = "";
        string gsE_PReT = "";
        string gsE_PSeT = "";
        string gsFCRDOI = "";
        string gsFCRDOI_IPIL = "";
        string gsFCRDOI_IPIM = "";
        string gsFCRDTI = "";
        string gsFrom = "";
        string gsIgnoreICMP = "";
        string gsIgnoreTCP = "";
        string gsIgnoreUDP = "";
        string gsI_BRaT = "";
        string gsI_BReT = "";
        string gsI_BSeT = "";
        string gsI_CT = "";
        string gsI_NetworkNames = "";
        string gsI_Networks = "";
        string gsI_NOIPA = "";
        string gsI_PRaT = "";
        string gsI_PReT = "";
        string gsI_PSeT = "";
        string gsIPAOI = "";
        string gsIPAOI_IPIL = "";
        string gsIPAOI_IPIM = "";
        string gsIPATI = "";
        string gsIP_PacketType = "";
        /// <summary>
        /// Filled from the registry by the license check and from tb_LC by Start. Split and IndexOf
        /// in the license check rely on it never being null.
        /// </summary>
        string gsLicenseCode = "";
        /// <summary>
        /// Copied from the cb_LocalIPAs text when Start is clicked.
        /// </summary>
        string gsLIPATU = "";
        string gsLocalHostName = "";
        string gsLogFileDirectory = "";
        string gsMailServer = "";
        string gsMessageEventInfo = "";
        string gsMessageBodyHeader = "";
        string gsMessageBodyNetwork = "";
        string gsMessageBodyNetworkName = "";
        string gsMessageBodyTrailer = "";
        string gsMessageSubjectNetwork = "";
        string gsNOI = "";
        string gsNOI_IPIL = "";
        string gsNOI_IPIM = "";
        string gsNTI = "";
        string gsOperationalState = "";
        string gsPacketBuffer = "";
        /// <summary>
        /// The three REOI values are copied from their text boxes at Start, before the settings are
        /// saved.
        /// </summary>
        string gsREOI_1 = "";
        string gsREOI_2 = "";
        string gsREOI_3 = "";
        string gsReportSPU = "";
        string gsResolveIPAs = "";
        string gsResolveUsernames = "";
        string gsSourceHostName = "";
        string gsSourceIPA = "";
        string gsSKOI = "";
        string gsSKOI_ConvertCase = "";
        string gsSKOI_IPIL = "";
        string gsSKOI_IPIM = "";
        string gsSKTI = "";
        string gsTCPSPOI = "";
        string gsTCPSPOI_IPIL = "";
        string gsTCPSPOI_IPIM = "";
        string gsTCPSPTI = "";
        /// <summary>
        /// Set by the Test button, and completed with "@" and the local host name when no user part
        /// is present.
        /// </summary>
        string gsTo = "";
        string gsUDPSPOI = "";
        string gsUDPSPOI_IPIL = "";
        string gsUDPSPOI_IPIM = "";
        string gsUDPSPTI = "";
        string gsURLOI = "";
        string gsURLOI_IPIL = "";
        string gsURLOI_IPIM = "";
        string gsURLTI = "";
        string gsUsernameList = "";
        string gsVersion = "";

        /// <summary>
        /// InitializeComponent must run first because every handler below uses the controls it
        /// creates.
        /// </summary>
        public WIPNEMForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Startup order: the license is validated before controls are enabled, and registry
        /// settings are read and displayed only after that. The local address list is built last,
        /// just before Start is allowed.
        /// </summary>
        private void WIPNEMForm_Load(object sender, EventArgs e)
        {
            gdtPreviousTimeStamp = DateTime.Now;
            // The local host name is needed both for the test mail sender address and for
            // completing bare recipient names.
            gsLocalHostName = Dns.GetHostName();
            WIPNEMValidateLicenseCode();
            lb_Status.Visible = false;
            // Without a valid license only the license box stays editable, so a code can be
            // entered and then applied by Start. With a valid license the license box is locked
            // and the other settings open up.
            if (!gbLicenseCodeValid)
            {
                b_Test.Enabled = false;
                cb_COI.Enabled = false;
                cb_FCRDOI.Enabled = false;
                cb_IPAOI.Enabled = false;
                cb_NOI.Enabled = false;
                cb_SKOI.Enabled = false;
                cb_TCPSPOI.Enabled = false;
                cb_UDPSPOI.Enabled = false;
                cb_URLOI.Enabled = false;
                tb_LC.Enabled = true;
                tb_LFD.Enabled = false;
                tb_MS.Enabled = false;
                tb_REOI_1.Enabled = false;
                tb_REOI_2.Enabled = false;
                tb_REOI_3.Enabled = false;
                tb_SKOI.Enabled = false;
                tb_SKTI.Enabled = false;
                tb_T.Enabled = false;
            }
            else
            {
                b_Test.Enabled = true;
                cb_COI.Enabled = true;
                cb_FCRDOI.Enabled = true;
                cb_IPAOI.Enabled = true;
                cb_NOI.Enabled = true;
                cb_SKOI.Enabled = true;
                cb_TCPSPOI.Enabled = true;
                cb_UDPSPOI.Enabled = true;
                cb_URLOI.Enabled = true;
                tb_LC.Enabled = false;
                tb_LFD.Enabled = true;
                tb_MS.Enabled = true;
                tb_REOI_1.Enabled = true;
                tb_REOI_2.Enabled = true;
                tb_REOI_3.Enabled = true;
                tb_SKOI.Enabled = true;
                tb_SKTI.Enabled = true;
                tb_T.Enabled = true;
            }
            WIPNEMRetrieveRegistryVariables();
            WIPNEMDisplayRegistryVariables();
            WIPNEMBuildLIPATUList();
            b_Start.Enabled = true;
            b_Stop.Enabled = false;
            // The status list is hidden here as well, after the registry display, so the form
            // always opens on the settings view.
            lb_Status.Visible = false;
            if (!gbLicenseCodeValid)
            {
                WIPNEMShowMessageBoxAboutSE();
            }
            else
            {
                Text = "Windows IP Network Event Monitor (Licensed Edition)";
            }
        } // private void WIPNEMForm_Load(object sender, EventArgs e)
        private void b_Start_Click(object sender, EventArgs e)
        {
            // UI values are copied into fields before saving, because the save step writes from
            // those fields.
            gsLIPATU = cb_LocalIPAs.Text;
            gsLicenseCode = tb_LC.Text;
            lb_Status.Items.Clear();
            gsREOI_1 = tb_REOI_1.Text;
            gsREOI_2 = tb_REOI_2.Text;
            gsREOI_3 = tb_REOI_3.Text;
            // Saving has to come before validation and retrieval, since both read from the
            // registry. The values read back are then shown.
            WIPNEMSaveRegistryVariables();
            WIPNEMValidateLicenseCode();
            WIPNEMRetrieveRegistryVariables();
            WIPNEMDisplayRegistryVariables();
            // WIPNEMRun runs on its own thread so the UI thread stays responsive. goThread is kept
            // so Stop and Exit can interrupt it.
            goThread = new Thread(new ThreadStart(WIPNEMRun));
            goThread.Start();
            // While the worker runs, Start and all settings inputs are disabled and only Stop is
            // enabled, so settings cannot change under it.
            b_Start.Enabled = false;
            b_Stop.Enabled = true;
            b_Test.Enabled = false;
            cb_LocalIPAs.Enabled = false;
            cb_COI.Enabled = false;
            cb_FCRDOI.Enabled = false;
            cb_IgnoreICMP.Enabled = false;
            cb_IgnoreTCP.Enabled = false;
            cb_IgnoreUDP.Enabled = false;
            cb_IPAOI.Enabled = false;
            cb_NOI.Enabled = false;
            cb_SKOI.Enabled = false;
            cb_TCPSPOI.Enabled = false;
            cb_UDPSPOI.Enabled = false;
            cb_URLOI.Enabled = false;

            mtb_EBRaT.Enabled = false;
            mtb_EBReT.Enabled = false;
            mtb_EBSeT.Enabled = false;
            mtb_ECT.Enabled = false;
            mtb_EPRaT.Enabled = false;
            mtb_EPReT.Enabled = false;
            mtb_EPSeT.Enabled = false;
            mtb_IBRaT.Enabled = false;
            mtb_IBReT.Enabled = false;
            mtb_IBSeT.Enabled = false;
            mtb_ICT.Enabled = false;
            mtb_IPRaT.Enabled = false;
            mtb_IPReT.Enabled = false;
            mtb_IPSeT.Enabled = false;

            tb_COI.Enabled = false;
            tb_CTI.Enabled = false;
            tb_FCRDOI.Enabled = false;
            tb_FCRDTI.Enabled = false;
            tb_INN.Enabled = false;
            tb_IN.Enabled = false;
            tb_IPAOI.Enabled = false;
            tb_IPATI.Enabled = false;
            tb_LC.Enabled = false;
            tb_LFD.Enabled = false;
            tb_MS.Enabled = false;
            tb_NOI.Enabled = false;
            tb_NTI.Enabled = false;
            tb_REOI_1.Enabled = false;
            tb_REOI_2.Enabled = false;
            tb_REOI_3.Enabled = false;
            tb_SKOI.Enabled = false;
            tb_SKTI.Enabled = false;
            tb_T.Enabled = false;
            tb_TCPSPOI.Enabled = false;
            tb_TCPSPTI.Enabled = false;
            tb_UDPSPOI.Enabled = false;
            tb_UDPSPTI.Enabled = false;
            tb_URLOI.Enabled = false;
            tb_URLTI.Enabled = false;

            // The view is toggled only when the status list is hidden, so Start always ends on the
            // status view and never flips back to settings.
            if (!lb_Status.Visible)
            {
                WIPNEMToggleStatusListBox();
            }
        } // private void b_Start_Click(object sender, EventArgs e)

        /// <summary>
        /// The worker is stopped only when gbWIPNEMContinue shows it is running. Clearing the flag
        /// first means the interrupted thread sees the stop request. The settings are saved before
        /// the form closes.
        /// </summary>
        private void b_Exit_Click(object sender, EventArgs e)
        {
            if (gbWIPNEMContinue)
            {
                gbWIPNEMContinue = false;
                goThread.Interrupt();
            }
            WIPNEMSaveRegistryVariables();
            Close();
        }
        /// <summary>
        /// Stops the worker, which closes the log files as it ends, and returns to the settings
        /// view. Only controls allowed by the current license state are re-enabled.
        /// </summary>
        private void b_Stop_Click(object sender, EventArgs e)
        {
            if (gbWIPNEMContinue)
            {
                gbWIPNEMContinue = false;
                // Interrupt breaks the worker out of a blocking Sleep or wait, so it notices the
                // cleared flag without waiting for more traffic.
                goThread.Interrupt();
            }
            // Toggling only when the status list is showing brings back the settings view and
            // restores the settings controls' visibility.
            if (lb_Status.Visible)
            {
                WIPNEMToggleStatusListBox();
            }
            b_Start.Enabled = true;
            b_Stop.Enabled = false;
            cb_LocalIPAs.Enabled = true;
            cb_IgnoreICMP.Enabled = true;
            cb_IgnoreTCP.Enabled = true;
            cb_IgnoreUDP.Enabled = true;
            lb_Status.Visible = false;

            mtb_EBRaT.Enabled = true;
            mtb_EBReT.Enabled = true;
            mtb_EBSeT.Enabled = true;
            mtb_ECT.Enabled = true;
            mtb_EPRaT.Enabled = true;
            mtb_EPReT.Enabled = true;
            mtb_EPSeT.Enabled = true;
            mtb_IBRaT.Enabled = true;
            mtb_IBReT.Enabled = true;
            mtb_IBSeT.Enabled = true;
            mtb_ICT.Enabled = true;
            mtb_IPRaT.Enabled = true;
            mtb_IPReT.Enabled = true;
            mtb_IPSeT.Enabled = true;

            tb_COI.Enabled = true;
            tb_CTI.Enabled = true;
            tb_FCRDOI.Enabled = true;
            tb_FCRDTI.Enabled = true;
            tb_INN.Enabled = true;
            tb_IN.Enabled = true;
            tb_IPAOI.Enabled = true;
            tb_IPATI.Enabled = true;
            tb_NOI.Enabled = true;
            tb_NTI.Enabled = true;
            tb_TCPSPOI.Enabled = true;
            tb_TCPSPTI.Enabled = true;
            tb_UDPSPOI.Enabled = true;
            tb_UDPSPTI.Enabled = true;
            tb_URLOI.Enabled = true;
            tb_URLTI.Enabled = true;
            // Only the controls tied to the license are enabled or disabled according to
            // gbLicenseCodeValid. The always-editable filters and address boxes were enabled
            // above.
            if (gbLicenseCodeValid)
            {
                b_Test.Enabled = true;
                cb_COI.Enabled = true;
                cb_FCRDOI.Enabled = true;
                cb_IPAOI.Enabled = true;
                cb_NOI.Enabled = true;
                cb_SKOI.Enabled = true;
                cb_TCPSPOI.Enabled = true;
                cb_UDPSPOI.Enabled = true;
                cb_URLOI.Enabled = true;
                tb_LFD.Enabled = true;
                tb_MS.Enabled = true;
                tb_REOI_1.Enabled = true;
                tb_REOI_2.Enabled = true;
                tb_REOI_3.Enabled = true;
                tb_SKOI.Enabled = true;
                tb_SKTI.Enabled = true;
                tb_T.Enabled = true;
            }
            else
            {
                b_Test.Enabled = false;
                cb_COI.Enabled = false;
                cb_FCRDOI.Enabled = false;
                cb_IPAOI.Enabled = false;
                cb_NOI.Enabled = false;
                cb_SKOI.Enabled = false;
                cb_TCPSPOI.Enabled = false;
                cb_UDPSPOI.Enabled = false;
                cb_URLOI.Enabled = false;
                tb_LFD.Enabled = false;
                tb_MS.Enabled = false;
                tb_REOI_1.Enabled = false;
                tb_REOI_2.Enabled = false;
                tb_REOI_3.Enabled = false;
                tb_SKOI.Enabled = false;
                tb_SKTI.Enabled = false;
                tb_T.Enabled = false;
            }
        }
        private void b_About_Click(object sender, EventArgs e)
        {
            // The licensed-edition About box is shown only after a successful license check, and
            // the other box is shown otherwise.
            if (gbLicenseCodeValid)
            {
                WIPNEMShowMessageBoxAboutLE();
            }
            else
            {
                WIPNEMShowMessageBoxAboutSE();
            }
        }
        private void b_Test_Click(object sender, EventArgs e)
        {
            // IndexOf returns -1 when there is no "@" and 0 when "@" comes first, so both cases
            // are completed. For example "ops" becomes "ops@" plus the host name, and "@x" becomes
            // "@x@" plus the host name.
            if (tb_T.Text.IndexOf("@") <= 0)
            {
                // Completes the name typed in the box with the local host name.
                gsTo = tb_T.Text + "@" + gsLocalHostName;
                tb_T.Text = gsTo;
            }
            else
            {
                gsTo = tb_T.Text;
            }
            // The server box is read into gsMailServer, but the client below is built straight
            // from tb_MS.Text.
            gsMailServer = tb_MS.Text;
            try
            {
                // An invalid address or an SMTP failure is shown in a message box.
                MailAddress MATo = new MailAddress(tb_T.Text);
                // The sender is always WIPNEM at the local host name, whatever is typed in the
                // form.
                MailAddress MAFrom = new MailAddress("WIPNEM@" + gsLocalHostName);
                // The using blocks dispose the message and the SMTP client even when Send throws.
                using (MailMessage Email = new MailMessage(MAFrom, MATo))
                using (SmtpClient SMTP = new SmtpClient(tb_MS.Text))
                {
                    Email.Subject = "Test message from WIPNEM";
                    Email.Body = "Test message from WIPNEM";
                    SMTP.Send(Email);
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown with the message box caption as its only context,
                // and nothing is written to the status list.
                MessageBox.Show(ex.Message, "WIPNEM Test message");
            }
        }
        private void b_Status_Click(object sender, EventArgs e)
        {
            // The Status button only switches views. It does not start or stop the worker.
            WIPNEMToggleStatusListBox();
        }
    }
}
