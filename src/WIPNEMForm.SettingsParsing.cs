/*
 * Turns the form's raw text settings into the typed fields the rest of the form reads: address and
 * mask pair tables, text item lists, per-port flag arrays for TCP and UDP, numeric thresholds with
 * defaults, Y/N switches mirrored into booleans, three compiled regular expressions and the file
 * and e-mail logging switches. Each block reads one gs string field and writes the matching array,
 * count, gu number or gb flag, so the strings must be filled before the call and the parsed fields
 * read after it. Every list splits on comma, colon or semicolon, and an empty token ends that list
 * early.
 */
using System;

namespace WIPNEM
{
	public partial class WIPNEMForm : System.Windows.Forms.Form
	{
		// WIPNEMParseRuntimeVariables
		public void WIPNEMParseRuntimeVariables()
		{
			// iPos counts tokens within a pair list, so even positions fill column 0 and odd
			// positions column 1; iPortNo1 and iPortNo2 hold the two ends of a port range.
			int iPos;
			int iPortNo1;
			int iPortNo2;

			// The count is reset and the array replaced, so a repeated call never keeps entries
			// from an earlier run.
			giCOI_ListCount = 0;
			if (gsCOI.Length > 0)
			{
				iPos=0;
				gauCOI_List = new uint[gciCOI_ListMaximum, 2];
				foreach (string sSubStr in gsCOI.Split(new char[] { ',', ':', ';' }))
				{
					if (iPos%2 == 0)
					{
						if (sSubStr.Length > 0)
						{
							gauCOI_List[giCOI_ListCount, 0] = WIPNEMConvertIPAStringToUINT(sSubStr);
						}
						else
						{
							// An empty token stops the whole list, and later tokens are never
							// read. Two separators in a row or a trailing separator produce one.
							break;
						}
					}
					else
					{
						if (sSubStr.Length > 0)
						{
							gauCOI_List[giCOI_ListCount, 1] = WIPNEMConvertIPAStringToUINT(sSubStr);

							// The row is counted only once its second value is stored. A first
							// value with no partner is written to the array but left outside the
							// count.
							if (giCOI_ListCount < gciCOI_ListMaximum)
							{
								giCOI_ListCount += 1;
							}
						}
						else
						{
							break;
						}
					}
					iPos += 1;
				}
			}
			else
			{
				// With no setting, a one-row placeholder keeps the field non-null, while the count
				// of zero marks the list as empty.
				gauCOI_List = new uint[1, 2];
			}

			// Y, y, T, t and 1 mean on; any other text, including an empty string, becomes N. The
			// string is rewritten to its canonical letter and mirrored into gbCOI_IPIL, so a
			// second call gives the same result.
			if (gsCOI_IPIL == "Y" || gsCOI_IPIL == "y" || gsCOI_IPIL == "T" || gsCOI_IPIL == "t" || gsCOI_IPIL == "1")
			{
				gsCOI_IPIL = "Y";
				gbCOI_IPIL = true;
			}
			else
			{
				gsCOI_IPIL = "N";
				gbCOI_IPIL = false;
			}

			if (gsCOI_IPIM == "Y" || gsCOI_IPIM == "y" || gsCOI_IPIM == "T" || gsCOI_IPIM == "t" || gsCOI_IPIM == "1")
			{
				gsCOI_IPIM = "Y";
				gbCOI_IPIM = true;
			}
			else
			{
				gsCOI_IPIM = "N";
				gbCOI_IPIM = false;
			}

			// The CTI list uses the same pair parsing as the COI list, into gauCTI_List with its
			// own maximum.
			giCTI_ListCount = 0;
			if (gsCTI.Length > 0)
			{
				iPos=0;
				gauCTI_List = new uint[gciCTI_ListMaximum, 2];
				foreach (string sSubStr in gsCTI.Split(new char[] { ',', ':', ';' }))
				{
					if (iPos%2 == 0)
					{
						if (sSubStr.Length > 0)
						{
							gauCTI_List[giCTI_ListCount, 0] = WIPNEMConvertIPAStringToUINT(sSubStr);
						}
						else
						{
							break;
						}
					}
					else
					{
						if (sSubStr.Length > 0)
						{
							gauCTI_List[giCTI_ListCount, 1] = WIPNEMConvertIPAStringToUINT(sSubStr);

							if (giCTI_ListCount < gciCTI_ListMaximum)
							{
								giCTI_ListCount += 1;
							}
						}
						else
						{
							break;
						}
					}
					iPos += 1;
				}
			}
			else
			{
				gauCTI_List = new uint[1, 2];
			}

			// Each numeric threshold falls back to a built-in default when its setting is empty.
			if (gsE_BRaT.Length == 0)
			{
				guE_BRaT = 1;
			}
			else
			{
				// System.Convert.ToUInt32 throws FormatException for non-numeric text and
				// OverflowException for negative or too large values. The exception leaves this
				// method, so no later setting gets parsed.
				guE_BRaT = System.Convert.ToUInt32(gsE_BRaT);
			}

			if (gsE_BReT.Length == 0)
			{
				guE_BReT = 10000000;
			}
			else
			{
				guE_BReT = System.Convert.ToUInt32(gsE_BReT);
			}

			if (gsE_BSeT.Length == 0)
			{
				guE_BSeT = 1000000;
			}
			else
			{
				guE_BSeT = System.Convert.ToUInt32(gsE_BSeT);
			}

			if (gsE_CT.Length == 0)
			{
				guE_CT = 128;
			}
			else
			{
				guE_CT = System.Convert.ToUInt32(gsE_CT);
			}
			// Whether it comes from the default of 128 or from the setting, a value above
			// gciE_ConversationListYMaximum is cut down to that maximum.
			if (guE_CT > gciE_ConversationListYMaximum)
			{
				guE_CT = gciE_ConversationListYMaximum;
			}

			if (gsE_NOIPA.Length == 0)
			{
				guE_NOIPA = 16384;
			}
			else
			{
				guE_NOIPA = System.Convert.ToUInt32(gsE_NOIPA);
			}
			// guE_NOIPA is clamped the same way, against gciE_ConversationListXMaximum.
			if (guE_NOIPA > gciE_ConversationListXMaximum)
			{
				guE_NOIPA = gciE_ConversationListXMaximum;
			}

			if (gsE_PRaT.Length == 0)
			{
				guE_PRaT = 1;
			}
			else
			{
				guE_PRaT = System.Convert.ToUInt32(gsE_PRaT);
			}

			if (gsE_PReT.Length == 0)
			{
				guE_PReT = 25000;
			}
			else
			{
				guE_PReT = System.Convert.ToUInt32(gsE_PReT);
			}

			if (gsE_PSeT.Length == 0)
			{
				guE_PSeT = 25000;
			}
			else
			{
				guE_PSeT = System.Convert.ToUInt32(gsE_PSeT);
			}

			giFCRDOI_ListCount = 0;
			if (gsFCRDOI.Length > 0)
			{
				gasFCRDOI_List = new string[256];
				// Each non-empty token is stored as text with no conversion, in a fixed 256-slot
				// array.
				foreach (string sSubStr in gsFCRDOI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gasFCRDOI_List[giFCRDOI_ListCount] = sSubStr;

						if (giFCRDOI_ListCount < 256)
						{
							giFCRDOI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
				// A first item of "!" sets the count back to zero, so the list counts as empty
				// although its items stay in the array. For example "!,abc" yields no entries.
				if (giFCRDOI_ListCount > 0 && gasFCRDOI_List[0] == "!")
				{
					giFCRDOI_ListCount = 0;
				}
			}
			else
			{
				// The one-slot placeholder keeps the field non-null when the setting is empty.
				gasFCRDOI_List = new string[1];
			}

			if (gsFCRDOI_IPIL == "Y" || gsFCRDOI_IPIL == "y" || gsFCRDOI_IPIL == "T" || gsFCRDOI_IPIL == "t" || gsFCRDOI_IPIL == "1")
			{
				gsFCRDOI_IPIL = "Y";
				gbFCRDOI_IPIL = true;
			}
			else
			{
				gsFCRDOI_IPIL = "N";
				gbFCRDOI_IPIL = false;
			}

			if (gsFCRDOI_IPIM == "Y" || gsFCRDOI_IPIM == "y" || gsFCRDOI_IPIM == "T" || gsFCRDOI_IPIM == "t" || gsFCRDOI_IPIM == "1")
			{
				gsFCRDOI_IPIM = "Y";
				gbFCRDOI_IPIM = true;
			}
			else
			{
				gsFCRDOI_IPIM = "N";
				gbFCRDOI_IPIM = false;
			}

			// These three switches keep only the normalised Y or N string and get no boolean here.
			if (gsIgnoreICMP == "Y" || gsIgnoreICMP == "y" || gsIgnoreICMP == "T" || gsIgnoreICMP == "t" || gsIgnoreICMP == "1")
			{
				gsIgnoreICMP = "Y";
			}
			else
			{
				gsIgnoreICMP = "N";
			}

			if (gsIgnoreTCP == "Y" || gsIgnoreTCP == "y" || gsIgnoreTCP == "T" || gsIgnoreTCP == "t" || gsIgnoreTCP == "1")
			{
				gsIgnoreTCP = "Y";
			}
			else
			{
				gsIgnoreTCP = "N";
			}

			if (gsIgnoreUDP == "Y" || gsIgnoreUDP == "y" || gsIgnoreUDP == "T" || gsIgnoreUDP == "t" || gsIgnoreUDP == "1")
			{
				gsIgnoreUDP = "Y";
			}
			else
			{
				gsIgnoreUDP = "N";
			}

			// The I_ thresholds repeat the E_ ones above with the same defaults, except guI_NOIPA,
			// whose default is 512 instead of 16384.
			if (gsI_BRaT.Length == 0)
			{
				guI_BRaT = 1;
			}
			else
			{
				guI_BRaT = System.Convert.ToUInt32(gsI_BRaT);
			}

			if (gsI_BReT.Length == 0)
			{
				guI_BReT = 10000000;
			}
			else
			{
				guI_BReT = System.Convert.ToUInt32(gsI_BReT);
			}

			if (gsI_BSeT.Length == 0)
			{
				guI_BSeT = 1000000;
			}
			else
			{
				guI_BSeT = System.Convert.ToUInt32(gsI_BSeT);
			}

			if (gsI_CT.Length == 0)
			{
				guI_CT = 128;
			}
			else
			{
				guI_CT = System.Convert.ToUInt32(gsI_CT);
			}
			// The count is capped at the internal conversation table's Y maximum.
			if (guI_CT > gciI_ConversationListYMaximum)
			{
				guI_CT = gciI_ConversationListYMaximum;
			}

			// Internal networks use the same pair parsing and also fill gasI_NetworkNameList row
			// for row.
			giI_NetworkListCount = 0;
			if (gsI_Networks.Length > 0)
			{
				iPos=0;
				gauI_NetworkList = new uint[gciNetworkListMaximum, 2];
				gasI_NetworkNameList = new string[gciNetworkListMaximum];
				foreach (string sSubStr in gsI_Networks.Split(new char[] { ',', ':', ';' }))
				{
					if (iPos%2 == 0)
					{
						if (sSubStr.Length > 0)
						{
							gauI_NetworkList[giI_NetworkListCount, 0] = WIPNEMConvertIPAStringToUINT(sSubStr);
							// Each row first gets a default name built from its index, so row 0 is
							// "IN0" and row 2 is "IN2". The name is set when the first value of
							// the pair is read.
							gasI_NetworkNameList[giI_NetworkListCount] = "IN" + giI_NetworkListCount;
						}
						else
						{
							break;
						}
					}
					else
					{
						if (sSubStr.Length > 0)
						{
							gauI_NetworkList[giI_NetworkListCount, 1] = WIPNEMConvertIPAStringToUINT(sSubStr);

							if (giI_NetworkListCount < gciNetworkListMaximum)
							{
								giI_NetworkListCount += 1;
							}
						}
						else
						{
							break;
						}
					}
					iPos += 1;
				}

				// Names are applied only when networks are present, and by position: the first
				// name replaces "IN0", the second "IN1", and so on. With three networks and names
				// "Office,Lab", row 2 keeps "IN2". Names are single tokens, not pairs, and their
				// count is kept apart from the network count.
				giI_NetworkNameListCount = 0;
				if (gsI_NetworkNames.Length > 0)
				{
					foreach (string sSubStr in gsI_NetworkNames.Split(new char[] { ',', ':', ';' }))
					{
						if (sSubStr.Length > 0)
						{
							gasI_NetworkNameList[giI_NetworkNameListCount] = sSubStr;

							if (giI_NetworkNameListCount < gciNetworkListMaximum)
							{
								giI_NetworkNameListCount += 1;
							}
						}
						else
						{
							break;
						}
					}
				}
			}
			else
			{
				// Both arrays get one-slot placeholders so neither is null when no networks are
				// set.
				gauI_NetworkList = new uint[1, 2];
				gasI_NetworkNameList = new string[1];
			}

			if (gsI_NOIPA.Length == 0)
			{
				guI_NOIPA = 512;
			}
			else
			{
				guI_NOIPA = System.Convert.ToUInt32(gsI_NOIPA);
			}
			// guI_NOIPA is capped at the internal table's X maximum.
			if (guI_NOIPA > gciI_ConversationListXMaximum)
			{
				guI_NOIPA = gciI_ConversationListXMaximum;
			}

			if (gsI_PRaT.Length == 0)
			{
				guI_PRaT = 1;
			}
			else
			{
				guI_PRaT = System.Convert.ToUInt32(gsI_PRaT);
			}

			if (gsI_PReT.Length == 0)
			{
				guI_PReT = 25000;
			}
			else
			{
				guI_PReT = System.Convert.ToUInt32(gsI_PReT);
			}

			if (gsI_PSeT.Length == 0)
			{
				guI_PSeT = 25000;
			}
			else
			{
				guI_PSeT = System.Convert.ToUInt32(gsI_PSeT);
			}

			if (gsIPAOI_IPIL == "Y" || gsIPAOI_IPIL == "y" || gsIPAOI_IPIL == "T" || gsIPAOI_IPIL == "t" || gsIPAOI_IPIL == "1")
			{
				gsIPAOI_IPIL = "Y";
				gbIPAOI_IPIL = true;
			}
			else
			{
				gsIPAOI_IPIL = "N";
				gbIPAOI_IPIL = false;
			}

			if (gsIPAOI_IPIM == "Y" || gsIPAOI_IPIM == "y" || gsIPAOI_IPIM == "T" || gsIPAOI_IPIM == "t" || gsIPAOI_IPIM == "1")
			{
				gsIPAOI_IPIM = "Y";
				gbIPAOI_IPIM = true;
			}
			else
			{
				gsIPAOI_IPIM = "N";
				gbIPAOI_IPIM = false;
			}

			// IPAOI and IPATI hold single addresses rather than pairs, one per token, each
			// converted by WIPNEMConvertIPAStringToUINT.
			giIPAOI_ListCount = 0;
			if (gsIPAOI.Length > 0)
			{
				gauIPAOI_List = new uint[gciIPAOI_ListMaximum];
				foreach (string sSubStr in gsIPAOI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gauIPAOI_List[giIPAOI_ListCount] = WIPNEMConvertIPAStringToUINT(sSubStr);

						if (giIPAOI_ListCount < gciIPAOI_ListMaximum)
						{
							giIPAOI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				gauIPAOI_List = new uint[1];
			}

			giIPATI_ListCount = 0;
			if (gsIPATI.Length > 0)
			{
				gauIPATI_List = new uint[gciIPATI_ListMaximum];
				foreach (string sSubStr in gsIPATI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gauIPATI_List[giIPATI_ListCount] = WIPNEMConvertIPAStringToUINT(sSubStr);

						if (giIPATI_ListCount < gciIPATI_ListMaximum)
						{
							giIPATI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				gauIPATI_List = new uint[1];
			}

			// Logging is switched on only with a valid license code; otherwise both channels are
			// forced off, whatever the directory and mail settings hold.
			if (gbLicenseCodeValid == true)
			{
				if (gsLogFileDirectory.Length == 0)
				{
					gbLogUsingFile = false;
				}
				else
				{
					gbLogUsingFile = true;
				}

				// E-mail needs both a mail server and a recipient; if either one is empty, it is
				// disabled.
				if (gsMailServer.Length == 0 || gsTo.Length == 0)
				{
					gbLogUsingEMail = false;
				}
				else
				{
					gbLogUsingEMail = true;
				}
			}
			else
			{
				gbLogUsingEMail = false;
				gbLogUsingFile = false;
			}

			if (gsNOI_IPIL == "Y" || gsNOI_IPIL == "y" || gsNOI_IPIL == "T" || gsNOI_IPIL == "t" || gsNOI_IPIL == "1")
			{
				gsNOI_IPIL = "Y";
				gbNOI_IPIL = true;
			}
			else
			{
				gsNOI_IPIL = "N";
				gbNOI_IPIL = false;
			}

			if (gsNOI_IPIM == "Y" || gsNOI_IPIM == "y" || gsNOI_IPIM == "T" || gsNOI_IPIM == "t" || gsNOI_IPIM == "1")
			{
				gsNOI_IPIM = "Y";
				gbNOI_IPIM = true;
			}
			else
			{
				gsNOI_IPIM = "N";
				gbNOI_IPIM = false;
			}

			// The NOI and NTI tables follow the same rules as the COI list: two tokens per row,
			// stopping at an empty token.
			giNOI_ListCount = 0;
			if (gsNOI.Length > 0)
			{
				iPos=0;
				gauNOI_List = new uint[gciNOI_ListMaximum, 2];
				foreach (string sSubStr in gsNOI.Split(new char[] { ',', ':', ';' }))
				{
					if (iPos%2 == 0)
					{
						if (sSubStr.Length > 0)
						{
							gauNOI_List[giNOI_ListCount, 0] = WIPNEMConvertIPAStringToUINT(sSubStr);
						}
						else
						{
							break;
						}
					}
					else
					{
						if (sSubStr.Length > 0)
						{
							gauNOI_List[giNOI_ListCount, 1] = WIPNEMConvertIPAStringToUINT(sSubStr);

							if (giNOI_ListCount < gciNOI_ListMaximum)
							{
								giNOI_ListCount += 1;
							}
						}
						else
						{
							break;
						}
					}
					iPos += 1;
				}
			}
			else
			{
				gauNOI_List = new uint[1, 2];
			}

			giNTI_ListCount = 0;
			if (gsNTI.Length > 0)
			{
				iPos=0;
				gauNTI_List = new uint[gciNTI_ListMaximum, 2];
				foreach (string sSubStr in gsNTI.Split(new char[] { ',', ':', ';' }))
				{
					if (iPos%2 == 0)
					{
						if (sSubStr.Length > 0)
						{
							// Dotted addresses, converted as for the Networks Of Interest.
							gauNTI_List[giNTI_ListCount, 0] = WIPNEMConvertIPAStringToUINT(sSubStr);
						}
						else
						{
							break;
						}
					}
					else
					{
						if (sSubStr.Length > 0)
						{
							gauNTI_List[giNTI_ListCount, 1] = WIPNEMConvertIPAStringToUINT(sSubStr);

							if (giNTI_ListCount < gciNTI_ListMaximum)
							{
								giNTI_ListCount += 1;
							}
						}
						else
						{
							break;
						}
					}
					iPos += 1;
				}
			}
			else
			{
				gauNTI_List = new uint[1, 2];
			}

			// The three patterns are compiled on every call. The Regex constructor throws
			// ArgumentException for an invalid pattern, which stops all the parsing below.
			greREOI_1 = new System.Text.RegularExpressions.Regex(gsREOI_1);
			greREOI_2 = new System.Text.RegularExpressions.Regex(gsREOI_2);
			greREOI_3 = new System.Text.RegularExpressions.Regex(gsREOI_3);

			// The same Y/N normalisation as above, kept as a string only.
			if (gsReportSPU == "Y" || gsReportSPU == "y" || gsReportSPU == "T" || gsReportSPU == "t" || gsReportSPU == "1")
			{
				gsReportSPU = "Y";
			}
			else
			{
				gsReportSPU = "N";
			}

			if (gsResolveIPAs == "Y" || gsResolveIPAs == "y" || gsResolveIPAs == "T" || gsResolveIPAs == "t" || gsResolveIPAs == "1")
			{
				gsResolveIPAs = "Y";
			}
			else
			{
				gsResolveIPAs = "N";
			}

			if (gsResolveUsernames == "Y" || gsResolveUsernames == "y" || gsResolveUsernames == "T" || gsResolveUsernames == "t" || gsResolveUsernames == "1")
			{
				gsResolveUsernames = "Y";
			}
			else
			{
				gsResolveUsernames = "N";
			}

			if (gsSKOI_IPIL == "Y" || gsSKOI_IPIL == "y" || gsSKOI_IPIL == "T" || gsSKOI_IPIL == "t" || gsSKOI_IPIL == "1")
			{
				gsSKOI_IPIL = "Y";
				gbSKOI_IPIL = true;
			}
			else
			{
				gsSKOI_IPIL = "N";
				gbSKOI_IPIL = false;
			}

			if (gsSKOI_IPIM == "Y" || gsSKOI_IPIM == "y" || gsSKOI_IPIM == "T" || gsSKOI_IPIM == "t" || gsSKOI_IPIM == "1")
			{
				gsSKOI_IPIM = "Y";
				gbSKOI_IPIM = true;
			}
			else
			{
				gsSKOI_IPIM = "N";
				gbSKOI_IPIM = false;
			}

			// SKOI is sized by gciSKOI_ListMaximum, whereas SKTI, FCRDOI and the URL lists use a
			// fixed 256 slots.
			giSKOI_ListCount = 0;
			if (gsSKOI.Length > 0)
			{
				gasSKOI_List = new string[gciSKOI_ListMaximum];

				foreach (string sSubStr in gsSKOI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gasSKOI_List[giSKOI_ListCount] = sSubStr;

						if (giSKOI_ListCount < gciSKOI_ListMaximum)
						{
							giSKOI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
				// A leading "!" empties the list, as for FCRDOI.
				if (giSKOI_ListCount > 0 && gasSKOI_List[0] == "!")
				{
					giSKOI_ListCount = 0;
				}
			}
			else
			{
				gasSKOI_List = new string[1];
			}

			// SKTI is parsed like FCRDOI, including the "!" rule.
			giSKTI_ListCount = 0;
			if (gsSKTI.Length > 0)
			{
				gasSKTI_List = new string[256];
				foreach (string sSubStr in gsSKTI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gasSKTI_List[giSKTI_ListCount] = sSubStr;

						if (giSKTI_ListCount < 256)
						{
							giSKTI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
				if (giSKTI_ListCount > 0 && gasSKTI_List[0] == "!")
				{
					giSKTI_ListCount = 0;
				}
			}
			else
			{
				gasSKTI_List = new string[1];
			}

			// Each port list becomes one flag per port number, indexed directly by the port, plus
			// a count of flags set.
			giTCPSPOI_Count = 0;
			if (gsTCPSPOI.Length > 0)
			{
				// The array covers ports 0 to gciTCP_SP_ListMaximum minus 1, and any port outside
				// that range is dropped.
				gabTCPSPOI = new bool[gciTCP_SP_ListMaximum];
				for (iPortNo1 = 0; iPortNo1 < gciTCP_SP_ListMaximum; iPortNo1++)
				{
					gabTCPSPOI[iPortNo1] = false;
				}

				foreach (string sSubStr in gsTCPSPOI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						// A hyphen after the first character marks a range. A leading hyphen, as
						// in "-5", goes to the single-port path, where -5 fails the bounds check
						// and is dropped.
						if (sSubStr.IndexOf("-") > 0)
						{
							iPortNo1=-1;
							iPortNo2=0;
							// The first part becomes the start and each later part overwrites the
							// end, so "10-20" covers 10 to 20 and "1-2-3" covers 1 to 3. An empty
							// part, as in "5-", makes Convert.ToInt32 throw FormatException.
							foreach (string sPortNo in sSubStr.Split(new Char[] {'-'}))
							{
								if (iPortNo1 == -1)
								{
									iPortNo1 = System.Convert.ToInt32(sPortNo);
								}
								else
								{
									iPortNo2 = System.Convert.ToInt32(sPortNo);
								}
							}
							// Both ends must be in range or the whole range is skipped. A start
							// above the end, such as "20-10", passes this check but sets nothing,
							// because the loop below never runs.
							if(iPortNo1 > -1 && iPortNo1 < gciTCP_SP_ListMaximum && iPortNo2 > -1 && iPortNo2 < gciTCP_SP_ListMaximum)
							{
								// The count rises once for every port set, even one already set by
								// an earlier token, so "80,79-81" counts 80 twice.
								// "80,443,1000-1002" gives five flags and a count of 5.
								for (; iPortNo1 <= iPortNo2; iPortNo1++)
								{
									gabTCPSPOI[iPortNo1] = true;
									giTCPSPOI_Count++;
								}
							}
						}
						else
						{
							// The signed bounds check runs before the unsigned conversion used as
							// the index, so a negative number is dropped before that conversion is
							// reached.
							if(System.Convert.ToInt32(sSubStr) > -1 && System.Convert.ToInt32(sSubStr) < gciTCP_SP_ListMaximum)
							{
								gabTCPSPOI[System.Convert.ToUInt32(sSubStr)] = true;
								giTCPSPOI_Count++;
							}
						}
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				gabTCPSPOI = new bool[1];
			}

			if (gsTCPSPOI_IPIL == "Y" || gsTCPSPOI_IPIL == "y" || gsTCPSPOI_IPIL == "T" || gsTCPSPOI_IPIL == "t" || gsTCPSPOI_IPIL == "1")
			{
				gsTCPSPOI_IPIL = "Y";
				gbTCPSPOI_IPIL = true;
			}
			else
			{
				gsTCPSPOI_IPIL = "N";
				gbTCPSPOI_IPIL = false;
			}

			if (gsTCPSPOI_IPIM == "Y" || gsTCPSPOI_IPIM == "y" || gsTCPSPOI_IPIM == "T" || gsTCPSPOI_IPIM == "t" || gsTCPSPOI_IPIM == "1")
			{
				gsTCPSPOI_IPIM = "Y";
				gbTCPSPOI_IPIM = true;
			}
			else
			{
				gsTCPSPOI_IPIM = "N";
				gbTCPSPOI_IPIM = false;
			}

			// TCPSPTI repeats the TCPSPOI parsing, on its own array and count.
			giTCPSPTI_Count = 0;
			if (gsTCPSPTI.Length > 0)
			{
				gabTCPSPTI = new bool[gciTCP_SP_ListMaximum];
				for (iPortNo1 = 0; iPortNo1 < gciTCP_SP_ListMaximum; iPortNo1++)
				{
					gabTCPSPTI[iPortNo1] = false;
				}

				foreach (string sSubStr in gsTCPSPTI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						if (sSubStr.IndexOf("-") > 0)
						{
							iPortNo1=-1;
							iPortNo2=0;
							foreach (string sPortNo in sSubStr.Split(new Char[] {'-'}))
							{
								if (iPortNo1 == -1)
								{
									iPortNo1 = System.Convert.ToInt32(sPortNo);
								}
								else
								{
									iPortNo2 = System.Convert.ToInt32(sPortNo);
								}
							}
							if(iPortNo1 > -1 && iPortNo1 < gciTCP_SP_ListMaximum && iPortNo2 > -1 && iPortNo2 < gciTCP_SP_ListMaximum)
							{
								for (; iPortNo1 <= iPortNo2; iPortNo1++)
								{
									gabTCPSPTI[iPortNo1] = true;
									giTCPSPTI_Count++;
								}
							}
						}
						else
						{
							if(System.Convert.ToInt32(sSubStr) > -1 && System.Convert.ToInt32(sSubStr) < gciTCP_SP_ListMaximum)
							{
								gabTCPSPTI[System.Convert.ToUInt32(sSubStr)] = true;
								giTCPSPTI_Count++;
							}
						}
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				gabTCPSPTI = new bool[1];
			}

			// The UDP lists repeat the TCP parsing, bounded by gciUDP_SP_ListMaximum.
			giUDPSPOI_Count = 0;
			if (gsUDPSPOI.Length > 0)
			{
				gabUDPSPOI = new bool[gciUDP_SP_ListMaximum];
				for (iPortNo1 = 0; iPortNo1 < gciUDP_SP_ListMaximum; iPortNo1++)
				{
					gabUDPSPOI[iPortNo1] = false;
				}

				foreach (string sSubStr in gsUDPSPOI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						if (sSubStr.IndexOf("-") > 0)
						{
							iPortNo1=-1;
							iPortNo2=0;
							foreach (string sPortNo in sSubStr.Split(new Char[] {'-'}))
							{
								if (iPortNo1 == -1)
								{
									iPortNo1 = System.Convert.ToInt32(sPortNo);
								}
								else
								{
									iPortNo2 = System.Convert.ToInt32(sPortNo);
								}
							}
							if(iPortNo1 > -1 && iPortNo1 < gciUDP_SP_ListMaximum && iPortNo2 > -1 && iPortNo2 < gciUDP_SP_ListMaximum)
							{
								for (; iPortNo1 <= iPortNo2; iPortNo1++)
								{
									gabUDPSPOI[iPortNo1] = true;
									giUDPSPOI_Count++;
								}
							}
						}
						else
						{
							if(System.Convert.ToInt32(sSubStr) > -1 && System.Convert.ToInt32(sSubStr) < gciUDP_SP_ListMaximum)
							{
								gabUDPSPOI[System.Convert.ToUInt32(sSubStr)] = true;
								giUDPSPOI_Count++;
							}
						}
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				gabUDPSPOI = new bool[1];
			}

			if (gsUDPSPOI_IPIL == "Y" || gsUDPSPOI_IPIL == "y" || gsUDPSPOI_IPIL == "T" || gsUDPSPOI_IPIL == "t" || gsUDPSPOI_IPIL == "1")
			{
				gsUDPSPOI_IPIL = "Y";
				gbUDPSPOI_IPIL = true;
			}
			else
			{
				gsUDPSPOI_IPIL = "N";
				gbUDPSPOI_IPIL = false;
			}

			if (gsUDPSPOI_IPIM == "Y" || gsUDPSPOI_IPIM == "y" || gsUDPSPOI_IPIM == "T" || gsUDPSPOI_IPIM == "t" || gsUDPSPOI_IPIM == "1")
			{
				gsUDPSPOI_IPIM = "Y";
				gbUDPSPOI_IPIM = true;
			}
			else
			{
				gsUDPSPOI_IPIM = "N";
				gbUDPSPOI_IPIM = false;
			}

			// UDPSPTI is parsed the same way as UDPSPOI.
			giUDPSPTI_Count = 0;
			if (gsUDPSPTI.Length > 0)
			{
				gabUDPSPTI = new bool[gciUDP_SP_ListMaximum];
				for (iPortNo1 = 0; iPortNo1 < gciUDP_SP_ListMaximum; iPortNo1++)
				{
					gabUDPSPTI[iPortNo1] = false;
				}

				foreach (string sSubStr in gsUDPSPTI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						if (sSubStr.IndexOf("-") > 0)
						{
							iPortNo1=-1;
							iPortNo2=0;
							foreach (string sPortNo in sSubStr.Split(new Char[] {'-'}))
							{
								if (iPortNo1 == -1)
								{
									iPortNo1 = System.Convert.ToInt32(sPortNo);
								}
								else
								{
									iPortNo2 = System.Convert.ToInt32(sPortNo);
								}
							}
							if(iPortNo1 > -1 && iPortNo1 < gciUDP_SP_ListMaximum && iPortNo2 > -1 && iPortNo2 < gciUDP_SP_ListMaximum)
							{
								for (; iPortNo1 <= iPortNo2; iPortNo1++)
								{
									gabUDPSPTI[iPortNo1] = true;
									giUDPSPTI_Count++;
								}
							}
						}
						else
						{
							if(System.Convert.ToInt32(sSubStr) > -1 && System.Convert.ToInt32(sSubStr) < gciUDP_SP_ListMaximum)
							{
								gabUDPSPTI[System.Convert.ToUInt32(sSubStr)] = true;
								giUDPSPTI_Count++;
							}
						}
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				gabUDPSPTI = new bool[1];
			}

			// The URL lists are kept as raw text in fixed 256-slot arrays, with the same "!" rule
			// as the other text lists.
			giURLOI_ListCount = 0;
			if (gsURLOI.Length > 0)
			{
				gasURLOI_List = new string[256];
				foreach (string sSubStr in gsURLOI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gasURLOI_List[giURLOI_ListCount] = sSubStr;

						if (giURLOI_ListCount < 256)
						{
							giURLOI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
				if (giURLOI_ListCount > 0 && gasURLOI_List[0] == "!")
				{
					giURLOI_ListCount = 0;
				}
			}
			else
			{
				gasURLOI_List = new string[1];
			}

			if (gsURLOI_IPIL == "Y" || gsURLOI_IPIL == "y" || gsURLOI_IPIL == "T" || gsURLOI_IPIL == "t" || gsURLOI_IPIL == "1")
			{
				gsURLOI_IPIL = "Y";
				gbURLOI_IPIL = true;
			}
			else
			{
				gsURLOI_IPIL = "N";
				gbURLOI_IPIL = false;
			}

			if (gsURLOI_IPIM == "Y" || gsURLOI_IPIM == "y" || gsURLOI_IPIM == "T" || gsURLOI_IPIM == "t" || gsURLOI_IPIM == "1")
			{
				gsURLOI_IPIM = "Y";
				gbURLOI_IPIM = true;
			}
			else
			{
				gsURLOI_IPIM = "N";
				gbURLOI_IPIM = false;
			}

			giURLTI_ListCount = 0;
			if (gsURLTI.Length > 0)
			{
				gasURLTI_List = new string[256];
				foreach (string sSubStr in gsURLTI.Split(new char[] { ',', ':', ';' }))
				{
					if (sSubStr.Length > 0)
					{
						gasURLTI_List[giURLTI_ListCount] = sSubStr;

						if (giURLTI_ListCount < 256)
						{
							giURLTI_ListCount += 1;
						}
					}
					else
					{
						break;
					}
				}
				// A leading "!" disables URLTI as well, leaving its items in the array but outside
				// the count.
				if (giURLTI_ListCount > 0 && gasURLTI_List[0] == "!")
				{
					giURLTI_ListCount = 0;
				}
			}
			else
			{
				gasURLTI_List = new string[1];
			}
		}
	}
}
