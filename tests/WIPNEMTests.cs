/*
 * Exercises the WIPNEM monitor form end to end through the Wipnem wrapper. Start opens the form
 * with name=value pairs that later show up in its controls. Type fills controls from
 * semicolon-separated control=value pairs, and Monitor types and then starts capturing.
 * Traffic.Send pushes loopback packets, and WaitForStatus and WaitFor poll the status list or a
 * condition until it holds. The licensed-edition tests switch logging and mail on by writing the
 * form's fields through Set and calling its methods themselves, always after Monitor and before
 * any traffic. MonitoringTests.Reports is shared: LicensedEditionTests reruns its rows that name a
 * kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace WIPNEM.Tests
{
    /// <summary>
    /// Tests the form while it is not monitoring: stored settings, the local address list, the
    /// Status/Control toggle, About, and saving at Exit or Start.
    /// </summary>
    public class SettingsWindowTests
    {
        [Fact]
        public void StartOpensTheShareWareWindowWithTheStoredSettings()
        {
            // The assertions at the end expect IPAOI and I_BRaT to appear in tb_IPAOI and
            // mtb_IBRaT, so these pairs act as stored settings that the form reads when it opens.
            using (Wipnem wipnem = Wipnem.Start("IPAOI=10.77.0.5", "I_BRaT=7"))
            {
                Assert.True(wipnem.Form.Visible);
                Assert.Contains("Windows IP Network Event Monitor (Shareware Edition)", wipnem.MessageBoxes);
                // No licence code is valid here, so the form always starts as the shareware
                // edition and says so in its status list.
                Assert.Contains("Invalid License Code: ", wipnem.Status);
                // Each of these controls is reserved for the licensed edition, so every one must
                // be disabled; the control name doubles as the failure message.
                foreach (string control in new[] { "b_Test", "cb_COI", "cb_URLOI", "tb_LFD", "tb_MS", "tb_T", "tb_SKOI", "tb_SKTI", "tb_REOI_1" })
                {
                    Assert.False(wipnem[control].Enabled, control);
                }
                ComboBox addresses = (ComboBox)wipnem["cb_LocalIPAs"];
                // Every address of this host must be offered; Contains allows the list to hold
                // more items than these.
                foreach (IPAddress address in Dns.GetHostByName(Dns.GetHostName()).AddressList)
                {
                    Assert.Contains(address.ToString(), addresses.Items.Cast<string>());
                }
                Assert.Equal("10.77.0.5", wipnem["tb_IPAOI"].Text);
                Assert.Equal("7", wipnem["mtb_IBRaT"].Text);
            }
        }

        [Fact]
        public void AHostWithTenAddressesOffersTheFirstNine()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                ComboBox addresses = (ComboBox)wipnem["cb_LocalIPAs"];
                // The count is taken first because the expected result is the old count plus nine,
                // meaning the rebuild appends rather than replaces.
                int offered = addresses.Items.Count;
                wipnem.Set("gsLocalHostName", "tenfold.wipnem.test");
                wipnem.Form.WIPNEMBuildLIPATUList();
                // The test host name has ten addresses and only nine are added, so the list takes
                // at most nine addresses from one host.
                Assert.Equal(offered + 9, addresses.Items.Count);
            }
        }

        [Fact]
        public void StatusAndControlToggleBetweenTheSettingsAndTheStatusList()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                // The first click swaps the settings controls for lb_Status and relabels the
                // button, and the second click restores both.
                wipnem.Click("b_Status");
                Assert.True(wipnem["lb_Status"].Visible);
                Assert.False(wipnem["tb_IPAOI"].Visible);
                Assert.Equal("Control", wipnem["b_Status"].Text);
                wipnem.Click("b_Status");
                Assert.False(wipnem["lb_Status"].Visible);
                Assert.True(wipnem["tb_IPAOI"].Visible);
                Assert.Equal("Status", wipnem["b_Status"].Text);
            }
        }

        [Fact]
        public void AboutShowsTheEditionsBox()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                // The start-up box is cleared so that the About box is the only entry and sits at
                // index 0.
                wipnem.MessageBoxes.Clear();
                wipnem.Click("b_About");
                Assert.True(wipnem.WaitFor(() => wipnem.MessageBoxes.Count == 1));
                Assert.Equal("Windows IP Network Event Monitor (Shareware Edition)", wipnem.MessageBoxes[0]);
            }
        }

        [Fact]
        public void ExitSavesEverySettingAndTheNextStartShowsThem()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                // Check boxes take Y; every saved setting is typed here, so the second instance
                // below can check each one.
                wipnem.Type("tb_IPAOI=10.77.0.5;tb_IN=10.0.0.1,10.0.0.254;mtb_IBRaT=7;mtb_IBReT=8;mtb_IBSeT=9;mtb_ICT=11;cb_IgnoreUDP=Y;cb_URLOI=Y;cb_COI=Y");
                wipnem.Click("b_Exit");
            }
            // A bare new Wipnem passes no settings, so anything the form shows must come from what
            // Exit saved.
            using (Wipnem wipnem = new Wipnem())
            {
                Assert.Equal("10.77.0.5", wipnem["tb_IPAOI"].Text);
                Assert.Equal("10.0.0.1,10.0.0.254", wipnem["tb_IN"].Text);
                Assert.Equal(new[] { "7", "8", "9", "11" }, new[] { "mtb_IBRaT", "mtb_IBReT", "mtb_IBSeT", "mtb_ICT" }.Select(box => wipnem[box].Text));
                Assert.True(((CheckBox)wipnem["cb_IgnoreUDP"]).Checked);
                Assert.True(((CheckBox)wipnem["cb_URLOI"]).Checked);
                Assert.True(((CheckBox)wipnem["cb_COI"]).Checked);
                // cb_NOI was never typed, so it must stay unchecked: the save records each box's
                // own state rather than turning every box on.
                Assert.False(((CheckBox)wipnem["cb_NOI"]).Checked);
            }
        }

        [Fact]
        public void StartSavesWhatWasTypedAndMonitorsWithIt()
        {
            using (Wipnem wipnem = Wipnem.Start("IPAOI=10.77.0.5"))
            {
                // Monitor overwrites the IPAOI that Start stored, so the registry values read next
                // can only have come from pressing Start.
                wipnem.Monitor("tb_IPAOI=127.0.0.9;mtb_IBRaT=7");
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WIPNEM\Parameters"))
                {
                    Assert.Equal("127.0.0.9", key.GetValue("IPAOI"));
                    Assert.Equal("7", key.GetValue("I_BRaT"));
                }
                Assert.Equal("127.0.0.9", wipnem["tb_IPAOI"].Text);
                Assert.Contains("Invalid License Code: ", wipnem.Status);
                Assert.True(wipnem.Monitoring);
                Traffic.Send("udp 2 9 5001");
                Assert.True(wipnem.WaitForStatus("encountered an IPA of interest (127.0.0.9)"));
            }
        }
    }

    /// <summary>
    /// Tests what the capture reports in the status list, and how Stop, Exit and the ignore
    /// settings affect it.
    /// </summary>
    public class MonitoringTests
    {
        [Fact]
        public void StopEndsMonitoringOnTheChosenAddress()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                // An empty string types nothing, so monitoring starts with the form's current
                // settings.
                wipnem.Monitor("");
                Assert.True(wipnem.Monitoring);
                Assert.False(wipnem["b_Start"].Enabled);
                wipnem.Click("b_Stop");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring, 1500));
                Assert.True(wipnem["b_Start"].Enabled);
                // After Stop, the first socket slot must be marked inactive and not only the
                // button re-enabled.
                Assert.False(wipnem.Get<bool[]>("gabSocketActive")[0]);
            }
        }

        [Fact]
        public void ExitWhileMonitoringEndsTheCapture()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("");
                wipnem.Click("b_Exit");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring, 1500));
                Assert.False(wipnem.Form.Visible);
            }
        }

        [Fact]
        public void AnUnusableAddressIsReported()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Type("");
                // The address is one this host does not own, so Start has to report it as unusable
                // instead of capturing.
                wipnem["cb_LocalIPAs"].Text = "192.0.2.254";
                wipnem.Click("b_Start");
                Assert.True(wipnem.WaitForStatus("Unable to monitor 192.0.2.254"));
            }
        }

        // settings typed into the form; registry values with no control; traffic; the headline expected
        public static IEnumerable<object[]> Reports = new[]
        {
            new object[] { "IPAOI", "tb_IPAOI=127.0.0.9", "", "udp 2 9 5001", "127.0.0.2 (127.0.0.2) encountered an IPA of interest (127.0.0.9) on a network ()." },
            new object[] { "COI", "tb_COI=127.0.0.2,127.0.0.9", "", "udp 2 9 5001", "encountered a conversation of interest (127.0.0.2, 127.0.0.9)" },
            new object[] { "NOI", "tb_NOI=127.0.0.8,127.0.0.9", "", "udp 2 9 5001", "encountered an IPA within a network of interest (127.0.0.9)" },
            new object[] { "TCPSPOI", "tb_TCPSPOI=500-5002", "", "tcp 2 9 5002", "encountered a TCP service port of interest (SP " },
            new object[] { "UDPSPOI", "tb_UDPSPOI=53,5003", "", "udp 2 9 5003", "encountered a UDP service port of interest (SP " },
            new object[] { "FCRDOI", "tb_FCRDOI=.cz", "", "udp 2 5 5001", "127.0.0.2 (127.0.0.2) encountered a foreign country root domain of interest (.cz)" },
            new object[] { "URLOI", "tb_URLOI=www.xyz.com", "", "udp 2 6 5001", "encountered an URL of interest (www.xyz.com)" },
            new object[] { "SKOI", "tb_SKOI=secretword", "", "udp 2 9 5001 1 the-secretword", "127.0.0.2 (127.0.0.2) external network () keyword search match for secretword." },
            new object[] { "BoP", "mtb_EPSeT=3;mtb_EPRaT=10", "", "udp 2 9 5001 6", "127.0.0.2 (127.0.0.2) exceeded a byte or packet threshold (PS 3) on an external network ()." },
            new object[] { "BoP", "tb_IN=127.0.0.1,127.0.0.255;mtb_IPSeT=3;mtb_IPRaT=10", "", "udp 2 9 5001 6", "exceeded a byte or packet threshold (PS 3) on an internal network (IN0)." },
            new object[] { "SOU", "mtb_ECT=3", "", "udp 2 9,10,11,12,13 5001", "127.0.0.2 (127.0.0.2) appears to be scanning an external network ()." },
            new object[] { "SOU", "tb_IN=127.0.0.1,127.0.0.255;tb_INN=Loopback;mtb_ICT=3", "", "udp 2 9,10,11,12,13 5001", "appears to be scanning an internal network (Loopback)." },
            new object[] { "", "", "E_NOIPA=2", "udp 2,3,4 9 5001", "WIPNEM End of External Network List (list will be reset)" },
            new object[] { "", "tb_IN=127.0.0.1,127.0.0.255", "I_NOIPA=2", "udp 2,3,4 9 5001", "WIPNEM End of Internal Network List (list will be reset)" },
        };

        [Theory]
        [MemberData(nameof(Reports))]
        public void ReportsInTheStatusList(string kind, string settings, string registry, string traffic, string headline)
        {
            // Splitting on ';' with RemoveEmptyEntries turns an empty registry column into no
            // Start arguments at all.
            using (Wipnem wipnem = Wipnem.Start(registry.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                wipnem.Monitor(settings);
                Traffic.Send(traffic);
                // On failure the whole status list is printed, so the missing headline can be
                // compared with what actually arrived.
                Assert.True(wipnem.WaitForStatus(headline), string.Join("\n", wipnem.Status));
            }
        }

        [Fact]
        public void InternalReportsListTheUsersOfTheSource()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("tb_IN=127.0.0.1,127.0.0.255;tb_IPAOI=127.0.0.9;tb_COI=127.0.0.2,127.0.0.9");
                Traffic.Send("udp 2 9 5001");
                Assert.True(wipnem.WaitForStatus("encountered a conversation of interest"));
                string user = Environment.UserName;
                // The expected line has a three-space indent and names the current Windows user
                // for both the source (S) and the destination (D).
                string users = "   " + user + " (S), " + user + " (D)";
                Assert.True(wipnem.WaitFor(() => wipnem.Status.Contains(users)), string.Join("\n", wipnem.Status));
            }
        }

        [Fact]
        public void ByteOrPacketReportsAreCappedAtThreeASource()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("mtb_EPSeT=1");
                // '|' separates sends: nine packets from .2 to .9 with a packet threshold of 1,
                // then one packet to a new peer that could trigger a fourth report.
                Traffic.Send("udp 2 9 5001 9|udp 2 10 6000");
                Func<int> reports = () => wipnem.Status.Count(line => line.Contains("(127.0.0.2) exceeded a byte or packet threshold"));
                Assert.True(wipnem.WaitFor(() => reports() >= 3), string.Join("\n", wipnem.Status));
                // Pumping for a second after the third report gives a fourth one time to arrive;
                // the count must still be exactly three.
                wipnem.Pump(1000);
                Assert.Equal(3, reports());
            }
        }

        [Fact]
        public void ByteRatesAboveFourGigabitsAWindowAreReported()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("mtb_EBReT=536870912;mtb_EBRaT=100000;mtb_EPRaT=1000000");
                Traffic.Send("udp 2 9 5001");
                // The first packet creates conversation row 0, whose received-byte count is then
                // overwritten.
                Assert.True(wipnem.WaitFor(() => wipnem.Get<int>("giE_ConversationListXCount") == 1));
                wipnem.Pump(200);
                // 512 MB received so far: eight times that no longer fits in 32 bits.
                wipnem.Get<uint[,]>("gauE_BytesReceivedList")[0, 0] = 536870912;
                // The second packet makes the program check the rate again with the overwritten
                // count: 536870912 times 8 is 4294967296, one more than uint.MaxValue.
                Traffic.Send("udp 2 9 5001");
                Assert.True(wipnem.WaitForStatus("exceeded a byte or packet threshold (BR 536870912)"), string.Join("\n", wipnem.Status));
            }
        }

        [Fact]
        public void TheReportCapCountsPerSourceNotPerRow()
        {
            using (Wipnem wipnem = Wipnem.Start("E_NOIPA=2"))
            {
                wipnem.Monitor("mtb_EPSeT=2");
                // With room for two sources, .2 sends twelve packets at threshold 2, which uses up
                // its cap of three reports. Then .3 and .4 overflow the list and reset it, and .7
                // sends eight packets. .7 must still be reported, so the cap set by .2 must not
                // carry over to whichever source takes its row.
                Traffic.Send("udp 2 9 5001 12|udp 3,4 9 5001|udp 7 9 5001 8");
                Assert.True(wipnem.WaitForStatus("WIPNEM End of External Network List"));
                Assert.True(wipnem.WaitForStatus("(127.0.0.7) exceeded a byte or packet threshold"), string.Join("\n", wipnem.Status));
            }
        }

        [Fact]
        public void ANewSourceKeepsEveryPeerInItsRow()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("mtb_ECT=3");
                // Three peers meet the scan threshold of 3, and the report must list the first two
                // peers by DIPA.
                Traffic.Send("udp 2 9,10,11 5001");
                Assert.True(wipnem.WaitForStatus("appears to be scanning an external network"), string.Join("\n", wipnem.Status));
                Assert.True(wipnem.WaitForStatus("DIPA 127.0.0.9 (127.0.0.9)"), string.Join("\n", wipnem.Status));
                Assert.True(wipnem.WaitForStatus("DIPA 127.0.0.10 (127.0.0.10)"), string.Join("\n", wipnem.Status));
            }
        }

        [Fact]
        public void AfterAReportTheRowKeepsCountingItsPeer()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("mtb_EPSeT=3;mtb_EPRaT=1");
                Traffic.Send("udp 2 9 5001 6");
                Func<int> peerLines = () => wipnem.Status.Count(line => line.Contains("DP 5001 PR 0 PS 3 BR "));
                // Six packets at a threshold of three give two reports, and each lists the peer
                // with PS 3. The row therefore keeps its peer and counts again from zero after a
                // report.
                Assert.True(wipnem.WaitFor(() => peerLines() == 2), string.Join("\n", wipnem.Status));
            }
        }

        [Fact]
        public void ASecondStartBeginsWithEmptyLists()
        {
            using (Wipnem wipnem = Wipnem.Start("E_NOIPA=2"))
            {
                wipnem.Monitor("");
                Traffic.Send("udp 2,3 9 5001");
                // With E_NOIPA=2, two sources fill the list completely before Stop.
                Assert.True(wipnem.WaitFor(() => wipnem.Get<int>("giE_ConversationListXCount") == 2));
                wipnem.Click("b_Stop");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring, 1500));
                wipnem.Monitor("");
                Traffic.Send("udp 4,5 9 5001");
                // Two more sources would overflow the list if the old rows survived, so no
                // end-of-list report within 1.5 s shows that Start cleared them.
                Assert.False(wipnem.WaitForStatus("End of External Network List", 1500), string.Join("\n", wipnem.Status));
            }
        }

        // what is ignored; the traffic it silences; traffic that is still reported
        [Theory]
        [InlineData("tb_IPATI=127.0.0.1,127.0.0.9", "udp 2 9 5001", "udp 2 10 6000")]
        [InlineData("tb_CTI=127.0.0.9,127.0.0.2", "udp 2 9 5001", "udp 2 10 6000")]
        [InlineData("tb_NTI=127.0.0.8,127.0.0.9", "udp 2 9 5001", "udp 2 10 6000")]
        [InlineData("tb_TCPSPTI=4990-5001", "tcp 2 9 5001", "tcp 2 10 5002")]
        [InlineData("tb_UDPSPTI=5001", "udp 2 9 5001", "udp 2 10 5002")]
        [InlineData("tb_UDPSPTI=0-5001", "udp 2 9 5001", "udp 2 10 5002")]
        [InlineData("tb_TCPSPTI=65000-65535", "tcp 2 9 65535", "tcp 2 10 5002")]
        [InlineData("cb_IgnoreICMP=Y", "icmp 2 9", "udp 2 10 6000")]
        [InlineData("cb_IgnoreTCP=Y", "tcp 2 9 5001", "udp 2 10 6000")]
        [InlineData("cb_IgnoreUDP=Y", "udp 2 9 5001", "tcp 2 10 6000")]
        public void EachIgnoreListSilencesWhatItNames(string ignored, string silenced, string reported)
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("tb_IPAOI=127.0.0.9,127.0.0.10;" + ignored);
                // The silenced traffic is sent first, so once .10 is reported, .9's traffic has
                // already had its chance to be reported.
                Traffic.Send(silenced + "|" + reported);
                Assert.True(wipnem.WaitForStatus("encountered an IPA of interest (127.0.0.10)"));
                Assert.DoesNotContain(wipnem.Status, line => line.Contains("(127.0.0.9)"));
            }
        }

        [Fact]
        public void ARootDomainLongerThanTheHostNameIsNoMatch()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("tb_FCRDOI=.long-root-domain.cz;tb_IPAOI=127.0.0.10");
                Traffic.Send("udp 2 9 5001|udp 2 10 5001");
                Assert.True(wipnem.WaitForStatus("encountered an IPA of interest (127.0.0.10)"));
                Assert.DoesNotContain(wipnem.Status, line => line.Contains("foreign country root domain"));
            }
        }

        [Fact]
        public void UrlsToIgnoreAreLeftOutOfTheConversationList()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Monitor("mtb_ECT=3;tb_URLTI=www.xyz.com");
                Traffic.Send("udp 2 9,6,10 5001");
                Assert.True(wipnem.WaitForStatus("appears to be scanning"));
                Assert.True(wipnem.WaitForStatus("DIPA 127.0.0.9 (127.0.0.9)"), string.Join("\n", wipnem.Status));
                Assert.True(wipnem.WaitForStatus("Estimated aggregate send data transfer rate"), string.Join("\n", wipnem.Status));
                Assert.DoesNotContain(wipnem.Status, line => line.Contains("www.xyz.com"));
            }
        }

        [Fact]
        public void KeywordAndPatternSearchesBehindTheLicenceCheck()
        {
            using (Wipnem wipnem = Wipnem.Start())
            {
                // The licence-only boxes are filled behind the check, as the licensed edition allows.
                wipnem.Type("tb_SKOI=secretword;tb_SKTI=harmless;tb_REOI_1=pass[0-9]+");
                wipnem.Monitor("");
                Traffic.Send("udp 2 9 5001 1 harmless-secretword|udp 2 9 5001 1 the-secretword|udp 2 10 5001 1 pass42");
                Assert.True(wipnem.WaitForStatus("keyword search match for pass[0-9]+."));
                // Only the-secretword may produce a match, so exactly one line counts.
                Assert.Single(wipnem.Status, line => line.Contains("keyword search match for secretword."));
            }
        }
    }

    /// <summary>
    /// The licensed edition's logs and e-mail. No licence code is valid here, so each test
    /// begins behind the check: it sets up the log files or the mail client itself, as the
    /// licensed edition's start would.
    /// </summary>
    public class LicensedEditionTests
    {
        /// <summary>
        /// Rows with an empty kind are the end-of-list reports, which have no log of their own in
        /// Logs.
        /// </summary>
        public static IEnumerable<object[]> Reports = MonitoringTests.Reports.Where(report => (string)report[0] != "");

        /// <summary>
        /// Maps each report kind to its day-log suffix. SOU has no kind tag, so its file is just
        /// the date plus .log.
        /// </summary>
        private static readonly Dictionary<string, string> Logs = new Dictionary<string, string>
        {
            { "IPAOI", "-IPAOI.log" }, { "COI", "-COI.log" }, { "NOI", "-NOI.log" }, { "TCPSPOI", "-TCPSPOI.log" }, { "UDPSPOI", "-UDPSPOI.log" },
            { "FCRDOI", "-FCRDOI.log" }, { "URLOI", "-URLOI.log" }, { "BoP", "-BOP.log" }, { "SOU", ".log" }, { "SKOI", "-SKOI.log" },
        };

        /// <summary>
        /// Deletes any directory left by an earlier run so that stale logs can't satisfy an
        /// assertion. It returns the path without creating it.
        /// </summary>
        private static string Directory(string name)
        {
            string directory = Path.Combine(Path.GetTempPath(), "wipnem-" + name);
            if (System.IO.Directory.Exists(directory)) System.IO.Directory.Delete(directory, true);
            return directory;
        }

        /// <summary>The report's lines in the status list from its headline on, rates left out.</summary>
        private static List<string> ReportLines(Wipnem wipnem, string headline)
        {
            List<string> status = wipnem.Status;
            // FindIndex returns -1 when no line holds the headline, and Skip(-1) then keeps the
            // whole list. Blank lines, rate lines containing kb/s and bare timestamps are dropped.
            return status.Skip(status.FindIndex(line => line.Contains(headline)))
                         .Where(line => line.Trim().Length > 0 && !line.Contains("kb/s") && !DateTime.TryParse(line, out DateTime _)).ToList();
        }

        [Theory]
        [MemberData(nameof(Reports))]
        public void EachReportLandsInItsOwnDayLog(string kind, string settings, string registry, string traffic, string headline)
        {
            string directory = Directory(kind);
            using (Wipnem wipnem = Wipnem.Start(registry.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                wipnem.Monitor("tb_IPAOI=127.0.0.250;" + settings);
                wipnem.Set("gsLogFileDirectory", directory);
                wipnem.Set("gbLogUsingFile", true);
                // The log directory and the file flag must be set before the logs are opened,
                // because the files are created in gsLogFileDirectory.
                wipnem.Form.WIPNEMOpenLogFiles();
                Traffic.Send(traffic);
                Assert.True(wipnem.WaitForStatus(headline));
                // The pause lets the rest of the report follow its headline into the status list
                // and the log before Stop.
                wipnem.Pump(300);
                wipnem.Click("b_Stop");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring));
                DateTime now = DateTime.Now;
                // The name is month-day-year with no zero padding, followed by the kind's suffix
                // from Logs.
                string log = File.ReadAllText(Path.Combine(directory, now.Month + "-" + now.Day + "-" + now.Year + Logs[kind]));
                Assert.Contains(Dns.GetHostName() + ": ", log);
                // Other kinds stop at any IPA of interest line, because those lines belong in the
                // IPAOI log and not in this one.
                foreach (string line in ReportLines(wipnem, headline).TakeWhile(line => kind == "IPAOI" || !line.Contains("IPA of interest")))
                {
                    Assert.Contains(line, log);
                }
                if (kind != "IPAOI")
                {
                    // An opened log that nothing was written to is removed at Stop.
                    Assert.False(File.Exists(Path.Combine(directory, now.Month + "-" + now.Day + "-" + now.Year + "-IPAOI.log")));
                }
            }
        }

        /// <summary>Monitors with the day logs in the directory and sends one packet that carries the keyword.</summary>
        private static Wipnem SendKeyword(string directory, string settings)
        {
            // Returns a started, monitoring instance that the caller must dispose.
            Wipnem wipnem = Wipnem.Start();
            wipnem.Type("tb_SKOI=secretword;" + settings);
            wipnem.Monitor("");
            wipnem.Set("gsLogFileDirectory", directory);
            wipnem.Set("gbLogUsingFile", true);
            wipnem.Form.WIPNEMOpenLogFiles();
            Traffic.Send("udp 2 9 5001 1 the-secretword");
            return wipnem;
        }

        private static string SKOILog(string directory)
        {
            // Single also checks that exactly one SKOI log was written in the directory.
            return File.ReadAllText(System.IO.Directory.GetFiles(directory, "*-SKOI.log").Single());
        }

        [Fact]
        public void TheDataStreamIsLoggedWhenItsListAsksForIt()
        {
            string directory = Directory("stream");
            using (Wipnem wipnem = SendKeyword(directory, "cb_SKOI=Y"))
            {
                Assert.True(wipnem.WaitForStatus("keyword search match for secretword."));
                wipnem.Click("b_Stop");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring));
                string log = SKOILog(directory);
                // cb_SKOI=Y is what asks for the matching stream, so both the banner and the
                // payload text must be in the log.
                Assert.Contains("Portion of matching data stream follows:", log);
                Assert.Contains("the-secretword", log);
            }
        }

        [Fact]
        public void StopDuringAReportKeepsTheProgramAndTheReport()
        {
            string directory = Directory("stop");
            using (Wipnem wipnem = SendKeyword(directory, ""))
            {
                // No messages are pumped, so the capture thread waits at its status line.
                System.Threading.Thread.Sleep(500);
                wipnem.Click("b_Stop");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring));
                // The report must still reach the log even though Stop came while it was being
                // written.
                Assert.Contains("keyword search match for secretword.", SKOILog(directory));
            }
        }

        [Fact]
        public void ExitWhileMonitoringKeepsEveryReport()
        {
            string directory = Directory("exit");
            using (Wipnem wipnem = SendKeyword(directory, ""))
            {
                Assert.True(wipnem.WaitForStatus("keyword search match for secretword."));
                wipnem.Click("b_Exit");
                Assert.True(wipnem.WaitFor(() => !wipnem.Monitoring));
                Assert.Contains("keyword search match for secretword.", SKOILog(directory));
            }
        }

        [Theory]
        [MemberData(nameof(Reports))]
        public void EachReportArrivesByEmail(string kind, string settings, string registry, string traffic, string headline)
        {
            using (SmtpListener smtp = new SmtpListener())
            using (Wipnem wipnem = Wipnem.Start(registry.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                wipnem.Monitor(settings);
                // The sender is WIPNEM at this host; with gbLogUsingEMail set, every report goes
                // to the local SmtpListener through this client.
                wipnem.Set("goMailMessage", new System.Net.Mail.MailMessage("WIPNEM@" + Dns.GetHostName(), "alice@example.org"));
                wipnem.Set("goSmtpClient", new System.Net.Mail.SmtpClient("127.0.0.1"));
                wipnem.Set("gbLogUsingEMail", true);
                Traffic.Send(traffic);
                Assert.True(wipnem.WaitForStatus(headline));
                // The full status headline is taken because the mail subject carries it whole,
                // prefixed by the host name.
                string statusHeadline = wipnem.Status.First(line => line.Contains(headline));
                Assert.True(wipnem.WaitFor(() => smtp.Messages.Count > 0));
                string message = Unfold(smtp.Messages[0]);
                Assert.Contains("Subject: " + Dns.GetHostName() + ": " + statusHeadline, message);
                // Only the first four report lines are checked against the unfolded message,
                // trimmed of their status-list indent.
                foreach (string line in ReportLines(wipnem, headline).Take(4))
                {
                    Assert.Contains(line.Trim(), message);
                }
            }
        }

        [Theory]
        [InlineData("alice@example.org", "alice@example.org")]
        [InlineData("alice", "alice@{host}")]
        public void TestSendsAMessageToTheServerNamedInTheForm(string typed, string recipient)
        {
            using (SmtpListener smtp = new SmtpListener())
            using (Wipnem wipnem = Wipnem.Start())
            {
                wipnem.Type("tb_MS=127.0.0.1;tb_T=" + typed);
                // b_Test is disabled in the shareware edition, so its handler is called by
                // reflection with a null sender.
                typeof(WIPNEMForm).GetMethod("b_Test_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wipnem.Form, new object[] { null, EventArgs.Empty });
                recipient = recipient.Replace("{host}", Dns.GetHostName());
                Assert.True(wipnem.WaitFor(() => smtp.Messages.Count == 1));
                Assert.Equal(new[] { recipient }, smtp.Recipients);
                Assert.Contains("Subject: Test message from WIPNEM", smtp.Messages[0]);
                // A bare user name gets @host appended, and the form writes the completed address
                // back into tb_T.
                Assert.Equal(recipient, wipnem["tb_T"].Text);
            }
        }

        /// <summary>Undoes header folding and quoted-printable soft line breaks.</summary>
        private static string Unfold(string message)
        {
            // Soft line breaks are removed first so that a break inside =3D can't hide it, then
            // folded headers are joined and =3D becomes =.
            return message.Replace("=\r\n", "").Replace("\r\n ", " ").Replace("\r\n\t", " ").Replace("=3D", "=");
        }
    }
}
