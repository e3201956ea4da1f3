using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WIPNEM;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WIPNEM.Tests
{
    /// <summary>
    /// Drives one WIPNEMForm as a user would (typing into its controls, pressing its buttons) on
    /// the test thread, pumping its messages while waiting. Message boxes are closed as they
    /// open and their captions kept.
    /// </summary>
    public sealed class Wipnem : IDisposable
    {
        public readonly WIPNEMForm Form;
        /// <summary>
        /// Captions of the non-WIPNEM forms the timer closed, in the order they were closed.
        /// </summary>
        public readonly List<string> MessageBoxes = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks only while this thread pumps messages, so boxes close only
        /// inside Pump or WaitFor.
        /// </summary>
        private readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };

        /// <summary>Starts the program on a fresh HKLM\SOFTWARE\WIPNEM holding the given values.</summary>
        public static Wipnem Start(params string[] registryValues)
        {
            // The values are cleared rather than the key deleted: Mono's registry keeps deleted
            // keys cached.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WIPNEM\Parameters"))
            {
                foreach (string name in key.GetValueNames())
                {
                    key.DeleteValue(name);
                }
                foreach (string value in registryValues)
                {
                    // The name is the text before the first '=' and the value is all the text
                    // after it, so "A=b=c" stores "b=c" under A. A setting with no '=' is stored
                    // as its own name and value.
                    key.SetValue(value.Split('=')[0], value.Substring(value.IndexOf('=') + 1));
                }
            }
            return new Wipnem();
        }

        /// <summary>Starts the program again on the registry as it stands.</summary>
        public Wipnem()
        {
            Form = new WIPNEMForm();
            closer.Tick += delegate
            {
                // The open forms are copied first, because closing a form takes it out of
                // Application.OpenForms during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!(open is WIPNEMForm))
                    {
                        MessageBoxes.Add(open.Text);
                        open.Close();
                    }
                }
            };
            closer.Start();
            Form.Show();
            // The shareware edition's start ends on its About box.
            WaitFor(() => MessageBoxes.Count > 0 && Application.OpenForms.Cast<Form>().All(open => open is WIPNEMForm));
            // If the About box never appears, the wait simply ends after 5 s, because its result
            // is ignored here.
            Pump(50);
        }

        public T Get<T>(string field)
        {
            // Reads a private instance field by its exact name. A wrong name makes GetField return
            // null, and a wrong T makes the cast throw.
            return (T)typeof(WIPNEMForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Set(string field, object value)
        {
            typeof(WIPNEMForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, value);
        }

        public Control this[string control]
        {
            // Controls are found by their field names, such as "lb_Status" or "b_Start".
            get { return Get<Control>(control); }
        }

        /// <summary>Types "name=text" into each text box, or checks a check box with "name=Y".</summary>
        public void Type(string settings)
        {
            // Settings are separated by ';', and empty entries are dropped. Each setting splits at
            // its first '=', so the text may contain '='. For a check box, any text other than "Y"
            // clears it.
            foreach (string setting in settings.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = setting.Substring(0, setting.IndexOf('='));
                string text = setting.Substring(setting.IndexOf('=') + 1);
                if (this[name] is CheckBox box)
                {
                    box.Checked = text == "Y";
                }
                else
                {
                    this[name].Text = text;
                }
            }
        }

        public void Click(string button)
        {
            ((Button)this[button]).PerformClick();
            // The pump lets messages posted by the click handler run before the test continues.
            Pump(50);
        }

        /// <summary>
        /// Types the settings, chooses 127.0.0.1 and presses Start. Mono's Windows Forms wakes
        /// its message loop through a TCP connection on 127.0.0.1, so that address is ignored
        /// unless the settings name what to ignore themselves.
        /// </summary>
        public void Monitor(string settings)
        {
            // tb_IPATI is typed first, so settings that name tb_IPATI replace the loopback
            // default.
            Type("tb_IPATI=127.0.0.1;" + settings);
            this["cb_LocalIPAs"].Text = "127.0.0.1";
            Click("b_Start");
            // Waits until the form has built gabSocketActive and its first socket is active, but a
            // timeout passes silently.
            WaitFor(() => Get<bool[]>("gabSocketActive") != null && Get<bool[]>("gabSocketActive")[0]);
        }

        public List<string> Status
        {
            // A copy of the list box items, so it doesn't change while a test reads it.
            get { return ((ListBox)this["lb_Status"]).Items.Cast<string>().ToList(); }
        }

        public bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // Polls about every 20 ms. The condition is checked once more after the loop, so one
            // that turns true at the deadline still counts.
            while (!condition() && DateTime.Now < end)
            {
                Pump(20);
            }
            return condition();
        }

        public bool WaitForStatus(string text, int milliseconds = 5000)
        {
            return WaitFor(() => Status.Any(line => line.Contains(text)), milliseconds);
        }

        public void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                // Runs at least once, so Pump(0) still handles pending messages and timer ticks.
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public bool Monitoring
        {
            // Monitoring lasts exactly as long as the form's goThread is alive.
            get { Thread thread = Get<Thread>("goThread"); return thread != null && thread.IsAlive; }
        }

        public void Dispose()
        {
            // Stop is pressed only while the thread runs, and the wait for it to end takes at most
            // 5 s.
            if (Monitoring)
            {
                Click("b_Stop");
                WaitFor(() => !Monitoring);
            }
            closer.Stop();
            Form.Dispose();
            Pump(50);
        }
    }

    /// <summary>Loopback traffic between 127.0.0.x addresses, which all belong to this machine.</summary>
    public static class Traffic
    {
        private static IPAddress Address(string lastOctet)
        {
            return IPAddress.Parse("127.0.0." + lastOctet);
        }

        /// <summary>
        /// Runs "udp|tcp|icmp SOURCES DESTINATIONS PORT [COUNT] [PAYLOAD]", where SOURCES and
        /// DESTINATIONS are last octets separated by commas; several lines are split by '|'.
        /// </summary>
        public static void Send(string script)
        {
            foreach (string line in script.Split('|'))
            {
                // Words are protocol, sources, destinations, port (0 if absent), count (1 if
                // absent) and payload. The payload cannot contain spaces. "udp 1,2 3 5000 2" sends
                // two packets for each of the two pairs, four in all.
                string[] word = line.Trim().Split(' ');
                int port = word.Length > 3 ? int.Parse(word[3]) : 0;
                int count = word.Length > 4 ? int.Parse(word[4]) : 1;
                byte[] payload = Encoding.ASCII.GetBytes(word.Length > 5 ? word[5] : "WIPNEM test");
                foreach (string source in word[1].Split(','))
                {
                    foreach (string destination in word[2].Split(','))
                    {
                        for (int i = 0; i < count; i++)
                        {
                            Packet(word[0], Address(source), new IPEndPoint(Address(destination), port), payload);
                        }
                    }
                }
            }
        }

        private static void Packet(string protocol, IPAddress source, IPEndPoint destination, byte[] payload)
        {
            if (protocol == "udp")
            {
                // The receiver is bound before the send, and Receive blocks until the datagram
                // arrives, so each packet is delivered before the next one goes.
                using (UdpClient receiver = new UdpClient(destination))
                using (UdpClient sender = new UdpClient(new IPEndPoint(source, 0)))
                {
                    sender.Send(payload, payload.Length, destination);
                    receiver.Receive(ref destination);
                }
            }
            else if (protocol == "tcp")
            {
                // The listener must be started before Connect. Accepting completes the handshake,
                // and the accepted connection is closed at once.
                TcpListener listener = new TcpListener(destination);
                listener.Start();
                using (TcpClient client = new TcpClient(new IPEndPoint(source, 0)))
                {
                    client.Connect(destination);
                    listener.AcceptTcpClient().Close();
                }
                listener.Stop();
            }
            else
            {
                using (Socket icmp = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp))
                {
                    byte[] echo = { 8, 0, 0xF7, 0xFD, 0, 1, 0, 1 };
                    // Binding to the source address makes the echo carry that 127.0.0.x sender.
                    icmp.Bind(new IPEndPoint(source, 0));
                    icmp.SendTo(echo, destination);
                }
            }
            // A short gap between packets.
            Thread.Sleep(5);
        }
    }

    /// <summary>A small SMTP server on 127.0.0.1:25 that keeps what it is sent.</summary>
    public sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// Filled on the server thread under a lock on each list, so tests should lock the same
        /// list while reading it.
        /// </summary>
        public readonly List<string> Recipients = new List<string>();
        public readonly List<string> Messages = new List<string>();
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
        private readonly Thread thread;
        /// <summary>
        /// Volatile, so Serve sees the false that Dispose writes from the test thread.
        /// </summary>
        private volatile bool running = true;

        public SmtpListener()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (running)
                {
                    // Polled: Mono here can hang closing a listener that a thread blocks on.
                    if (!listener.Pending())
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        // Replies "250 ok" to every command except QUIT, including each RCPT and
                        // the end of a DATA body.
                        writer.WriteLine("220 localhost");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string command = line.ToUpperInvariant();
                            if (command.StartsWith("RCPT TO:"))
                            {
                                // Keeps the text after "RCPT TO:" with spaces and angle brackets
                                // trimmed, so "RCPT TO:<x>" records "x".
                                lock (Recipients) Recipients.Add(line.Substring(8).Trim(' ', '<', '>'));
                            }
                            if (command == "DATA")
                            {
                                writer.WriteLine("354 go ahead");
                                StringBuilder message = new StringBuilder();
                                // Body lines up to the lone "." are kept as received, each ending
                                // with a newline.
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    message.AppendLine(line);
                                }
                                lock (Messages) Messages.Add(message.ToString());
                            }
                            writer.WriteLine(command == "QUIT" ? "221 bye" : "250 ok");
                            if (command == "QUIT") break;
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
        }

        public void Dispose()
        {
            running = false;
            // An idle loop sees running within about 10 ms, but an open session keeps the thread
            // busy until the client quits or disconnects, so the join waits at most 1 s.
            thread.Join(1000);
            // The listener is stopped only after the thread has had its chance to leave its
            // polling loop.
            listener.Stop();
        }
    }
}
