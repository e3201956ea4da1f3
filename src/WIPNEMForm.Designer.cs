namespace WIPNEM
{
	public partial class WIPNEMForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Masks keep threshold boxes to digits; layout stays suspended until every control is
		/// added.
		/// </summary>
		private void InitializeComponent() 
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WIPNEMForm));
            this.cb_LocalIPAs = new System.Windows.Forms.ComboBox();
            this.lb_Status = new System.Windows.Forms.ListBox();
            this.tb_IN = new System.Windows.Forms.TextBox();
            this.l_IN = new System.Windows.Forms.Label();
            this.tb_INN = new System.Windows.Forms.TextBox();
            this.l_INN = new System.Windows.Forms.Label();
            this.cb_IgnoreICMP = new System.Windows.Forms.CheckBox();
            this.cb_IgnoreTCP = new System.Windows.Forms.CheckBox();
            this.cb_IgnoreUDP = new System.Windows.Forms.CheckBox();
            this.mtb_IBReT = new System.Windows.Forms.MaskedTextBox();
            this.mtb_IBSeT = new System.Windows.Forms.MaskedTextBox();
            this.mtb_EBReT = new System.Windows.Forms.MaskedTextBox();
            this.mtb_EBSeT = new System.Windows.Forms.MaskedTextBox();
            this.l_IBReT = new System.Windows.Forms.Label();
            this.l_IBSeT = new System.Windows.Forms.Label();
            this.l_EBReT = new System.Windows.Forms.Label();
            this.l_EBSeT = new System.Windows.Forms.Label();
            this.mtb_ICT = new System.Windows.Forms.MaskedTextBox();
            this.l_ICT = new System.Windows.Forms.Label();
            this.mtb_ECT = new System.Windows.Forms.MaskedTextBox();
            this.l_ECT = new System.Windows.Forms.Label();
            this.tb_SKOI = new System.Windows.Forms.TextBox();
            this.l_SKOI = new System.Windows.Forms.Label();
            this.tb_FCRDOI = new System.Windows.Forms.TextBox();
            this.l_FCRDOI = new System.Windows.Forms.Label();
            this.tb_IPAOI = new System.Windows.Forms.TextBox();
            this.l_IPAOI = new System.Windows.Forms.Label();
            this.tb_URLOI = new System.Windows.Forms.TextBox();
            this.l_URLOI = new System.Windows.Forms.Label();
            this.tb_IPATI = new System.Windows.Forms.TextBox();
            this.l_IPATI = new System.Windows.Forms.Label();
            this.tb_NOI = new System.Windows.Forms.TextBox();
            this.tb_NTI = new System.Windows.Forms.TextBox();
            this.l_NOI = new System.Windows.Forms.Label();
            this.l_NTI = new System.Windows.Forms.Label();
            this.tb_TCPSPOI = new System.Windows.Forms.TextBox();
            this.tb_UDPSPOI = new System.Windows.Forms.TextBox();
            this.l_TCPSPOI = new System.Windows.Forms.Label();
            this.l_UDPSPOI = new System.Windows.Forms.Label();
            this.b_Start = new System.Windows.Forms.Button();
            this.b_Exit = new System.Windows.Forms.Button();
            this.b_Stop = new System.Windows.Forms.Button();
            this.l_CTI = new System.Windows.Forms.Label();
            this.tb_CTI = new System.Windows.Forms.TextBox();
            this.b_About = new System.Windows.Forms.Button();
            this.l_URLTI = new System.Windows.Forms.Label();
            this.tb_URLTI = new System.Windows.Forms.TextBox();
            this.l_SKTI = new System.Windows.Forms.Label();
            this.tb_SKTI = new System.Windows.Forms.TextBox();
            this.tb_LFD = new System.Windows.Forms.TextBox();
            this.tb_MS = new System.Windows.Forms.TextBox();
            this.tb_T = new System.Windows.Forms.TextBox();
            this.l_LFD = new System.Windows.Forms.Label();
            this.l_MS = new System.Windows.Forms.Label();
            this.l_T = new System.Windows.Forms.Label();
            this.b_Test = new System.Windows.Forms.Button();
            this.tb_LC = new System.Windows.Forms.TextBox();
            this.l_COI = new System.Windows.Forms.Label();
            this.tb_COI = new System.Windows.Forms.TextBox();
            this.cb_COI = new System.Windows.Forms.CheckBox();
            this.cb_SKOI = new System.Windows.Forms.CheckBox();
            this.cb_FCRDOI = new System.Windows.Forms.CheckBox();
            this.cb_IPAOI = new System.Windows.Forms.CheckBox();
            this.cb_NOI = new System.Windows.Forms.CheckBox();
            this.cb_TCPSPOI = new System.Windows.Forms.CheckBox();
            this.cb_UDPSPOI = new System.Windows.Forms.CheckBox();
            this.cb_URLOI = new System.Windows.Forms.CheckBox();
            this.l_TCPSPTI = new System.Windows.Forms.Label();
            this.tb_TCPSPTI = new System.Windows.Forms.TextBox();
            this.l_UDPSPTI = new System.Windows.Forms.Label();
            this.tb_UDPSPTI = new System.Windows.Forms.TextBox();
            this.l_FCRDTI = new System.Windows.Forms.Label();
            this.tb_FCRDTI = new System.Windows.Forms.TextBox();
            this.l_IBRaT = new System.Windows.Forms.Label();
            this.mtb_IBRaT = new System.Windows.Forms.MaskedTextBox();
            this.l_EBRaT = new System.Windows.Forms.Label();
            this.mtb_EBRaT = new System.Windows.Forms.MaskedTextBox();
            this.l_EPRaT = new System.Windows.Forms.Label();
            this.mtb_EPRaT = new System.Windows.Forms.MaskedTextBox();
            this.l_IPRaT = new System.Windows.Forms.Label();
            this.mtb_IPRaT = new System.Windows.Forms.MaskedTextBox();
            this.l_EPSeT = new System.Windows.Forms.Label();
            this.l_EPReT = new System.Windows.Forms.Label();
            this.l_IPSeT = new System.Windows.Forms.Label();
            this.l_IPReT = new System.Windows.Forms.Label();
            this.mtb_EPSeT = new System.Windows.Forms.MaskedTextBox();
            this.mtb_EPReT = new System.Windows.Forms.MaskedTextBox();
            this.mtb_IPSeT = new System.Windows.Forms.MaskedTextBox();
            this.mtb_IPReT = new System.Windows.Forms.MaskedTextBox();
            this.l_REOI = new System.Windows.Forms.Label();
            this.tb_REOI_1 = new System.Windows.Forms.TextBox();
            this.tb_REOI_2 = new System.Windows.Forms.TextBox();
            this.tb_REOI_3 = new System.Windows.Forms.TextBox();
            this.b_Status = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cb_LocalIPAs
            // 
            this.cb_LocalIPAs.FormattingEnabled = true;
            this.cb_LocalIPAs.Location = new System.Drawing.Point(12, 5);
            this.cb_LocalIPAs.Name = "cb_LocalIPAs";
            this.cb_LocalIPAs.Size = new System.Drawing.Size(142, 21);
            this.cb_LocalIPAs.Sorted = true;
            this.cb_LocalIPAs.TabIndex = 1;
            // 
            // lb_Status
            // 
            this.lb_Status.FormattingEnabled = true;
            this.lb_Status.HorizontalScrollbar = true;
            this.lb_Status.Location = new System.Drawing.Point(12, 33);
            this.lb_Status.Name = "lb_Status";
            this.lb_Status.ScrollAlwaysVisible = true;
            this.lb_Status.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lb_Status.Size = new System.Drawing.Size(661, 485);
            this.lb_Status.TabIndex = 53;
            // 
            // tb_IN
            // 
            this.tb_IN.Location = new System.Drawing.Point(12, 85);
            this.tb_IN.Name = "tb_IN";
            this.tb_IN.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_IN.Size = new System.Drawing.Size(389, 20);
            this.tb_IN.TabIndex = 5;
            // 
            // l_IN
            // 
            this.l_IN.AutoSize = true;
            this.l_IN.Location = new System.Drawing.Point(9, 69);
            this.l_IN.Name = "l_IN";
            this.l_IN.Size = new System.Drawing.Size(248, 13);
            this.l_IN.TabIndex = 0;
            this.l_IN.Text = "Internal Networks (ex: 192.168.1.1,192.168.1.254):";
            // 
            // tb_INN
            // 
            this.tb_INN.Location = new System.Drawing.Point(407, 85);
            this.tb_INN.Name = "tb_INN";
            this.tb_INN.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_INN.Size = new System.Drawing.Size(266, 20);
            this.tb_INN.TabIndex = 6;
            // 
            // l_INN
            // 
            this.l_INN.AutoSize = true;
            this.l_INN.Location = new System.Drawing.Point(404, 69);
            this.l_INN.Name = "l_INN";
            this.l_INN.Size = new System.Drawing.Size(124, 13);
            this.l_INN.TabIndex = 0;
            this.l_INN.Text = "Internal Network Names:";
            // 
            // cb_IgnoreICMP
            // 
            this.cb_IgnoreICMP.AutoSize = true;
            this.cb_IgnoreICMP.Location = new System.Drawing.Point(591, 118);
            this.cb_IgnoreICMP.Name = "cb_IgnoreICMP";
            this.cb_IgnoreICMP.Size = new System.Drawing.Size(85, 17);
            this.cb_IgnoreICMP.TabIndex = 0;
            this.cb_IgnoreICMP.Text = "Ignore ICMP";
            this.cb_IgnoreICMP.UseVisualStyleBackColor = true;
            // 
            // cb_IgnoreTCP
            // 
            this.cb_IgnoreTCP.AutoSize = true;
            this.cb_IgnoreTCP.Location = new System.Drawing.Point(591, 141);
            this.cb_IgnoreTCP.Name = "cb_IgnoreTCP";
            this.cb_IgnoreTCP.Size = new System.Drawing.Size(80, 17);
            this.cb_IgnoreTCP.TabIndex = 0;
            this.cb_IgnoreTCP.Text = "Ignore TCP";
            this.cb_IgnoreTCP.UseVisualStyleBackColor = true;
            // 
            // cb_IgnoreUDP
            // 
            this.cb_IgnoreUDP.AutoSize = true;
            this.cb_IgnoreUDP.Location = new System.Drawing.Point(591, 165);
            this.cb_IgnoreUDP.Name = "cb_IgnoreUDP";
            this.cb_IgnoreUDP.Size = new System.Drawing.Size(82, 17);
            this.cb_IgnoreUDP.TabIndex = 0;
            this.cb_IgnoreUDP.Text = "Ignore UDP";
            this.cb_IgnoreUDP.UseVisualStyleBackColor = true;
            // 
            // mtb_IBReT
            // 
            this.mtb_IBReT.Location = new System.Drawing.Point(125, 124);
            this.mtb_IBReT.Mask = "0000000000";
            this.mtb_IBReT.Name = "mtb_IBReT";
            this.mtb_IBReT.Size = new System.Drawing.Size(72, 20);
            this.mtb_IBReT.TabIndex = 9;
            this.mtb_IBReT.Text = "10000000";
            // 
            // mtb_IBSeT
            // 
            this.mtb_IBSeT.Location = new System.Drawing.Point(203, 124);
            this.mtb_IBSeT.Mask = "0000000000";
            this.mtb_IBSeT.Name = "mtb_IBSeT";
            this.mtb_IBSeT.Size = new System.Drawing.Size(72, 20);
            this.mtb_IBSeT.TabIndex = 10;
            this.mtb_IBSeT.Text = "10000000";
            // 
            // mtb_EBReT
            // 
            this.mtb_EBReT.Location = new System.Drawing.Point(125, 163);
            this.mtb_EBReT.Mask = "0000000000";
            this.mtb_EBReT.Name = "mtb_EBReT";
            this.mtb_EBReT.Size = new System.Drawing.Size(73, 20);
            this.mtb_EBReT.TabIndex = 16;
            this.mtb_EBReT.Text = "10000000";
            // 
            // mtb_EBSeT
            // 
            this.mtb_EBSeT.Location = new System.Drawing.Point(204, 163);
            this.mtb_EBSeT.Mask = "0000000000";
            this.mtb_EBSeT.Name = "mtb_EBSeT";
            this.mtb_EBSeT.Size = new System.Drawing.Size(71, 20);
            this.mtb_EBSeT.TabIndex = 17;
            this.mtb_EBSeT.Text = "10000000";
            // 
            // l_IBReT
            // 
            this.l_IBReT.AutoSize = true;
            this.l_IBReT.Location = new System.Drawing.Point(122, 108);
            this.l_IBReT.Name = "l_IBReT";
            this.l_IBReT.Size = new System.Drawing.Size(76, 13);
            this.l_IBReT.TabIndex = 0;
            this.l_IBReT.Text = "IBReT (Bytes):";
            // 
            // l_IBSeT
            // 
            this.l_IBSeT.AutoSize = true;
            this.l_IBSeT.Location = new System.Drawing.Point(200, 108);
            this.l_IBSeT.Name = "l_IBSeT";
            this.l_IBSeT.Size = new System.Drawing.Size(75, 13);
            this.l_IBSeT.TabIndex = 0;
            this.l_IBSeT.Text = "IBSeT (Bytes):";
            // 
            // l_EBReT
            // 
            this.l_EBReT.AutoSize = true;
            this.l_EBReT.Location = new System.Drawing.Point(122, 147);
            this.l_EBReT.Name = "l_EBReT";
            this.l_EBReT.Size = new System.Drawing.Size(80, 13);
            this.l_EBReT.TabIndex = 0;
            this.l_EBReT.Text = "EBReT (Bytes):";
            // 
            // l_EBSeT
            // 
            this.l_EBSeT.AutoSize = true;
            this.l_EBSeT.Location = new System.Drawing.Point(201, 147);
            this.l_EBSeT.Name = "l_EBSeT";
            this.l_EBSeT.Size = new System.Drawing.Size(79, 13);
            this.l_EBSeT.TabIndex = 0;
            this.l_EBSeT.Text = "EBSeT (Bytes):";
            // 
            // mtb_ICT
            // 
            this.mtb_ICT.Location = new System.Drawing.Point(12, 125);
            this.mtb_ICT.Mask = "000";
            this.mtb_ICT.Name = "mtb_ICT";
            this.mtb_ICT.Size = new System.Drawing.Size(29, 20);
            this.mtb_ICT.TabIndex = 7;
            this.mtb_ICT.Text = "128";
            // 
            // l_ICT
            // 
            this.l_ICT.AutoSize = true;
            this.l_ICT.Location = new System.Drawing.Point(9, 108);
            this.l_ICT.Name = "l_ICT";
            this.l_ICT.Size = new System.Drawing.Size(27, 13);
            this.l_ICT.TabIndex = 0;
            this.l_ICT.Text = "ICT:";
            // 
            // mtb_ECT
            // 
            this.mtb_ECT.Location = new System.Drawing.Point(13, 163);
            this.mtb_ECT.Mask = "000";
            this.mtb_ECT.Name = "mtb_ECT";
            this.mtb_ECT.Size = new System.Drawing.Size(28, 20);
            this.mtb_ECT.TabIndex = 14;
            this.mtb_ECT.Text = "128";
            // 
            // l_ECT
            // 
            this.l_ECT.AutoSize = true;
            this.l_ECT.Location = new System.Drawing.Point(10, 147);
            this.l_ECT.Name = "l_ECT";
            this.l_ECT.Size = new System.Drawing.Size(31, 13);
            this.l_ECT.TabIndex = 0;
            this.l_ECT.Text = "ECT:";
            // 
            // tb_SKOI
            // 
            this.tb_SKOI.Location = new System.Drawing.Point(12, 458);
            this.tb_SKOI.Name = "tb_SKOI";
            this.tb_SKOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_SKOI.Size = new System.Drawing.Size(299, 20);
            this.tb_SKOI.TabIndex = 42;
            // 
            // l_SKOI
            // 
            this.l_SKOI.AutoSize = true;
            this.l_SKOI.Location = new System.Drawing.Point(9, 442);
            this.l_SKOI.Name = "l_SKOI";
            this.l_SKOI.Size = new System.Drawing.Size(232, 13);
            this.l_SKOI.TabIndex = 0;
            this.l_SKOI.Text = "Search Keywords Of Interest (ex: abc,xyz,hello):";
            // 
            // tb_FCRDOI
            // 
            this.tb_FCRDOI.Location = new System.Drawing.Point(12, 385);
            this.tb_FCRDOI.Name = "tb_FCRDOI";
            this.tb_FCRDOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_FCRDOI.Size = new System.Drawing.Size(299, 20);
            this.tb_FCRDOI.TabIndex = 36;
            // 
            // l_FCRDOI
            // 
            this.l_FCRDOI.AutoSize = true;
            this.l_FCRDOI.Location = new System.Drawing.Point(9, 369);
            this.l_FCRDOI.Name = "l_FCRDOI";
            this.l_FCRDOI.Size = new System.Drawing.Size(276, 13);
            this.l_FCRDOI.TabIndex = 0;
            this.l_FCRDOI.Text = "Foreign Country Root Domains Of Interest (ex: .cz,.fr,.de):";
            // 
            // tb_IPAOI
            // 
            this.tb_IPAOI.Location = new System.Drawing.Point(12, 203);
            this.tb_IPAOI.Name = "tb_IPAOI";
            this.tb_IPAOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_IPAOI.Size = new System.Drawing.Size(299, 20);
            this.tb_IPAOI.TabIndex = 21;
            // 
            // l_IPAOI
            // 
            this.l_IPAOI.AutoSize = true;
            this.l_IPAOI.Location = new System.Drawing.Point(9, 187);
            this.l_IPAOI.Name = "l_IPAOI";
            this.l_IPAOI.Size = new System.Drawing.Size(291, 13);
            this.l_IPAOI.TabIndex = 0;
            this.l_IPAOI.Text = "IP Addresses Of Interest (ex: 192.168.1.1,192.168.254.254):";
            // 
            // tb_URLOI
            // 
            this.tb_URLOI.Location = new System.Drawing.Point(12, 421);
            this.tb_URLOI.Name = "tb_URLOI";
            this.tb_URLOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_URLOI.Size = new System.Drawing.Size(299, 20);
            this.tb_URLOI.TabIndex = 39;
            // 
            // l_URLOI
            // 
            this.l_URLOI.AutoSize = true;
            this.l_URLOI.Location = new System.Drawing.Point(9, 405);
            this.l_URLOI.Name = "l_URLOI";
            this.l_URLOI.Size = new System.Drawing.Size(254, 13);
            this.l_URLOI.TabIndex = 0;
            this.l_URLOI.Text = "URLs Of Interest (ex: www.xyz.com, www.123.com):";
            // 
            // tb_IPATI
            // 
            this.tb_IPATI.Location = new System.Drawing.Point(338, 203);
            this.tb_IPATI.Name = "tb_IPATI";
            this.tb_IPATI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_IPATI.Size = new System.Drawing.Size(335, 20);
            this.tb_IPATI.TabIndex = 23;
            // 
            // l_IPATI
            // 
            this.l_IPATI.AutoSize = true;
            this.l_IPATI.Location = new System.Drawing.Point(338, 187);
            this.l_IPATI.Name = "l_IPATI";
            this.l_IPATI.Size = new System.Drawing.Size(121, 13);
            this.l_IPATI.TabIndex = 0;
            this.l_IPATI.Text = "IP Addresses To Ignore:";
            // 
            // tb_NOI
            // 
            this.tb_NOI.Location = new System.Drawing.Point(12, 348);
            this.tb_NOI.Name = "tb_NOI";
            this.tb_NOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_NOI.Size = new System.Drawing.Size(299, 20);
            this.tb_NOI.TabIndex = 33;
            // 
            // tb_NTI
            // 
            this.tb_NTI.Location = new System.Drawing.Point(338, 348);
            this.tb_NTI.Name = "tb_NTI";
            this.tb_NTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_NTI.Size = new System.Drawing.Size(335, 20);
            this.tb_NTI.TabIndex = 35;
            // 
            // l_NOI
            // 
            this.l_NOI.AutoSize = true;
            this.l_NOI.Location = new System.Drawing.Point(9, 332);
            this.l_NOI.Name = "l_NOI";
            this.l_NOI.Size = new System.Drawing.Size(262, 13);
            this.l_NOI.TabIndex = 0;
            this.l_NOI.Text = "Networks Of Interest (ex: 192.168.2.1,192.168.2.254):";
            // 
            // l_NTI
            // 
            this.l_NTI.AutoSize = true;
            this.l_NTI.Location = new System.Drawing.Point(335, 332);
            this.l_NTI.Name = "l_NTI";
            this.l_NTI.Size = new System.Drawing.Size(104, 13);
            this.l_NTI.TabIndex = 0;
            this.l_NTI.Text = "Networks To Ignore:";
            // 
            // tb_TCPSPOI
            // 
            this.tb_TCPSPOI.Location = new System.Drawing.Point(12, 238);
            this.tb_TCPSPOI.Name = "tb_TCPSPOI";
            this.tb_TCPSPOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_TCPSPOI.Size = new System.Drawing.Size(299, 20);
            this.tb_TCPSPOI.TabIndex = 24;
            // 
            // tb_UDPSPOI
            // 
            this.tb_UDPSPOI.Location = new System.Drawing.Point(12, 274);
            this.tb_UDPSPOI.Name = "tb_UDPSPOI";
            this.tb_UDPSPOI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_UDPSPOI.Size = new System.Drawing.Size(299, 20);
            this.tb_UDPSPOI.TabIndex = 27;
            // 
            // l_TCPSPOI
            // 
            this.l_TCPSPOI.AutoSize = true;
            this.l_TCPSPOI.Location = new System.Drawing.Point(9, 223);
            this.l_TCPSPOI.Name = "l_TCPSPOI";
            this.l_TCPSPOI.Size = new System.Drawing.Size(280, 13);
            this.l_TCPSPOI.TabIndex = 0;
            this.l_TCPSPOI.Text = "TCP Service Ports Of Interest (ex: 22,23,80,443,500-520):";
            // 
            // l_UDPSPOI
            // 
            this.l_UDPSPOI.AutoSize = true;
            this.l_UDPSPOI.Location = new System.Drawing.Point(9, 259);
            this.l_UDPSPOI.Name = "l_UDPSPOI";
            this.l_UDPSPOI.Size = new System.Drawing.Size(193, 13);
            this.l_UDPSPOI.TabIndex = 0;
            this.l_UDPSPOI.Text = "UDP Service Ports Of Interest (53,123):";
            // 
            // b_Start
            // 
            this.b_Start.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_Start.Location = new System.Drawing.Point(160, 4);
            this.b_Start.Name = "b_Start";
            this.b_Start.Size = new System.Drawing.Size(49, 23);
            this.b_Start.TabIndex = 48;
            this.b_Start.Text = "&Start";
            this.b_Start.UseVisualStyleBackColor = true;
            this.b_Start.Click += new System.EventHandler(this.b_Start_Click);
            // 
            // b_Exit
            // 
            this.b_Exit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_Exit.Location = new System.Drawing.Point(341, 4);
            this.b_Exit.Name = "b_Exit";
            this.b_Exit.Size = new System.Drawing.Size(60, 23);
            this.b_Exit.TabIndex = 50;
            this.b_Exit.Text = "&Exit";
            this.b_Exit.UseVisualStyleBackColor = true;
            this.b_Exit.Click += new System.EventHandler(this.b_Exit_Click);
            // 
            // b_Stop
            // 
            this.b_Stop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_Stop.Location = new System.Drawing.Point(281, 4);
            this.b_Stop.Name = "b_Stop";
            this.b_Stop.Size = new System.Drawing.Size(54, 23);
            this.b_Stop.TabIndex = 49;
            this.b_Stop.Text = "S&top";
            this.b_Stop.UseVisualStyleBackColor = true;
            this.b_Stop.Click += new System.EventHandler(this.b_Stop_Click);
            // 
            // l_CTI
            // 
            this.l_CTI.AutoSize = true;
            this.l_CTI.Location = new System.Drawing.Point(335, 294);
            this.l_CTI.Name = "l_CTI";
            this.l_CTI.Size = new System.Drawing.Size(126, 13);
            this.l_CTI.TabIndex = 0;
            this.l_CTI.Text = "Conversations To Ignore:";
            // 
            // tb_CTI
            // 
            this.tb_CTI.Location = new System.Drawing.Point(338, 310);
            this.tb_CTI.Name = "tb_CTI";
            this.tb_CTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_CTI.Size = new System.Drawing.Size(335, 20);
            this.tb_CTI.TabIndex = 32;
            // 
            // b_About
            // 
            this.b_About.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_About.Location = new System.Drawing.Point(407, 3);
            this.b_About.Name = "b_About";
            this.b_About.Size = new System.Drawing.Size(59, 23);
            this.b_About.TabIndex = 51;
            this.b_About.Text = "&About";
            this.b_About.UseVisualStyleBackColor = true;
            this.b_About.Click += new System.EventHandler(this.b_About_Click);
            // 
            // l_URLTI
            // 
            this.l_URLTI.AutoSize = true;
            this.l_URLTI.Location = new System.Drawing.Point(335, 405);
            this.l_URLTI.Name = "l_URLTI";
            this.l_URLTI.Size = new System.Drawing.Size(86, 13);
            this.l_URLTI.TabIndex = 0;
            this.l_URLTI.Text = "URLs To Ignore:";
            // 
            // tb_URLTI
            // 
            this.tb_URLTI.Location = new System.Drawing.Point(338, 421);
            this.tb_URLTI.Name = "tb_URLTI";
            this.tb_URLTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_URLTI.Size = new System.Drawing.Size(335, 20);
            this.tb_URLTI.TabIndex = 41;
            // 
            // l_SKTI
            // 
            this.l_SKTI.AutoSize = true;
            this.l_SKTI.Location = new System.Drawing.Point(335, 441);
            this.l_SKTI.Name = "l_SKTI";
            this.l_SKTI.Size = new System.Drawing.Size(142, 13);
            this.l_SKTI.TabIndex = 0;
            this.l_SKTI.Text = "Search Keywords To Ignore:";
            // 
            // tb_SKTI
            // 
            this.tb_SKTI.Location = new System.Drawing.Point(338, 458);
            this.tb_SKTI.Name = "tb_SKTI";
            this.tb_SKTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_SKTI.Size = new System.Drawing.Size(335, 20);
            this.tb_SKTI.TabIndex = 44;
            // 
            // tb_LFD
            // 
            this.tb_LFD.Location = new System.Drawing.Point(12, 46);
            this.tb_LFD.Name = "tb_LFD";
            this.tb_LFD.Size = new System.Drawing.Size(226, 20);
            this.tb_LFD.TabIndex = 2;
            this.tb_LFD.Text = "C:\\WIPNEM\\Logs";
            // 
            // tb_MS
            // 
            this.tb_MS.Location = new System.Drawing.Point(244, 46);
            this.tb_MS.Name = "tb_MS";
            this.tb_MS.Size = new System.Drawing.Size(157, 20);
            this.tb_MS.TabIndex = 3;
            // 
            // tb_T
            // 
            this.tb_T.Location = new System.Drawing.Point(407, 46);
            this.tb_T.Name = "tb_T";
            this.tb_T.Size = new System.Drawing.Size(216, 20);
            this.tb_T.TabIndex = 4;
            // 
            // l_LFD
            // 
            this.l_LFD.AutoSize = true;
            this.l_LFD.Location = new System.Drawing.Point(9, 30);
            this.l_LFD.Name = "l_LFD";
            this.l_LFD.Size = new System.Drawing.Size(92, 13);
            this.l_LFD.TabIndex = 0;
            this.l_LFD.Text = "Log File Directory:";
            // 
            // l_MS
            // 
            this.l_MS.AutoSize = true;
            this.l_MS.Location = new System.Drawing.Point(241, 30);
            this.l_MS.Name = "l_MS";
            this.l_MS.Size = new System.Drawing.Size(96, 13);
            this.l_MS.TabIndex = 0;
            this.l_MS.Text = "SMTP Mail Server:";
            // 
            // l_T
            // 
            this.l_T.AutoSize = true;
            this.l_T.Location = new System.Drawing.Point(404, 30);
            this.l_T.Name = "l_T";
            this.l_T.Size = new System.Drawing.Size(109, 13);
            this.l_T.TabIndex = 0;
            this.l_T.Text = "E-Mail Recipient (To):";
            // 
            // b_Test
            // 
            this.b_Test.Location = new System.Drawing.Point(629, 45);
            this.b_Test.Name = "b_Test";
            this.b_Test.Size = new System.Drawing.Size(44, 20);
            this.b_Test.TabIndex = 4;
            this.b_Test.Text = "&Test";
            this.b_Test.UseVisualStyleBackColor = true;
            this.b_Test.Click += new System.EventHandler(this.b_Test_Click);
            // 
            // tb_LC
            // 
            this.tb_LC.Location = new System.Drawing.Point(472, 5);
            this.tb_LC.Name = "tb_LC";
            this.tb_LC.Size = new System.Drawing.Size(201, 20);
            this.tb_LC.TabIndex = 52;
            // 
            // l_COI
            // 
            this.l_COI.AutoSize = true;
            this.l_COI.Location = new System.Drawing.Point(9, 294);
            this.l_COI.Name = "l_COI";
            this.l_COI.Size = new System.Drawing.Size(296, 13);
            this.l_COI.TabIndex = 0;
            this.l_COI.Text = "Conversations Of Interest (ex: 192.168.1.20,192.168.254.20):";
            // 
            // tb_COI
            // 
            this.tb_COI.Location = new System.Drawing.Point(12, 310);
            this.tb_COI.Name = "tb_COI";
            this.tb_COI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_COI.Size = new System.Drawing.Size(299, 20);
            this.tb_COI.TabIndex = 30;
            // 
            // cb_COI
            // 
            this.cb_COI.AutoSize = true;
            this.cb_COI.Location = new System.Drawing.Point(317, 313);
            this.cb_COI.Name = "cb_COI";
            this.cb_COI.Size = new System.Drawing.Size(15, 14);
            this.cb_COI.TabIndex = 31;
            this.cb_COI.UseVisualStyleBackColor = true;
            // 
            // cb_SKOI
            // 
            this.cb_SKOI.AutoSize = true;
            this.cb_SKOI.Location = new System.Drawing.Point(317, 461);
            this.cb_SKOI.Name = "cb_SKOI";
            this.cb_SKOI.Size = new System.Drawing.Size(15, 14);
            this.cb_SKOI.TabIndex = 43;
            this.cb_SKOI.UseVisualStyleBackColor = true;
            // 
            // cb_FCRDOI
            // 
            this.cb_FCRDOI.AutoSize = true;
            this.cb_FCRDOI.Location = new System.Drawing.Point(317, 388);
            this.cb_FCRDOI.Name = "cb_FCRDOI";
            this.cb_FCRDOI.Size = new System.Drawing.Size(15, 14);
            this.cb_FCRDOI.TabIndex = 37;
            this.cb_FCRDOI.UseVisualStyleBackColor = true;
            // 
            // cb_IPAOI
            // 
            this.cb_IPAOI.AutoSize = true;
            this.cb_IPAOI.Location = new System.Drawing.Point(317, 206);
            this.cb_IPAOI.Name = "cb_IPAOI";
            this.cb_IPAOI.Size = new System.Drawing.Size(15, 14);
            this.cb_IPAOI.TabIndex = 22;
            this.cb_IPAOI.UseVisualStyleBackColor = true;
            // 
            // cb_NOI
            // 
            this.cb_NOI.AutoSize = true;
            this.cb_NOI.Location = new System.Drawing.Point(317, 351);
            this.cb_NOI.Name = "cb_NOI";
            this.cb_NOI.Size = new System.Drawing.Size(15, 14);
            this.cb_NOI.TabIndex = 34;
            this.cb_NOI.UseVisualStyleBackColor = true;
            // 
            // cb_TCPSPOI
            // 
            this.cb_TCPSPOI.AutoSize = true;
            this.cb_TCPSPOI.Location = new System.Drawing.Point(317, 241);
            this.cb_TCPSPOI.Name = "cb_TCPSPOI";
            this.cb_TCPSPOI.Size = new System.Drawing.Size(15, 14);
            this.cb_TCPSPOI.TabIndex = 25;
            this.cb_TCPSPOI.UseVisualStyleBackColor = true;
            // 
            // cb_UDPSPOI
            // 
            this.cb_UDPSPOI.AutoSize = true;
            this.cb_UDPSPOI.Location = new System.Drawing.Point(317, 277);
            this.cb_UDPSPOI.Name = "cb_UDPSPOI";
            this.cb_UDPSPOI.Size = new System.Drawing.Size(15, 14);
            this.cb_UDPSPOI.TabIndex = 28;
            this.cb_UDPSPOI.UseVisualStyleBackColor = true;
            // 
            // cb_URLOI
            // 
            this.cb_URLOI.AutoSize = true;
            this.cb_URLOI.Location = new System.Drawing.Point(317, 424);
            this.cb_URLOI.Name = "cb_URLOI";
            this.cb_URLOI.Size = new System.Drawing.Size(15, 14);
            this.cb_URLOI.TabIndex = 40;
            this.cb_URLOI.UseVisualStyleBackColor = true;
            // 
            // l_TCPSPTI
            // 
            this.l_TCPSPTI.AutoSize = true;
            this.l_TCPSPTI.Location = new System.Drawing.Point(335, 223);
            this.l_TCPSPTI.Name = "l_TCPSPTI";
            this.l_TCPSPTI.Size = new System.Drawing.Size(146, 13);
            this.l_TCPSPTI.TabIndex = 0;
            this.l_TCPSPTI.Text = "TCP Service Ports To Ignore:";
            // 
            // tb_TCPSPTI
            // 
            this.tb_TCPSPTI.Location = new System.Drawing.Point(338, 238);
            this.tb_TCPSPTI.Name = "tb_TCPSPTI";
            this.tb_TCPSPTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_TCPSPTI.Size = new System.Drawing.Size(335, 20);
            this.tb_TCPSPTI.TabIndex = 26;
            // 
            // l_UDPSPTI
            // 
            this.l_UDPSPTI.AutoSize = true;
            this.l_UDPSPTI.Location = new System.Drawing.Point(335, 259);
            this.l_UDPSPTI.Name = "l_UDPSPTI";
            this.l_UDPSPTI.Size = new System.Drawing.Size(148, 13);
            this.l_UDPSPTI.TabIndex = 0;
            this.l_UDPSPTI.Text = "UDP Service Ports To Ignore:";
            // 
            // tb_UDPSPTI
            // 
            this.tb_UDPSPTI.Location = new System.Drawing.Point(338, 274);
            this.tb_UDPSPTI.Name = "tb_UDPSPTI";
            this.tb_UDPSPTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_UDPSPTI.Size = new System.Drawing.Size(335, 20);
            this.tb_UDPSPTI.TabIndex = 29;
            // 
            // l_FCRDTI
            // 
            this.l_FCRDTI.AutoSize = true;
            this.l_FCRDTI.Location = new System.Drawing.Point(335, 369);
            this.l_FCRDTI.Name = "l_FCRDTI";
            this.l_FCRDTI.Size = new System.Drawing.Size(203, 13);
            this.l_FCRDTI.TabIndex = 0;
            this.l_FCRDTI.Text = "Foreign Country Root Domains To Ignore:";
            // 
            // tb_FCRDTI
            // 
            this.tb_FCRDTI.Location = new System.Drawing.Point(338, 385);
            this.tb_FCRDTI.Name = "tb_FCRDTI";
            this.tb_FCRDTI.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_FCRDTI.Size = new System.Drawing.Size(335, 20);
            this.tb_FCRDTI.TabIndex = 38;
            // 
            // l_IBRaT
            // 
            this.l_IBRaT.AutoSize = true;
            this.l_IBRaT.Location = new System.Drawing.Point(44, 108);
            this.l_IBRaT.Name = "l_IBRaT";
            this.l_IBRaT.Size = new System.Drawing.Size(77, 13);
            this.l_IBRaT.TabIndex = 0;
            this.l_IBRaT.Text = "IBRaT (kbit/s):";
            // 
            // mtb_IBRaT
            // 
            this.mtb_IBRaT.Location = new System.Drawing.Point(47, 124);
            this.mtb_IBRaT.Mask = "0000000000";
            this.mtb_IBRaT.Name = "mtb_IBRaT";
            this.mtb_IBRaT.Size = new System.Drawing.Size(72, 20);
            this.mtb_IBRaT.TabIndex = 8;
            this.mtb_IBRaT.Text = "5";
            // 
            // l_EBRaT
            // 
            this.l_EBRaT.AutoSize = true;
            this.l_EBRaT.Location = new System.Drawing.Point(44, 147);
            this.l_EBRaT.Name = "l_EBRaT";
            this.l_EBRaT.Size = new System.Drawing.Size(81, 13);
            this.l_EBRaT.TabIndex = 0;
            this.l_EBRaT.Text = "EBRaT (kbit/s):";
            // 
            // mtb_EBRaT
            // 
            this.mtb_EBRaT.Location = new System.Drawing.Point(47, 163);
            this.mtb_EBRaT.Mask = "0000000000";
            this.mtb_EBRaT.Name = "mtb_EBRaT";
            this.mtb_EBRaT.Size = new System.Drawing.Size(72, 20);
            this.mtb_EBRaT.TabIndex = 15;
            this.mtb_EBRaT.Text = "5";
            // 
            // l_EPRaT
            // 
            this.l_EPRaT.AutoSize = true;
            this.l_EPRaT.Location = new System.Drawing.Point(278, 147);
            this.l_EPRaT.Name = "l_EPRaT";
            this.l_EPRaT.Size = new System.Drawing.Size(70, 13);
            this.l_EPRaT.TabIndex = 0;
            this.l_EPRaT.Text = "EPRaT (p/s):";
            // 
            // mtb_EPRaT
            // 
            this.mtb_EPRaT.Location = new System.Drawing.Point(281, 163);
            this.mtb_EPRaT.Mask = "0000000000";
            this.mtb_EPRaT.Name = "mtb_EPRaT";
            this.mtb_EPRaT.Size = new System.Drawing.Size(72, 20);
            this.mtb_EPRaT.TabIndex = 18;
            this.mtb_EPRaT.Text = "1";
            // 
            // l_IPRaT
            // 
            this.l_IPRaT.AutoSize = true;
            this.l_IPRaT.Location = new System.Drawing.Point(278, 108);
            this.l_IPRaT.Name = "l_IPRaT";
            this.l_IPRaT.Size = new System.Drawing.Size(66, 13);
            this.l_IPRaT.TabIndex = 0;
            this.l_IPRaT.Text = "IPRaT (p/s):";
            // 
            // mtb_IPRaT
            // 
            this.mtb_IPRaT.Location = new System.Drawing.Point(281, 124);
            this.mtb_IPRaT.Mask = "0000000000";
            this.mtb_IPRaT.Name = "mtb_IPRaT";
            this.mtb_IPRaT.Size = new System.Drawing.Size(72, 20);
            this.mtb_IPRaT.TabIndex = 11;
            this.mtb_IPRaT.Text = "1";
            // 
            // l_EPSeT
            // 
            this.l_EPSeT.AutoSize = true;
            this.l_EPSeT.Location = new System.Drawing.Point(448, 147);
            this.l_EPSeT.Name = "l_EPSeT";
            this.l_EPSeT.Size = new System.Drawing.Size(92, 13);
            this.l_EPSeT.TabIndex = 0;
            this.l_EPSeT.Text = "EPSeT (Packets):";
            // 
            // l_EPReT
            // 
            this.l_EPReT.AutoSize = true;
            this.l_EPReT.Location = new System.Drawing.Point(355, 147);
            this.l_EPReT.Name = "l_EPReT";
            this.l_EPReT.Size = new System.Drawing.Size(93, 13);
            this.l_EPReT.TabIndex = 0;
            this.l_EPReT.Text = "EPReT (Packets):";
            // 
            // l_IPSeT
            // 
            this.l_IPSeT.AutoSize = true;
            this.l_IPSeT.Location = new System.Drawing.Point(448, 108);
            this.l_IPSeT.Name = "l_IPSeT";
            this.l_IPSeT.Size = new System.Drawing.Size(88, 13);
            this.l_IPSeT.TabIndex = 0;
            this.l_IPSeT.Text = "IPSeT (Packets):";
            // 
            // l_IPReT
            // 
            this.l_IPReT.AutoSize = true;
            this.l_IPReT.Location = new System.Drawing.Point(356, 108);
            this.l_IPReT.Name = "l_IPReT";
            this.l_IPReT.Size = new System.Drawing.Size(89, 13);
            this.l_IPReT.TabIndex = 0;
            this.l_IPReT.Text = "IPReT (Packets):";
            // 
            // mtb_EPSeT
            // 
            this.mtb_EPSeT.Location = new System.Drawing.Point(451, 162);
            this.mtb_EPSeT.Mask = "0000000000";
            this.mtb_EPSeT.Name = "mtb_EPSeT";
            this.mtb_EPSeT.Size = new System.Drawing.Size(92, 20);
            this.mtb_EPSeT.TabIndex = 20;
            this.mtb_EPSeT.Text = "25000";
            // 
            // mtb_EPReT
            // 
            this.mtb_EPReT.Location = new System.Drawing.Point(358, 163);
            this.mtb_EPReT.Mask = "0000000000";
            this.mtb_EPReT.Name = "mtb_EPReT";
            this.mtb_EPReT.Size = new System.Drawing.Size(87, 20);
            this.mtb_EPReT.TabIndex = 19;
            this.mtb_EPReT.Text = "25000";
            // 
            // mtb_IPSeT
            // 
            this.mtb_IPSeT.Location = new System.Drawing.Point(451, 124);
            this.mtb_IPSeT.Mask = "0000000000";
            this.mtb_IPSeT.Name = "mtb_IPSeT";
            this.mtb_IPSeT.Size = new System.Drawing.Size(92, 20);
            this.mtb_IPSeT.TabIndex = 13;
            this.mtb_IPSeT.Text = "25000";
            // 
            // mtb_IPReT
            // 
            this.mtb_IPReT.Location = new System.Drawing.Point(359, 124);
            this.mtb_IPReT.Mask = "0000000000";
            this.mtb_IPReT.Name = "mtb_IPReT";
            this.mtb_IPReT.Size = new System.Drawing.Size(86, 20);
            this.mtb_IPReT.TabIndex = 12;
            this.mtb_IPReT.Text = "25000";
            // 
            // l_REOI
            // 
            this.l_REOI.AutoSize = true;
            this.l_REOI.Location = new System.Drawing.Point(10, 481);
            this.l_REOI.Name = "l_REOI";
            this.l_REOI.Size = new System.Drawing.Size(199, 13);
            this.l_REOI.TabIndex = 51;
            this.l_REOI.Text = "Regular Expressions Of Interest (RegEx):";
            // 
            // tb_REOI_1
            // 
            this.tb_REOI_1.Location = new System.Drawing.Point(12, 497);
            this.tb_REOI_1.Name = "tb_REOI_1";
            this.tb_REOI_1.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_REOI_1.Size = new System.Drawing.Size(208, 20);
            this.tb_REOI_1.TabIndex = 45;
            // 
            // tb_REOI_2
            // 
            this.tb_REOI_2.Location = new System.Drawing.Point(226, 497);
            this.tb_REOI_2.Name = "tb_REOI_2";
            this.tb_REOI_2.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_REOI_2.Size = new System.Drawing.Size(213, 20);
            this.tb_REOI_2.TabIndex = 46;
            // 
            // tb_REOI_3
            // 
            this.tb_REOI_3.Location = new System.Drawing.Point(447, 497);
            this.tb_REOI_3.Name = "tb_REOI_3";
            this.tb_REOI_3.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tb_REOI_3.Size = new System.Drawing.Size(226, 20);
            this.tb_REOI_3.TabIndex = 47;
            // 
            // b_Status
            // 
            this.b_Status.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_Status.Location = new System.Drawing.Point(215, 3);
            this.b_Status.Name = "b_Status";
            this.b_Status.Size = new System.Drawing.Size(56, 23);
            this.b_Status.TabIndex = 54;
            this.b_Status.Text = "Status";
            this.b_Status.UseVisualStyleBackColor = true;
            this.b_Status.Click += new System.EventHandler(this.b_Status_Click);
            // 
            // WIPNEMForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(685, 528);
            this.Controls.Add(this.b_Status);
            this.Controls.Add(this.tb_REOI_3);
            this.Controls.Add(this.tb_REOI_2);
            this.Controls.Add(this.tb_REOI_1);
            this.Controls.Add(this.l_REOI);
            this.Controls.Add(this.l_EPRaT);
            this.Controls.Add(this.mtb_EPRaT);
            this.Controls.Add(this.l_IPRaT);
            this.Controls.Add(this.mtb_IPRaT);
            this.Controls.Add(this.l_EPSeT);
            this.Controls.Add(this.l_EPReT);
            this.Controls.Add(this.l_IPSeT);
            this.Controls.Add(this.l_IPReT);
            this.Controls.Add(this.mtb_EPSeT);
            this.Controls.Add(this.mtb_EPReT);
            this.Controls.Add(this.mtb_IPSeT);
            this.Controls.Add(this.mtb_IPReT);
            this.Controls.Add(this.l_EBRaT);
            this.Controls.Add(this.mtb_EBRaT);
            this.Controls.Add(this.l_IBRaT);
            this.Controls.Add(this.mtb_IBRaT);
            this.Controls.Add(this.l_FCRDTI);
            this.Controls.Add(this.tb_FCRDTI);
            this.Controls.Add(this.l_UDPSPTI);
            this.Controls.Add(this.tb_UDPSPTI);
            this.Controls.Add(this.l_TCPSPTI);
            this.Controls.Add(this.tb_TCPSPTI);
            this.Controls.Add(this.cb_URLOI);
            this.Controls.Add(this.cb_UDPSPOI);
            this.Controls.Add(this.cb_TCPSPOI);
            this.Controls.Add(this.cb_NOI);
            this.Controls.Add(this.cb_IPAOI);
            this.Controls.Add(this.cb_FCRDOI);
            this.Controls.Add(this.cb_SKOI);
            this.Controls.Add(this.cb_COI);
            this.Controls.Add(this.l_COI);
            this.Controls.Add(this.tb_COI);
            this.Controls.Add(this.tb_LC);
            this.Controls.Add(this.b_Test);
            this.Controls.Add(this.l_T);
            this.Controls.Add(this.l_MS);
            this.Controls.Add(this.l_LFD);
            this.Controls.Add(this.tb_T);
            this.Controls.Add(this.tb_MS);
            this.Controls.Add(this.tb_LFD);
            this.Controls.Add(this.l_SKTI);
            this.Controls.Add(this.tb_SKTI);
            this.Controls.Add(this.l_URLTI);
            this.Controls.Add(this.tb_URLTI);
            this.Controls.Add(this.b_About);
            this.Controls.Add(this.l_CTI);
            this.Controls.Add(this.tb_CTI);
            this.Controls.Add(this.b_Stop);
            this.Controls.Add(this.b_Exit);
            this.Controls.Add(this.b_Start);
            this.Controls.Add(this.l_UDPSPOI);
            this.Controls.Add(this.l_TCPSPOI);
            this.Controls.Add(this.tb_UDPSPOI);
            this.Controls.Add(this.tb_TCPSPOI);
            this.Controls.Add(this.l_NTI);
            this.Controls.Add(this.l_NOI);
            this.Controls.Add(this.tb_NTI);
            this.Controls.Add(this.tb_NOI);
            this.Controls.Add(this.l_IPATI);
            this.Controls.Add(this.tb_IPATI);
            this.Controls.Add(this.l_URLOI);
            this.Controls.Add(this.tb_URLOI);
            this.Controls.Add(this.l_IPAOI);
            this.Controls.Add(this.tb_IPAOI);
            this.Controls.Add(this.l_FCRDOI);
            this.Controls.Add(this.tb_FCRDOI);
            this.Controls.Add(this.l_SKOI);
            this.Controls.Add(this.tb_SKOI);
            this.Controls.Add(this.l_ECT);
            this.Controls.Add(this.mtb_ECT);
            this.Controls.Add(this.l_ICT);
            this.Controls.Add(this.mtb_ICT);
            this.Controls.Add(this.l_EBSeT);
            this.Controls.Add(this.l_EBReT);
            this.Controls.Add(this.l_IBSeT);
            this.Controls.Add(this.l_IBReT);
            this.Controls.Add(this.mtb_EBSeT);
            this.Controls.Add(this.mtb_EBReT);
            this.Controls.Add(this.mtb_IBSeT);
            this.Controls.Add(this.mtb_IBReT);
            this.Controls.Add(this.cb_IgnoreUDP);
            this.Controls.Add(this.cb_IgnoreTCP);
            this.Controls.Add(this.cb_IgnoreICMP);
            this.Controls.Add(this.l_INN);
            this.Controls.Add(this.tb_INN);
            this.Controls.Add(this.l_IN);
            this.Controls.Add(this.tb_IN);
            this.Controls.Add(this.lb_Status);
            this.Controls.Add(this.cb_LocalIPAs);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WIPNEMForm";
            this.Text = "Windows IP Network Event Monitor (Shareware Edition)";
            this.Load += new System.EventHandler(this.WIPNEMForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
