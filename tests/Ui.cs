using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CDMR_NEU_Kommunikation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives Form1 as a user does; its private members are reached by reflection.</summary>
    internal static class Ui
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static Ui()
        {
            // On Mono, xunit's AppDomain has a base directory without the separator at its end that
            // the program's start (BaseDirectory + file name) expects, as .NET Framework gives it.
            AppDomain domain = AppDomain.CurrentDomain;
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", Private).GetValue(domain);
            setup.ApplicationBase = domain.BaseDirectory.TrimEnd('/') + "/";
        }

        private static Form1 Open()
        {
            Form1 form = new Form1();
            form.Show();
            Pump(() => false, 300);
            return form;
        }

        /// <summary>Opens a Form1 as Program does, uses it, and closes it, which releases its port.</summary>
        public static void With(Action<Form1> use)
        {
            Form1 form = Open();
            try
            {
                use(form);
            }
            finally
            {
                form.Close();
            }
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, Private).SetValue(owner, value);
        }

        public static void Click(Form1 form, string item)
        {
            Get<ToolStripMenuItem>(form, item).PerformClick();
        }

        /// <summary>Runs the message loop of this thread until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int milliseconds = 8000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
            return until();
        }

        /// <summary>Chooses the port from the COM menu as it lists the system's ports.</summary>
        public static void Choose(Form1 form, string port)
        {
            ToolStripMenuItem com = Get<ToolStripMenuItem>(form, "comportToolStripMenuItem");
            com.ShowDropDown();
            com.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == port).PerformClick();
            com.HideDropDown();
            Assert.Equal(port, com.Text);
            Assert.Empty(com.DropDownItems);
        }

        /// <summary>Clicks a send/receive item and waits until the menu comes back.</summary>
        public static void Transfer(Form1 form, string item)
        {
            Click(form, item);
            Assert.True(Pump(() => Get<ToolStripMenuItem>(form, "senden_empfangenToolStripMenuItem").Enabled));
        }

        public static string PdfText(string path)
        {
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string text = pdftotext.StandardOutput.ReadToEnd();
            pdftotext.WaitForExit();
            return text;
        }
    }

    /// <summary>
    /// Answers the dialogs that open while it runs, from a timer on the UI thread (Mono's dialogs are
    /// forms): a message box is read and closed, a save dialog gets the file name and Save.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
        private readonly HashSet<Form> answered = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();
        public int SaveDialogs;

        public Dialogs(string saveAs)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1) && answered.Add(f)).ToList())
                {
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(dialog));
                        dialog.BeginInvoke((MethodInvoker)dialog.Close);
                    }
                    else
                    {
                        SaveDialogs++;
                        List<Control> controls = All(dialog).ToList();
                        controls.OfType<ComboBox>().First(c => c.Text.EndsWith(".pdf")).Text = saveAs;
                        controls.OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
                    }
                }
            };
            timer.Start();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// A pseudo-terminal pair from socat, its program end linked as /dev/ttyUSB&lt;n&gt;, and the
    /// stand-in relay on the other end unless there is to be none; its package has value in the
    /// given field (10 is the code).
    /// </summary>
    internal sealed class Relay : IDisposable
    {
        public readonly string Port;
        public readonly string DeviceEnd;
        private readonly List<Process> processes = new List<Process>();

        public Relay(int n, int field = 10, string value = "0000", bool device = true)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Port = "/dev/ttyUSB" + n;
            DeviceEnd = Path.Combine(Path.GetTempPath(), "relay" + n);
            Unlink();
            Start("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + DeviceEnd);
            Assert.True(Ui.Pump(() => File.Exists(Port) && File.Exists(DeviceEnd), 5000));
            if (device)
            {
                string[] fields = File.ReadAllText(Path.Combine(bin, "Relay.par")).Trim().Split(';');
                fields[field] = value;
                string parameters = Path.Combine(Path.GetTempPath(), "relay" + n + ".par");
                File.WriteAllText(parameters, string.Join(";", fields));
                Start("mono", "\"" + Path.Combine(bin, "Device.exe") + "\" " + DeviceEnd + " " + parameters + " \"" + Path.Combine(bin, "Relay.events") + "\"");
            }
        }

        private void Start(string program, string arguments)
        {
            processes.Add(Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }));
        }

        public void Dispose()
        {
            foreach (Process process in processes)
            {
                try
                {
                    process.Kill();
                }
                catch (Exception) when (process.HasExited)
                {
                    // It ended by itself, as the relay does once socat's end of its line is gone.
                }
                process.WaitForExit();
            }
            Unlink();
        }

        /// <summary>socat leaves its links behind when it is killed.</summary>
        private void Unlink()
        {
            File.Delete(Port);
            File.Delete(DeviceEnd);
        }
    }
}
