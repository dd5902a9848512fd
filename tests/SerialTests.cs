/*
 * Drives the serial menu jobs against a Relay: a socat pseudo-terminal pair whose program end
 * appears as /dev/ttyUSB<n> and whose other end is served by Device.exe with the parameters from
 * Relay.par, with one field optionally overwritten. Each test picks that port from the COM menu
 * with Ui.Choose. Ui.Transfer then clicks a send or receive item and pumps messages until the
 * send/receive menu is enabled again. The COM item's background colour is read as the outcome, and
 * each test uses its own port number so that its links cannot collide with another's.
 */
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CDMR_NEU_Kommunikation;
using Xunit;

namespace Tests
{
    /// <summary>The serial jobs against the stand-in relay, from the menu.</summary>
    public class SerialTests
    {
        /// <summary>
        /// Reads the colour the form gives the COM item after a transfer: Green after a completed
        /// transfer and Red after a failure in the tests below.
        /// </summary>
        private static Color PortColour(Form1 form)
        {
            return Ui.Get<ToolStripMenuItem>(form, "comportToolStripMenuItem").BackColor;
        }

        [Fact]
        public void ReceiveParametersShowsTheRelaysValues()
        {
            // The relay's U10> delay of 610 s lies beyond the form's 600 s.
            using (Relay relay = new Relay(40, 38, "61000"))
            {
                Ui.With(form =>
                {
                    Ui.Choose(form, relay.Port);
                    Ui.Transfer(form, "parameterEmpfangenToolStripMenuItem");
                    Assert.Equal(Color.Green, PortColour(form));
                    // 255.3 comes from the relay's package, not from the 253 that the startup file
                    // gave the form.
                    Assert.Equal(255.3m, Ui.Get<NumericUpDown>(form, "num_up_wert").Value);
                    // The control holds the value at its 600 maximum instead of refusing the load.
                    Assert.Equal(600m, Ui.Get<NumericUpDown>(form, "num_up10_ausloesung").Value);
                    Assert.Equal("German", Ui.Get<ComboBox>(form, "cb_sprache").Text);
                    Assert.Equal("N.C.", Ui.Get<ComboBox>(form, "cb_rueckmeldekontakte").Text);
                    Assert.Equal("Trip", Ui.Get<ComboBox>(form, "cb_blockade").Text);
                    Assert.Equal("12345678", Ui.Get<string>(form, "Serial_Number"));

                    // Switching to 3-wire afterwards scales the received 255.3 by √3: 255.3 ×
                    // 1.732 ≈ 442.2.
                    Ui.Get<ComboBox>(form, "cb_messung").SelectedIndex = 0;
                    Assert.InRange(Ui.Get<NumericUpDown>(form, "num_up_wert").Value, 442.1m, 442.3m);
                });
            }
        }

        [Fact]
        public void SendParametersIsKeptByTheRelayAndAnEmptyCodeGoesOutAs0000()
        {
            using (Relay relay = new Relay(41))
            {
                Ui.With(form =>
                {
                    NumericUpDown up = Ui.Get<NumericUpDown>(form, "num_up_wert");
                    Ui.Choose(form, relay.Port);
                    up.Value = 260.5m;
                    // An empty code box is sent as 0000, which field 10 of Parameter_Verify shows.
                    Ui.Get<TextBox>(form, "Code").Text = "";
                    Ui.Transfer(form, "parameterSendenToolStripMenuItem");
                    Assert.Equal(Color.Green, PortColour(form));
                    Assert.Equal("0000", Ui.Get<string>(form, "Parameter_Verify").Split(';')[10]);

                    // The local value is overwritten and then received again, so 260.5 can only
                    // come back if the relay stored it.
                    up.Value = 200m;
                    Ui.Transfer(form, "parameterEmpfangenToolStripMenuItem");
                    Assert.Equal(260.5m, up.Value);
                });
            }
        }

        [Fact]
        public void WrongCodeAgainstTheCodeLockIsRefused()
        {
            // The relay's code field is set to 1234, while the form sends 1111.
            using (Relay relay = new Relay(42, 10, "1234"))
            {
                Ui.With(form =>
                {
                    NumericUpDown up = Ui.Get<NumericUpDown>(form, "num_up_wert");
                    Ui.Choose(form, relay.Port);
                    Ui.Get<TextBox>(form, "Code").Text = "1111";
                    using (Dialogs dialogs = new Dialogs(null))
                    {
                        Ui.Transfer(form, "parameterSendenToolStripMenuItem");
                        // Transfer only waits for the menu, so the test keeps pumping until the
                        // colour turns red.
                        Assert.True(Ui.Pump(() => PortColour(form) == Color.Red));
                        Assert.Single(dialogs.Messages);
                        Assert.StartsWith("Device has Codelock activated", dialogs.Messages[0]);
                    }

                    // A receive afterwards still gives the relay's 255.3, showing that the refused
                    // send changed nothing on the relay.
                    Ui.Transfer(form, "parameterEmpfangenToolStripMenuItem");
                    Assert.Equal(255.3m, up.Value);
                });
            }
        }

