using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace WIPNEM {


	public partial class WIPNEMForm : System.Windows.Forms.Form
	{

		// Variables used in the Win32 API library calls
		private const int MAX_PREFERRED_LENGTH = -1;
		/// <summary>
		/// Matches the Win32 success status, so a return equal to this value means the buffer and
		/// counts from the call can be read.
		/// </summary>
		private const int NERR_SUCCESS = 0;
		/// <summary>
		/// Status that signals a partial result. The buffer still holds valid entries and still has
		/// to be freed, and the enumeration goes on with the returned resume handle.
		/// </summary>
		private const int ERROR_MORE_DATA = 234;

		// Packet Types (ICMP = 1, TCP = 6 or UDP = 17)
		private const int gciICMP_PacketType = 1;
		/// <summary>
		/// These values are the protocol numbers carried in the IPv4 header's protocol byte, so
		/// guIP_PacketType can be compared with them directly.
		/// </summary>
		private const int gciTCP_PacketType = 6;
		private const int gciUDP_PacketType = 17;

		// Used in the gauI_NetworkList[i,j] array
		private const int gciE_SourceNetwork = 2;
		/// <summary>
		/// Bit flags, each a distinct power of two, so one network entry can carry several roles at
		/// once by OR-ing them together and testing with AND. Two of them must never share a value.
		/// </summary>
		private const int gciI_SourceNetwork = 4;
		/// <summary>
		/// The flag values jump from 4 to 512 without overlapping, which leaves the bits between
		/// free for more flags later.
		/// </summary>
		private const int gciE_DestinationNetwork = 512;
		private const int gciI_DestinationNetwork = 1024;

		// Used in COI_List and CTI_List arrays, gauCOI_List[i,j] or gauCTI_List[i,j]
		private const int gciCOI_ListMaximum = 256;
		private const int gciCTI_ListMaximum = 256;

		// Used in Inbound and Outbound Conversation List arrays, gauI_ConversationList[i,j] or gauE_ConversationList[i,j] and gadtI_ConversationList[x,y] or gadtE_ConversationList[x,y]
		private const int gciI_ConversationListXMaximum = 1024;
		private const int gciI_ConversationListYMaximum = 1024;
		private const int gciE_ConversationListXMaximum = 262144;
		private const int gciE_ConversationListYMaximum = 1024;

		// Used in IP Address Lists, gauIPAOI_List[i] or gauIPATI_List[i]
		private const int gciIPAOI_ListMaximum = 256;
		private const int gciIPATI_ListMaximum = 256;

		// Used in the Limited IP Address Tell Us, gasLIPATU_List[i]
		private const int gciLIPATU_ListMaximum = 9;

		// Used in I_NetworkList[,] array index
		private const int gciNetworkListMaximum = 256;

		// Used in Network List, NOI_List and NTI_List arrays, gauNOI_List[i,j] or gauNTI_List[i,j]
		private const int gciNOI_ListMaximum = 256;
		private const int gciNTI_ListMaximum = 256;

		// Used in the Recognized Software List, gabSocketActive[i], gaoSocketList[i] and gasSKTI_List[i] (list of active sockets and the software using the socket)
		private const int gciSocketListMaximum = 9;

		// Used in Software Known to create DNS requests, SKOI_List [i]
		private const int gciSKOI_ListMaximum = 256;

		// Used in TCP and UDP Service Ports Lists, gabTCPSPOI[i], gabTCPSPTI[i], gabUDPSPOI[i] or gabUDPSPTI[i] arrays
		private const int gciTCP_SP_ListMaximum = 65536;
		private const int gciUDP_SP_ListMaximum = 65536;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cb_LocalIPAs;
		private System.Windows.Forms.ListBox lb_Status;
		private System.Windows.Forms.TextBox tb_IN;
		private System.Windows.Forms.Label l_IN;
		private System.Windows.Forms.TextBox tb_INN;
		private System.Windows.Forms.Label l_INN;
		private System.Windows.Forms.CheckBox cb_IgnoreICMP;
		private System.Windows.Forms.CheckBox cb_IgnoreTCP;
		private System.Windows.Forms.CheckBox cb_IgnoreUDP;
		private System.Windows.Forms.MaskedTextBox mtb_IBReT;
		private System.Windows.Forms.MaskedTextBox mtb_IBSeT;
		private System.Windows.Forms.MaskedTextBox mtb_EBReT;
		private System.Windows.Forms.MaskedTextBox mtb_EBSeT;
		private System.Windows.Forms.Label l_IBReT;
		private System.Windows.Forms.Label l_IBSeT;
		private System.Windows.Forms.Label l_EBReT;
		private System.Windows.Forms.Label l_EBSeT;
		private System.Windows.Forms.MaskedTextBox mtb_ICT;
		private System.Windows.Forms.Label l_ICT;
		private System.Windows.Forms.MaskedTextBox mtb_ECT;
		private System.Windows.Forms.Label l_ECT;
		private System.Windows.Forms.TextBox tb_SKOI;
		private System.Windows.Forms.Label l_SKOI;
		private System.Windows.Forms.TextBox tb_FCRDOI;
		private System.Windows.Forms.Label l_FCRDOI;
		private System.Windows.Forms.TextBox tb_IPAOI;
		private System.Windows.Forms.Label l_IPAOI;
		private System.Windows.Forms.TextBox tb_URLOI;
		private System.Windows.Forms.Label l_URLOI;
		private System.Windows.Forms.TextBox tb_IPATI;
		private System.Windows.Forms.Label l_IPATI;
		private System.Windows.Forms.TextBox tb_NOI;
		private System.Windows.Forms.TextBox tb_NTI;
		private System.Windows.Forms.Label l_NOI;
		private System.Windows.Forms.Label l_NTI;
		private System.Windows.Forms.TextBox tb_TCPSPOI;
		private System.Windows.Forms.TextBox tb_UDPSPOI;
		private System.Windows.Forms.Label l_TCPSPOI;
		private System.Windows.Forms.Label l_UDPSPOI;
		private System.Windows.Forms.Button b_Start;
		private System.Windows.Forms.Button b_Exit;
		private System.Windows.Forms.Button b_Stop;
		private System.Windows.Forms.Label l_CTI;
		private System.Windows.Forms.TextBox tb_CTI;
		private System.Windows.Forms.Button b_About;
		private System.Windows.Forms.Label l_URLTI;
		private System.Windows.Forms.TextBox tb_URLTI;
		private System.Windows.Forms.Label l_SKTI;
		private System.Windows.Forms.TextBox tb_SKTI;
		private System.Windows.Forms.TextBox tb_LFD;
		private System.Windows.Forms.TextBox tb_MS;
		private System.Windows.Forms.TextBox tb_T;
		private System.Windows.Forms.Label l_LFD;
		private System.Windows.Forms.Label l_MS;
		private System.Windows.Forms.Label l_T;
		private System.Windows.Forms.Button b_Test;
		private System.Windows.Forms.TextBox tb_LC;
		private System.Windows.Forms.Label l_COI;
		private System.Windows.Forms.TextBox tb_COI;
		private System.Windows.Forms.CheckBox cb_COI;
		private System.Windows.Forms.CheckBox cb_SKOI;
		private System.Windows.Forms.CheckBox cb_FCRDOI;
		private System.Windows.Forms.CheckBox cb_IPAOI;
		private System.Windows.Forms.CheckBox cb_NOI;
		private System.Windows.Forms.CheckBox cb_TCPSPOI;
		private System.Windows.Forms.CheckBox cb_UDPSPOI;
		private System.Windows.Forms.CheckBox cb_URLOI;
		private System.Windows.Forms.Label l_TCPSPTI;
		private System.Windows.Forms.TextBox tb_TCPSPTI;
		private System.Windows.Forms.Label l_UDPSPTI;
		private System.Windows.Forms.TextBox tb_UDPSPTI;
		private System.Windows.Forms.Label l_FCRDTI;
		private System.Windows.Forms.TextBox tb_FCRDTI;
		private System.Windows.Forms.Label l_IBRaT;
		private System.Windows.Forms.MaskedTextBox mtb_IBRaT;
		private System.Windows.Forms.Label l_EBRaT;
		private System.Windows.Forms.MaskedTextBox mtb_EBRaT;
		private System.Windows.Forms.Label l_EPRaT;
		private System.Windows.Forms.MaskedTextBox mtb_EPRaT;
		private System.Windows.Forms.Label l_IPRaT;
		private System.Windows.Forms.MaskedTextBox mtb_IPRaT;
		private System.Windows.Forms.Label l_EPSeT;
		private System.Windows.Forms.Label l_EPReT;
		private System.Windows.Forms.Label l_IPSeT;
		private System.Windows.Forms.Label l_IPReT;
		private System.Windows.Forms.MaskedTextBox mtb_EPSeT;
		private System.Windows.Forms.MaskedTextBox mtb_EPReT;
		private System.Windows.Forms.MaskedTextBox mtb_IPSeT;
		private System.Windows.Forms.MaskedTextBox mtb_IPReT;
		private System.Windows.Forms.Label l_REOI;
		private System.Windows.Forms.TextBox tb_REOI_1;
		private System.Windows.Forms.TextBox tb_REOI_2;
		private System.Windows.Forms.TextBox tb_REOI_3;
		private System.Windows.Forms.Button b_Status;


		/////////////////////////////////////////////////////
		///
		/// Local Private Constants and Properties, if needed
		///
		/////

		private bool gbAbortSearch;
		/// <summary>
		/// The _IPIL and _IPIM pairs of flags are set per packet while it is matched against each
		/// list. Each pair has to be cleared before the next packet is evaluated, or a match
		/// carries over to it.
		/// </summary>
		private bool gbCOI_IPIL;              // COI_IPIL = Conversation of Interest in IP Inbound List
		private bool gbCOI_IPIM;              // COI_IPIM = Conversation of Interest in IP Inbound/Outbound Message
		private bool gbConvertPacketToString; // Convert packet to string
		private bool gbFCRDOI_IPIL;           // FCRDOI_IPIL = Susbstring MicroSoft in Reverse_DNS IP Name Inbound List
		private bool gbFCRDOI_IPIM;           // FCRDOI_IPIM = Susbstring MicroSoft in Reverse_DNS IP Name Inbound/Outbound Message
		private bool gbFoundDIPA;             // FoundDIPA = Found Destination IP Address
		private bool gbFoundSIPA;             // FoundSIPA = Found Source IP Address
		/// <summary>
		/// Selects which set of arrays is updated for the current packet: the gauI_ and gadtI_
		/// arrays when inbound, the gauE_ and gadtE_ arrays when outbound.
		/// </summary>
		private bool gbInboundPacket;         // TRUE: Inbound Packet; FALSE: Outbound Packet
		private bool gbIPAOI_IPIL;            // IPAOI_IPIL = IPAddress of Interest in IP Inbound List
		private bool gbIPAOI_IPIM;            // IPAOI_IPIM = IPAddress of Interest IP Inbound/Outbound Message
		private bool gbLicenseCodeValid;
		private bool gbProcessPacket;
		private bool gbNOI_IPIL;              // NOI_IPIL = Network of Interest in IP Inbound List
		private bool gbNOI_IPIM;              // NOI_IPIM = Network of Interest in IP Message
		private bool gbReverseIPAs;
		private bool gbSKOI_IPIL;             // SKOI_IPIL = Susbstring FCRDOI in Reverse_DNS IP Name Inbound List
		private bool gbSKOI_IPIM;             // SKOI_IPIM = Susbstring FCRDOI in Reverse_DNS IP Name Inbound/Outbound Message
		private bool gbTCPSPOI_IPIL;          // TCPSPOI_IPIL = TCP in Service Ports of Interest in IP Inbound List
		private bool gbTCPSPOI_IPIM;          // TCPSPOI_IPIM = TCP in Service Ports of Interest in IP Inbound/Outbound Message
		private bool gbUDPSPOI_IPIL;          // UDPSPOI_IPIL = UDP in IP Inbound List in Service Ports of Interest
		private bool gbUDPSPOI_IPIM;          // UDPSPOI_IPIM = UDP in IP Inbound/Outbound Message in Service Ports of Interest
		private bool gbURLOI_IPIL;            // URLOI_IPIL = URLs of Interest in IP Inbound List
		private bool gbURLOI_IPIM;            // URLOI_IPIM = URLs of Interest in IP Inbound/Outbound Message
		private bool gbUsernameListResolved;
		private bool gbWIPNEMContinue;
		private bool gbLogUsingEMail;
		private bool gbLogUsingFile;

		/// <summary>
		/// Holds one entry per socket in gaoSocketList and has the same length,
		/// gciSocketListMaximum. An entry says whether that socket may be read.
		/// </summary>
		private bool[] gabSocketActive;
		private bool[] gabTCPSPOI;            // gabTCPSPOI[i] = TCP Services of Interest = SMB, NFS and RPC Ports
		private bool[] gabTCPSPTI;            // gabTCPSPTI[i] = TCP Services of Not Interest = Telnet, Ports
		private bool[] gabUDPSPOI;            // gabUDPSPOI[i] = UDP Services of Interest = Far too many to list
		private bool[] gabUDPSPTI;            // gabUDPSPTI[i] = UDP Services of Not Interest = Far too many to list

		/// <summary>
		/// Shared receive buffer for the capture loop. Its contents, along with giPacketLength, are
		/// only valid for the packet currently being processed.
		/// </summary>
		private byte[] gabPacketBuffer;

		private DateTime gdtPreviousTimeStamp;

		/// <summary>
		/// The date-time grids run parallel to the uint conversation grids of the same direction
		/// and are indexed [x,y] the same way, so the two must be grown or cleared together.
		/// </summary>
		private DateTime[,] gadtE_ConversationList;
		private DateTime[,] gadtI_ConversationList;

		private int giCOI_ListCount;
		private int giCTI_ListCount;
		private int giE_ConversationListXCount;
		private int giFCRDOI_ListCount;
		private int giIndexDIPA;
		private int giIndexSIPA;
		private int giI_ConversationListXCount;
		private int giI_NetworkNameListCount;
		private int giI_NetworkListCount;
		private int giIPAOI_ListCount;
		private int giIPATI_ListCount;
		private int giLIPATU_ListCount;
		private int giNOI_ListCount;
		private int giNTI_ListCount;
		private int giPacketLength;
		private int giSKOI_ListCount;
		private int giSKTI_ListCount;
		private int giSocketToRead;
		private int giTCPSPOI_Count;
		private int giTCPSPTI_Count;
		private int giUDPSPOI_Count;
		private int giUDPSPTI_Count;
		private int giURLOI_ListCount;
		private int giURLTI_ListCount;


		private IPHostEntry goIPHED;
		private IPHostEntry goIPHES;

		/// <summary>
		/// Per-X counts of the Y slots in use. Each value has to stay below the matching
		/// ...YMaximum of 1024.
		/// </summary>
		private int[] gaiE_ConversationListYCount;
		private int[] gaiI_ConversationListYCount;

		private MailMessage goMailMessage;

		private Regex greREOI_1;
		private Regex greREOI_2;
		private Regex greREOI_3;

		private SmtpClient goSmtpClient;

		private Socket[] gaoSocketList;

		/// <summary>
		/// Each log writer stays open while logging runs and is released only through its own
		/// Dispose or Close. Dispose(bool) below frees only the components container.
		/// </summary>
		private StreamWriter gswBoP_LogFile;
		private StreamWriter gswCOI_LogFile;
		private StreamWriter gswFCRDOI_LogFile;
		private StreamWriter gswIPAOI_LogFile;
		private StreamWriter gswSKOI_LogFile;
		private StreamWriter gswLogFile;
		private StreamWriter gswNOI_LogFile;
		private StreamWriter gswTCPSPOI_LogFile;
		private StreamWriter gswUDPSPOI_LogFile;
		private StreamWriter gswURLOI_LogFile;

		private string[] gasFCRDOI_List;           // gasFCRDOI_List[i]  = Reverse DNS IP Names of Interest
		private string[] gasI_NetworkNameList;
		private string[] gasLIPATU_List;           // gasLIPATU_List[i]  = Limited IP Address Tell Us List
		private string[] gasSKOI_List;             // gasSKOI_List[i]     = Software of Interest List
		private string[] gasSKTI_List;             // gasSKTI_List[i]     = Tell User Software List
		private string[] gasURLOI_List;            // gasURLOI_List[i]   = URLs of Interest
		private string[] gasURLTI_List;            // gasURLTI_List[i]   = Tell User URL List
		private string[,] gasE_HostNameList;
		private string[,] gasI_HostNameList;

		private System.TimeSpan gtsDelta;

		/// <summary>
		/// Runs the capture loop away from the UI thread. Controls should be updated only through
		/// Invoke or BeginInvoke, because Windows Forms controls are bound to the thread that
		/// created them.
		/// </summary>
		private Thread goThread;

		/// <summary>
		/// IPv4 addresses are kept as 32-bit unsigned values, which lets a network be taken from an
		/// address by masking bits.
		/// </summary>
		private uint guDestinationIPA;
		private uint guDestinationPort;
		private uint guDestinationNetwork;
		/// <summary>
		/// These totals are uint, so once they pass 4294967295 they wrap back to zero; the project
		/// default leaves arithmetic unchecked. A 4 GiB transfer is enough to wrap a byte total.
		/// </summary>
		private uint guE_BRaT;                     // Outbound Bytes Received Total
		private uint guE_BReT;                     // Outbound Bytes Received This is Total for all IP Addresses in Network
		private uint guE_BSeT;                     // Outbound Bytes Sent Total
		private uint guE_CT;                       // Outbound Conversation Total for all IPAs in Network
		private uint guE_NOIPA;
		private uint guE_PacketCount;
		private uint guE_PRaT;                     // Outbound Packets Received Total for all IPAs in Network
		private uint guE_PReT;                     // Outbound Packets Received Total
		private uint guE_PSeT;                     // Outbound Packets Sent Total
		private uint guI_BRaT;                     // Inbound Bytes Received Total for all IPAs in Network
		private uint guI_BReT;                     // Inbound Bytes Received Total
		private uint guI_BSeT;                     // Inbound Bytes Sent Total
		private uint guI_CT;                       // Inbound Conversation Total for all IPAs in Network
		private uint guI_NOIPA;                    // Network of IPAs = Number of IP Addresses Network Includes
		private uint guI_PacketCount;
		private uint guI_PRaT;                     // Inbound Packets Received Total for all IPAs in Network
		private uint guI_PReT;                     // Inbound Packets Received Total
		private uint guI_PSeT;                     // Inbound Packets Sent Total
		private uint guIP_PacketLength;
		private uint guIP_PacketType;
		private uint guSourceIPA;
		private uint guSourcePort;
		private uint guSourceNetwork;

		private uint[] gauE_TCPSPU_List;
		private uint[] gauE_UDPSPU_List;
		private uint[] gauI_TCPSPU_List;
		private uint[] gauI_UDPSPU_List;
		private uint[] gauIPAOI_List;              // gauIPAOI_List[i]    = IP Address Of Interest List
		private uint[] gauIPATI_List;              // gauIPATI_List[i]    = IP Address Tell User List

		/// <summary>
		/// Sized and indexed elsewhere, and kept per direction in the same way as the other count
		/// lists.
		/// </summary>
		private uint[] gauIP_ClassBCountList;

		private uint[,] gauCOI_List;               // gauCOI_List[i,j]    = i = 0: deltaT, i = 1 SourceIPA,        j = 0: SIPAdeltaT,   j = 1: SIPAseen DestinationIPA                => DIPA deltaT
		private uint[,] gauCTI_List;               // gauCTI_List[i,j]    = i = 0: deltaT, i = 1 SourceIPA          j = 0: SIPAdeltaT,   j = 1: SIPAseen SourceIPA
		private uint[,] gauE_ConversationList;     // gauE_ConversationList[x,y] = x = 0: Outbound Network Source IPA deltaT, x = 1: Destination IPA;             for [i = 0, j] = y
		private uint[,] gauE_BytesReceivedList;    // gauE_BytesReceivedList[i,j] = i = 1 Destination IPA,  j = 1 DIPA  Bytes Received
		private uint[,] gauE_BytesSentList;        // gauE_BytesSentList[i,j]     = i = 1 Source IPA,       j = 1 SIPA  Bytes Sent
		private uint[,] gauE_PacketMessageList;    // gauE_PacketMessageList[i,j] = i = 1 Destination IPA,  j = 1 DIPA  Packet Message Type             i = 0: [i][0] = CT =  Conversation Total
		private uint[,] gauE_PacketTypeList;       // gauE_PacketTypeList[i,j]    = i = 1 Destination IPA,  j = 1 DIPA  Packet Type (ICMP = 1, TCP = 6 or UDP = 17)
		private uint[,] gauE_PacketsReceivedList;  // gauE_PacketsReceivedList[i,j] = i = 1 Destination IPA,  j = 1 DIPA  Packets Received
		private uint[,] gauE_PacketsSentList;      // gauE_PacketsSentList[i,j]   = i = 1 Source IPA,       j = 1 SIPA  Packets Sent
		private uint[,] gauE_ServicePortsList;     // gauE_ServicePortsList[i,j]   = i = 1 Destination IPA, j = 1 DIPA  Service Port Seen
		private uint[,] gauI_ConversationList;     // gauI_ConversationList[x,y] = x = 0: Inbound Network Destination IPA deltaT, x = 1: Source IPA;               for [i = 0, j] = y
		/// <summary>
		/// Column 2 and column 3 hold role bits, built from the gciE_ and gciI_ network flags
		/// above.
		/// </summary>
		private uint[,] gauI_NetworkList;          // gauI_NetworkList[x,y]      = x = 0 to gciNetworkListMaximum, y = 0: Network; y = 1: Number Network+IP Addresses; y = 2: Internal Source Network; y = 3: External Destination Network
		private uint[,] gauI_BytesReceivedList;    // gauI_BytesReceivedList[i,j] = i = 1 Destination IPA,  j = 1 DIPA  Bytes Received
		private uint[,] gauI_BytesSentList;        // gauI_BytesSentList[i,j]     = i = 1 Source IPA,       j = 1 SIPA  Bytes Sent
		private uint[,] gauI_PacketTypeList;       // gauI_PacketTypeList[i,j]    = i = 1 Destination IPA,  j = 1 DIPA  Packet Type             i = 0: [i][0] = CT =  Conversation Total
		private uint[,] gauI_PacketMessageList;    // gauI_PacketMessageList[i,j] = i = 1 Destination IPA,  j = 1 DIPA  Packet Message Type
		private uint[,] gauI_PacketsReceivedList;  // gauI_PacketsReceivedList[i,j] = i = 1 Destination IPA,  j = 1 DIPA  Packets Received
		private uint[,] gauI_PacketsSentList;      // gauI_PacketsSentList[i,j]   = i = 1 Source IPA,       j = 1 SIPA  Packets Sent
		private uint[,] gauI_ServicePortsList;     // gauI_ServicePortsList[i,j]   = i = 1 Destination IPA, j = 1 DIPA  Service Port Seen
		private uint[,] gauNOI_List;               // gauNOI_List[i,j]    = i = 0: deltaT, i = 2 SourceIPA          j = 0: DIPAdeltaT,   i = 2: SIPAdeltaT
		private uint[,] gauNTI_List;               // gauNTI_List[i,j]    = i = 0: deltaT, i = 2 SourceIPA          j = 0: DIPAdeltaT,   i = 2: SIPAdeltaT


		/// <summary>
		/// Declares only the entry point the form calls to release a buffer that NetWkstaUserEnum
		/// allocated. Each buffer filled by that enumeration must be passed here exactly once after
		/// its entries are read, or the unmanaged memory stays allocated.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("netapi32.dll")]
		private static extern int NetApiBufferFree(System.IntPtr buffer);

		/// <summary>
		/// CharSet.Auto selects the wide-character entry point on current Windows, so the
		/// StringBuilder server name is marshalled as UTF-16. The bufptr result points to an
		/// unmanaged array of level-specific structures, entriesread gives how many are valid, and
		/// resume_handle carries the position from one call to the next.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("netapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int NetWkstaUserEnum(System.Text.StringBuilder servername, int level, out System.IntPtr bufptr, int prefmaxlen,
												   out int entriesread, out int totalentries, out int resume_handle);


		/////////////////////////////////////////////////////
		///
		/// Local Private Methods, if needed
		///
		/////

		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed, and only on an explicit Dispose with a
			// non-null container. Finalizer calls pass disposing as false and skip it.
			if( disposing && ( components != null ) )
			{
				this.components.Dispose();
			} // End if()
			// Has to run last, after the components are released, so the base Form can release its
			// own window handle.
			base.Dispose( disposing );
		} // End Dispose()

	} // End of Class WIPNEMForm
} // End of namespace WIPNEM