        [Fact]
        public void ReceiveEventlogListsTheEvents()
        {
            using (Relay relay = new Relay(43))
            {
                Ui.With(form =>
                {
                    Ui.Choose(form, relay.Port);
                    Ui.Transfer(form, "ereignisspeicherEmpfangenToolStripMenuItem");
                    ListBox list = Ui.Get<ListBox>(form, "listBox1");
                    Assert.True(Ui.Get<Panel>(form, "panel2").Visible);
                    Assert.Equal(100, list.Items.Count);
                    // Entries use comma decimals and padded columns with trailing spaces, and the
                    // tail depends on the event kind, such as Hz/s for event 3 and three degree
                    // values for event 4.
                    Assert.Equal("Event 001: 15.03.2023 09:30:15  U>   trip      50,01Hz  253,5V  230,1V  229,8V  ", list.Items[0]);
                    Assert.Equal("Event 002: 15.03.2023 09:30:17  U>   return    50,00Hz  230,1V  230,2V  229,9V  ", list.Items[1]);
                    Assert.Equal("Event 003: 15.03.2023 10:15:00  RCF> trip      12,34Hz/s", list.Items[2]);
                    Assert.Equal("Event 004: 15.03.2023 10:15:02  Vk>  trip                - 45°     45°      0°  ", list.Items[3]);
                    // An event number the form does not know is listed with that number, and a
                    // zeroed entry is listed as Unused Entry.
                    Assert.Equal("Event 006: 16.03.2023 08:05:00  Unknown Event No. 99", list.Items[5]);
                    Assert.Equal("Event 007: 00.00.2000 00:00:00  Unused Entry", list.Items[6]);
                    Assert.Equal(Color.Green, PortColour(form));
                });
            }
        }

        /// <summary>
        /// The relay is disposed right after the port is chosen, so the link is gone when the
        /// transfer tries to open it.
        /// </summary>
        [Fact]
        public void PortThatFailedToOpenIsUsedOnceItIsBack()
        {
            Ui.With(form =>
            {
                using (Dialogs dialogs = new Dialogs(null))
                {
                    using (Relay relay = new Relay(46))
                    {
                        Ui.Choose(form, relay.Port);
                    }
                    Ui.Transfer(form, "parameterEmpfangenToolStripMenuItem");
                    Assert.Equal(new[] { "Error while opening COM Port!" }, dialogs.Messages);
                    Assert.Equal(Color.Red, PortColour(form));

                    // A new Relay with the same number recreates the link, and the port already
                    // chosen now opens without another message.
                    using (Relay relay = new Relay(46))
                    {
                        Ui.Transfer(form, "parameterEmpfangenToolStripMenuItem");
                        Assert.Single(dialogs.Messages);
                        Assert.Equal(Color.Green, PortColour(form));
                        Assert.Equal(255.3m, Ui.Get<NumericUpDown>(form, "num_up_wert").Value);
                    }
                }
            });
        }

        /// <summary>
        /// Reads exactly count bytes on a separate thread, looping because a read can return fewer
        /// bytes, while the Join limits the wait to 3 s.
        /// </summary>
        private static string Read(FileStream device, int count)
        {
            byte[] sent = new byte[count];
            int read = 0;
            Thread reading = new Thread(() =>
            {
                while (read < sent.Length)
                {
                    read += device.Read(sent, read, sent.Length - read);
                }
            });
            reading.Start();
            Assert.True(reading.Join(3000));
            return System.Text.Encoding.ASCII.GetString(sent);
        }

        [Fact]
        public void NoReplyAbortsWithUAndTheNextReplyIsTakenForTheNextRequest()
        {
            // No device program runs here: the test opens the line's other end itself, one stream
            // to see what the form sends and one to answer.
            using (Relay relay = new Relay(44, device: false))
            using (FileStream device = new FileStream(relay.DeviceEnd, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream reply = new FileStream(relay.DeviceEnd, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                Ui.With(form =>
                {
                    Ui.Choose(form, relay.Port);
                    // With no reply the eventlog request fails, the form has written E and then U,
                    // each ending in a carriage return, and the port turns red.
                    Ui.Transfer(form, "ereignisspeicherEmpfangenToolStripMenuItem");
                    Assert.Equal(Color.Red, PortColour(form));
                    Assert.Equal("E\rU\r", Read(device, 4));

                    // The answer waits for the next receive's 2-byte request and replies with
                    // Relay.par's package followed by FIN, so the form takes the parameters in
                    // that same transfer.
                    Thread answering = new Thread(() =>
                    {
                        byte[] request = new byte[2];
                        // The loop body is empty; the for header does the reading until both bytes
                        // are in.
                        for (int read = 0; read < request.Length; read += device.Read(request, read, request.Length - read)) { }
                        string package = File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Relay.par")).Trim();
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(package + "FIN\r\n");
                        reply.Write(bytes, 0, bytes.Length);
                        reply.Flush();
                    });
                    answering.Start();
                    Ui.Transfer(form, "parameterEmpfangenToolStripMenuItem");
                    Assert.True(answering.Join(3000));
                    Assert.Equal(Color.Green, PortColour(form));
                    Assert.Equal(255.3m, Ui.Get<NumericUpDown>(form, "num_up_wert").Value);
                });
            }
        }
    }
}
