/*
 * A Windows form that exchanges parameter packages and an event log with a device over a serial
 * port, shows them in panels and prints the log to a PDF. Menu handlers turn the COM menu item
 * red, open the port through InitSchnittstelle, set PARAMETER_FLAG or HISTORY_FLAG and write a
 * short command ending in a carriage return. OnScan runs on the port's event thread and gathers
 * bytes into Parameter_Package until "FIN\r\n" arrives. It then picks a branch by those flags and
 * makes every form update through Hauptform. Timer_Abort ends a request whose reply never
 * finishes, and Timer_Send keeps the send/receive menu disabled until it ticks.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using System.IO;
using System.Xml.Schema;

namespace CDMR_NEU_Kommunikation
{
    public partial class Form1 : Form
    {
        // Number of ';'-ended fields in a parameter package; field 10 is the code, 70 the serial number.
        private const int PARAMETER_MAX = 71;
        // Texts of cb_messung's two items (Dreieck first, then Stern).
        private const string Stern = "4-wire";
        private const string Dreieck = "3-wire";
        // The startup file with the standard parameters, next to the executable.
        private const string Startup = "Standardparameter.txt";

        /// <summary>
        /// Replaced whole by each Split in OnScan or InsertStandardParameter, so its length follows
        /// the package text; the PDF reads index 70 and the send handler index 10.
        /// </summary>
        private string[] Parameter = new string[PARAMETER_MAX];
        /// <summary>
        /// Raw reply text that OnScan builds up across DataReceived events; also the text
        /// SendParameter sends and the text read from the startup file.
        /// </summary>
        private string Parameter_Package = "";
        private string Parameter_Package_NoCode = "";
        /// <summary>
        /// Copy of the package just sent, compared with the device's reply while verify is true.
        /// </summary>
        private string Parameter_Verify = "";
        /// <summary>
        /// Fields of an error reply with "Error:" removed, searched for "CodeWrong".
        /// </summary>
        private string[] Par_err;
        private string Serial_Number;
        /// <summary>
        /// Event lines for the PDF: indexes 0 to 49 go on page 1 and 50 to 99 on page 2.
        /// </summary>
        private string[] Ereignisse = new string[100];
        /// <summary>
        /// Set once a parameter reply is shown in the form or the startup file is loaded.
        /// </summary>
        private bool Parameter_Loaded = false;
        /// <summary>
        /// Only when this is true does the print handler build a PDF.
        /// </summary>
        private bool Ereignisspeicher_Loaded = false;
        /// <summary>
        /// Set by ReceiveParameter and SendParameter and cleared by OnScan or Timer_Abort; together
        /// with HISTORY_FLAG it chooses which branch of OnScan handles a finished reply.
        /// </summary>
        private bool PARAMETER_FLAG = false;
        private bool HISTORY_FLAG = false;
        /// <summary>
        /// When true, the next complete parameter reply is checked against Parameter_Verify and is
        /// not put into the form.
        /// </summary>
        private bool verify = false;
        /// <summary>
        /// 1 means the next chunk starts a new package; 0 means it is appended. For example, a
        /// reply split into two chunks: the first replaces Parameter_Package and has no "FIN", so
        /// this becomes 0; the second is appended, "FIN\r\n" is found, and it goes back to 1.
        /// </summary>
        private int reset_array = 1;
        /// <summary>
        /// True only while InsertStandardParameter fills the form.
        /// </summary>
        private bool block_insert_event = false;
        // true until the port object is made in InitSchnittstelle
        private bool boot = true;
        /// <summary>
        /// Set when a port is chosen in the COM menu, so that InitSchnittstelle puts the menu text
        /// onto the existing port object.
        /// </summary>
        private bool port_changed = false;
        private SerialPort Schnittstelle;
        /// <summary>
        /// Holds this form; the serial thread uses it for Invoke and BeginInvoke, because controls
        /// may only be changed on the UI thread.
        /// </summary>
        private Form1 Hauptform;
        // Folder for saved PDFs; empty means the user's Documents folder.
        private string Speicherpfad = "";
        // Wiring type last applied by cb_messung_SelectedIndexChanged.
        private string SternDreieck = "";

        public Form1()
        {
            // The controls must exist before InsertStandardParameter writes into them; the click
            // then shows the parameter panel with its menu item highlighted.
            InitializeComponent();
            Hauptform = this;
            InsertStandardParameter();
            parametrierungToolStripMenuItem.PerformClick();
        }

        /// <summary>
        /// Runs each time the COM menu opens; DropDownClosed clears the items, so ports are not
        /// listed twice.
        /// </summary>
        private void AddCOMPORTS()
        {
            // One item per port of the system; the chosen name becomes the text of the COM menu.
            foreach (string port in SerialPort.GetPortNames())
            {
                comportToolStripMenuItem.DropDownItems.Add(port, null, (s, args) =>
                {
                    comportToolStripMenuItem.Text = port;
                    port_changed = true;
                });
            }
        }

        private void panel1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Lays the scrolling panel out again, which updates its scroll bar and position.
            panel1.PerformLayout();
        }

        /// <summary>
        /// Builds two pages with the same header (title, frame, date/time/serial block and "EVENTS"
        /// heading), then 50 event lines on each page. The user picks a file, and the PDF is saved
        /// and opened there.
        /// </summary>
        private void druckenEreignisspeicherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Ereignisspeicher_Loaded)
            {
                PdfDocument document = new PdfDocument();
                document.Info.Title = "Eventlog CDMRE-100";
                PdfPage page = document.AddPage();
                XGraphics gfx = XGraphics.FromPdfPage(page);
                XFont font = new XFont("Verdana", 16, XFontStyle.Bold);
                gfx.DrawString("Eventlog CDMRE-100", font, XBrushes.Black, new XRect(0, 20, page.Width, 70), XStringFormats.Center);
                Pen pen = new Pen(Brushes.Black, 1.4F);
                gfx.DrawLine(pen, 45, 70, 45, 800);
                gfx.DrawLine(pen, 549, 70, 549, 800);
                gfx.DrawLine(pen, 45, 70, 549, 70);
                gfx.DrawLine(pen, 45, 800, 549, 800);
                font = new XFont("Verdana", 10, XFontStyle.Regular);
                pen = new Pen(Brushes.Black, 1.4F);
                // Tab stops for the header rows, which are label and value pairs separated by
                // '\t'.
                float[] stops = { 100f, 235f, 60f };
                // fmt is the shared XStringFormats.Default instance, so the tab stops and
                // alignment set here also apply to other uses of that default.
                XStringFormat fmt = XStringFormats.Default;
                fmt.SetTabStops(0, stops);
                fmt.Alignment = XStringAlignment.Near;
                fmt.LineAlignment = XLineAlignment.BaseLine;
                gfx.DrawString(String.Format("{0}\t{1}\t{2}\t{3}", "Date:", DateTime.Now.ToString("dd.MM.yyyy"),
                    "Facility:", ".........................."), font, XBrushes.Black, new XRect(50, 75, 0, 0), fmt);
                gfx.DrawString(String.Format("{0}\t{1}\t{2}\t{3}", "Time:", DateTime.Now.ToString("HH:mm:ss"),
                    "Cabinet:", ".........................."), font, XBrushes.Black, new XRect(50, 90, 0, 0), fmt);
                // When no serial number has been received, a dotted blank is printed in its place.
                gfx.DrawString(String.Format("{0}\t{1}\t{2}\t{3}", "Serialnumber:",
                    (Parameter[70] == null) ? "................" : Parameter[70], "................", "..........................")
                    , font, XBrushes.Black, new XRect(50, 105, 0, 0), fmt);
                gfx.DrawLine(pen, 45, 120, 549, 120);
                font = new XFont("Verdana", 13, XFontStyle.Bold);
                gfx.DrawString("EVENTS", font, XBrushes.Black, new XRect(0, 125, page.Width, 15), XStringFormats.Center);
                gfx.DrawLine(pen, 45, 145, 549, 145);
                font = new XFont("Verdana", 10, XFontStyle.Regular);
                stops = new float[] { 180f, 35f, 70f, 60f, 50f, 50f };
                fmt.SetTabStops(0, stops);
                // Event rows start at y=149 and step 13 points, so the 50th row sits at 149+49*13
                // = 786, inside the frame's bottom line at 800.
                int row = 149;
                for (int i = 0; i < 50; i++)
                {
                    // A null entry in Ereignisse leaves its row empty while the row position still
                    // advances.
                    gfx.DrawString(Ereignisse[i], font, XBrushes.Black, new XRect(50, row, 0, 0), fmt);
                    row += 13;
                }
                // Page footers are centered across the page width at y=805, just below the frame.
                gfx.DrawString("Page 1", font, XBrushes.Black, new XRect(0, 805, page.Width, 15), XStringFormats.Center);

                // The second page repeats the first page's layout; page still refers to the first
                // page and only its width is used, for centering.
                gfx = XGraphics.FromPdfPage(document.AddPage());
                font = new XFont("Verdana", 16, XFontStyle.Bold);
                gfx.DrawString("Eventlog CDMRE-100", font, XBrushes.Black, new XRect(0, 20, page.Width, 70), XStringFormats.Center);
                pen = new Pen(Brushes.Black, 1.4F);
                gfx.DrawLine(pen, 45, 70, 45, 800);
                gfx.DrawLine(pen, 549, 70, 549, 800);
                gfx.DrawLine(pen, 45, 70, 549, 70);
                gfx.DrawLine(pen, 45, 800, 549, 800);
                font = new XFont("Verdana", 10, XFontStyle.Regular);
                pen = new Pen(Brushes.Black, 1.4F);
                stops = new float[] { 100f, 235f, 60f };
                fmt = XStringFormats.Default;
                fmt.SetTabStops(0, stops);
                fmt.Alignment = XStringAlignment.Near;
                fmt.LineAlignment = XLineAlignment.BaseLine;
                gfx.DrawString(String.Format("{0}\t{1}\t{2}\t{3}", "Date:", DateTime.Now.ToString("dd.MM.yyyy"),
                    "Facility:", ".........................."), font, XBrushes.Black, new XRect(50, 75, 0, 0), fmt);
                gfx.DrawString(String.Format("{0}\t{1}\t{2}\t{3}", "Time:", DateTime.Now.ToString("HH:mm:ss"),
                    "Cabinet:", ".........................."), font, XBrushes.Black, new XRect(50, 90, 0, 0), fmt);
                gfx.DrawString(String.Format("{0}\t{1}\t{2}\t{3}", "Serialnumber:",
                    (Parameter[70] == null) ? "................" : Parameter[70], "................", "..........................")
                    , font, XBrushes.Black, new XRect(50, 105, 0, 0), fmt);
                gfx.DrawLine(pen, 45, 120, 549, 120);
                font = new XFont("Verdana", 13, XFontStyle.Bold);
                gfx.DrawString("EVENTS", font, XBrushes.Black, new XRect(0, 125, page.Width, 15), XStringFormats.Center);
                gfx.DrawLine(pen, 45, 145, 549, 145);
                font = new XFont("Verdana", 10, XFontStyle.Regular);
                stops = new float[] { 180f, 35f, 70f, 60f, 50f, 50f };
                fmt.SetTabStops(0, stops);
                row = 149;
                // Indexes 50 to 99 fill the second page at the same row positions.
                for (int i = 50; i < 100; i++)
                {
                    gfx.DrawString(Ereignisse[i], font, XBrushes.Black, new XRect(50, row, 0, 0), fmt);
                    row += 13;
                }
                gfx.DrawString("Page 2", font, XBrushes.Black, new XRect(0, 805, page.Width, 15), XStringFormats.Center);

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "PDF|*.pdf";
                dialog.Title = "Save Eventlog";
                dialog.FileName = "Eventlog.pdf";
                
                // The dialog opens in the folder from getSpeicherpfad.
                dialog.InitialDirectory = getSpeicherpfad();

                DialogResult dr = dialog.ShowDialog();

                try
                {
                    // Saves only when the user confirmed with OK; Process.Start then opens the PDF
                    // with the program registered for that file type. An exception from either
                    // call shows the error box.
                    if (dialog.FileName != "" && dr == System.Windows.Forms.DialogResult.OK)
                    {
                        string filename = dialog.FileName;
                        document.Save(filename);
                        System.Diagnostics.Process.Start(filename);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Error while saving!");
                }
            }
            else
            {
                MessageBox.Show("No eventlog loaded!");
            }
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void parameterSendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // checking for empty code input box and setting it to '0000'
            if ((Parameter[10] == "0") || (Parameter[10]=="0000") ||(Parameter[10]==""))
            {
                Parameter[10] = "0000";
            }

            // The COM item starts red; only a matching echo of the sent package in OnScan turns it
            // green. BeginInvoke queues the color change and runs it after this handler returns.
            Hauptform.BeginInvoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Red));
            parametrierungToolStripMenuItem.PerformClick();
            // "Choose COM Port" is the menu text until a port is picked; without a port, nothing
            // is sent and the item goes black.
            if (comportToolStripMenuItem.Text.Trim() != "Choose COM Port")
            {
                CopyParameterFromForm();

                try
                {
                    SendParameter();
                }
                catch (Exception)
                {
                    // The port could not be opened (busy or removed): the port item stays red.
                    MessageBox.Show("Error while opening COM Port!");
                }
                // The menu is disabled even when opening failed; Timer_Send turns it back on at
                // its tick, which blocks a second request from being started at once.
                senden_empfangenToolStripMenuItem.Enabled = false;
                Timer_Send.Enabled = true;
            }
            else
            {
                Hauptform.BeginInvoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Black));
            }
        }

        /// <summary>
        /// Works like the send handler, but writes "P\r" and the reply fills the form because
        /// verify stays false.
        /// </summary>
        private void parameterEmpfangenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hauptform.BeginInvoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Red));
            parametrierungToolStripMenuItem.PerformClick();
            if (comportToolStripMenuItem.Text.Trim() != "Choose COM Port")
            {
                CopyParameterFromForm();

                try
                {
                    ReceiveParameter();
                }
                catch (Exception)
                {
                    // The port could not be opened (busy or removed): the port item stays red.
                    MessageBox.Show("Error while opening COM Port!");
                }
                senden_empfangenToolStripMenuItem.Enabled = false;
                Timer_Send.Enabled = true;
            }
            else
            {
                Hauptform.BeginInvoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Black));
            }
        }

        /// <summary>
        /// Switches to the event panel and asks for the event log; the form's parameters are not
        /// copied first.
        /// </summary>
        private void ereignisspeicherEmpfangenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hauptform.BeginInvoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Red));
            ereignisspeicherToolStripMenuItem.PerformClick();
            if (comportToolStripMenuItem.Text.Trim() != "Choose COM Port")
            {
                try
                {
                    ReceiveHistory();
                }
                catch (Exception)
                {
                    // The port could not be opened (busy or removed): the port item stays red.
                    MessageBox.Show("Error while opening COM Port!");
                }
                senden_empfangenToolStripMenuItem.Enabled = false;
                Timer_Send.Enabled = true;
            }
            else
            {
                Hauptform.BeginInvoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Black));
            }
        }

        private void comportToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
        {
            AddCOMPORTS();
        }

        private void comportToolStripMenuItem_DropDownClosed(object sender, System.EventArgs e)
        {
            comportToolStripMenuItem.DropDownItems.Clear();
        }

        /// <summary>
        /// ResetMenuItemColor runs first, so only the chosen view's menu item stays black with
        /// white text.
        /// </summary>
        private void parametrierungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ParameterPanel();
            ResetMenuItemColor();
            parametrierungToolStripMenuItem.BackColor = Color.Black;
            parametrierungToolStripMenuItem.ForeColor = Color.White;
        }

        private void ereignisspeicherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EreignisPanel();
            ResetMenuItemColor();
            ereignisspeicherToolStripMenuItem.BackColor = Color.Black;
            ereignisspeicherToolStripMenuItem.ForeColor = Color.White;
        }

        private void HideAllPanels()
        {
            panel1.Visible = false;
            panel2.Visible = false;
            panel3.Visible = false;
        }

        private void ParameterPanel()
        {
            // Hiding panels only when panel1 is not already visible keeps repeated clicks from
            // switching panels again.
            if (!panel1.Visible)
            {
                HideAllPanels();
                panel1.Visible = true;
            }
            // The handler ignores its arguments, so passing nulls here only repeats the panel
            // layout.
            panel1_MouseWheel(null, null);
        }

        private void EreignisPanel()
        {
            if (!panel2.Visible)
            {
                HideAllPanels();
                panel2.Visible = true;
            }
        }

        private void ResetMenuItemColor()
        {
            // "Control" names the system control color, which gives the items their normal look
            // again.
            parametrierungToolStripMenuItem.BackColor = Color.FromName("Control");
            parametrierungToolStripMenuItem.ForeColor = Color.Black;
            ereignisspeicherToolStripMenuItem.BackColor = Color.FromName("Control");
            ereignisspeicherToolStripMenuItem.ForeColor = Color.Black;
        }

        private void Timer_Abort_Tick(object sender, EventArgs e)
        {
            // Runs when the reply did not complete in time; "U" is the same code sent for a failed
            // verify, and the port item is set red. The request is over, so its flags are cleared
            // and the next reply is not taken for it.
            Schnittstelle.Write("U" + (char)0xd);
            System.Threading.Thread.Sleep(200);
            Hauptform.Invoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Red));
            Timer_Abort.Enabled = false;
            PARAMETER_FLAG = false;
            HISTORY_FLAG = false;
            verify = false;
        }

        /// <summary>
        /// Ends the lock-out started by a request handler.
        /// </summary>
        private void Timer_Send_Tick(object sender, EventArgs e)
        {
            senden_empfangenToolStripMenuItem.Enabled = true;
            Timer_Send.Enabled = false;
        }

        /// <summary>
        /// Only the first call creates the port, with 57600 baud, 8 data bits, no parity and one
        /// stop bit, RTS on and OnScan attached. That handler is therefore attached once. Later
        /// calls reuse the object and close it before each request. Open throws when the port is
        /// busy or missing, and the menu handlers catch that.
        /// </summary>
        private void InitSchnittstelle()
        {
            if (Schnittstelle != null && Schnittstelle.IsOpen)
            {
                // The buffers are cleared and the port closed before reopening, so leftover bytes
                // from an earlier exchange do not mix into the new reply. A port whose opening
                // failed is closed, and a closed port's buffers cannot be cleared.
                Schnittstelle.DiscardOutBuffer();
                Schnittstelle.DiscardInBuffer();
                Schnittstelle.Close();
            }
            if (boot)
            {
                Schnittstelle = new SerialPort(comportToolStripMenuItem.Text.Trim(), 57600, Parity.None, 8, StopBits.One);
                Schnittstelle.RtsEnable = true;
                Schnittstelle.DataReceived += new SerialDataReceivedEventHandler(OnScan);
                boot = false;
            }
            if ((port_changed == true) && (!boot))
            {
                // The name is changed only after the port is closed above, because SerialPort does
                // not allow renaming an open port.
                Schnittstelle.PortName = comportToolStripMenuItem.Text.Trim();
            }
            Schnittstelle.Open();
        }

        /// <summary>
        /// The port is opened and the flags and timer are set before writing, so that OnScan, which
        /// can run as soon as bytes arrive, sees verify and PARAMETER_FLAG already set.
        /// </summary>
        private void SendParameter()
        {
            InitSchnittstelle();
            Parameter_Verify = Parameter_Package;
            verify = true;
            reset_array = 1;
            Timer_Abort.Enabled = true;
            PARAMETER_FLAG = true;
            Schnittstelle.Write(Parameter_Verify + "N\r");
        }

        private void ReceiveParameter()
        {
            InitSchnittstelle();
            reset_array = 1;
            Timer_Abort.Enabled = true;
            PARAMETER_FLAG = true;
            // Only PARAMETER_FLAG is set, so the finished reply goes into the form unless verify
            // is still true.
            Schnittstelle.Write("P\r");
        }

        private void ReceiveHistory()
        {
            InitSchnittstelle();
            reset_array = 1;
            Timer_Abort.Enabled = true;
            HISTORY_FLAG = true;
            // Only HISTORY_FLAG is set; the reply goes to the history branch of OnScan.
            Schnittstelle.Write("E" + (char)0xd);
        }

        /// <summary>
        /// Reads every byte available in this event into a 2000-byte buffer and decodes it with the
        /// system default encoding. The text is added to the reply being built. Once "FIN\r\n" is
        /// present, the reply is handled as a parameter package, a verify echo or an event log. It
        /// runs on the serial port's thread, so form changes go through Hauptform.Invoke.
        /// </summary>
        private void OnScan(object sender, SerialDataReceivedEventArgs args)
        {
            // Eof notifications carry no data and are skipped.
            if (args.EventType != SerialData.Eof)
            {
                int i = 0;
                byte[] buffer = new byte[2000];
                do
                {
                    buffer[i] = (byte)Schnittstelle.ReadByte(); 
                    i++;
                }
                while (Schnittstelle.BytesToRead > 0);

                // Reset Array, after successful reception
                if (reset_array == 1)
                {
                    Parameter_Package = System.Text.Encoding.Default.GetString(buffer, 0, i);
                }
                else
                {
                    Parameter_Package += System.Text.Encoding.Default.GetString(buffer, 0, i);
                }

                // test if parameter are received and start parsing to parameter array
                if (Parameter_Package.Contains("FIN" + (char)0xd + (char)0xa))
                {
                    reset_array = 1;
                    Timer_Abort.Enabled = false;

                    // When the reply contains an error, its "Error:" marker, NULs and terminator
                    // are removed. A "CodeWrong" field shows the code-lock message, and the
                    // stripped text then passes on to the flag branches below.
                    if (Parameter_Package.Contains("Error:"))
                    {
                        Parameter_Package = Parameter_Package.Replace("Error:", "").Replace("\0", "").Replace("FIN" + (char)0xd + (char)0xa, "");

                        Par_err = Parameter_Package.Split(';');
                        for (int i1 = 0; i1 < Par_err.GetLength(0); i1++)
                        {
                            if (Par_err[i1] == "CodeWrong")
                            {
                                MessageBox.Show("Device has Codelock activated and 'current Code' in the" + (char)0xd + (char)0xa
                                    + "input mask doesn't match the Codelock value!");
                            }
                        }
                    }

                    // Parameter replies are handled only while no event log request is pending.
                    if ((PARAMETER_FLAG == true) && (HISTORY_FLAG == false))
                    {
                        Parameter_Package = Parameter_Package.Replace("\0", "").Replace("FIN" + (char)0xd + (char)0xa, "");

                        // Each field ends with ';', so 71 fields split into 72 entries, the last
                        // one empty.
                        Parameter = Parameter_Package.Split(';');

                        // security fix, just in case parameter are not complete -> prefill with null
                        if (Parameter.Length < PARAMETER_MAX)
                        {
                            Parameter = new string[PARAMETER_MAX];
                        }
                        
                        Serial_Number = Parameter[70];
                        if (verify == true)
                        {
                            // The echo, with NULs and "FIN\r\n" removed, must equal the sent text
                            // exactly. "V\r" is answered on a match and the item goes green;
                            // otherwise "U\r" is sent and it goes red.
                            if (Parameter_Package == Parameter_Verify)
                            {
                                Schnittstelle.Write("V" + (char)0xd);
                                System.Threading.Thread.Sleep(200);
                                Hauptform.Invoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Green));
                            }
                            else
                            {
                                Schnittstelle.Write("U" + (char)0xd);
                                System.Threading.Thread.Sleep(200);
                                Hauptform.Invoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = Color.Red));
                            }
                            PARAMETER_FLAG = false;
                            verify = false;
                            // A verify reply ends here without touching the form, so the values
                            // shown stay as they were sent.
                            return;
                        }
                        // Invoke waits until the UI thread has filled the form, before the flags
                        // below are changed.
                        Hauptform.Invoke((MethodInvoker)(() => InsertParameterIntoForm(false)));
                        PARAMETER_FLAG = false;
                        Parameter_Loaded = true;
                        return;
                    }
                    else if (HISTORY_FLAG == true)
                    {
                        // The log is measured in bytes after encoding again with the default
                        // encoding, once "FIN\r\n" is removed.
                        Parameter_Package = Parameter_Package.Replace("FIN" + (char)0xd + (char)0xa, "");
                        buffer = System.Text.Encoding.Default.GetBytes(Parameter_Package);
             
                        // check if 6 lines of 300 bytes are received
                        if (Hauptform.InvokeRequired && buffer.Length == 300*6)
                        {
                            Hauptform.Invoke((MethodInvoker)(() => InsertHistory(buffer)));
                            Ereignisspeicher_Loaded = true;
                        }
                        HISTORY_FLAG = false; 
                        Hauptform.Invoke((MethodInvoker)(() => comportToolStripMenuItem.BackColor = (buffer.Length == 300*6) ? Color.Green : Color.Red));
                        return;
                    }
                }
                else
                {
                    // Flags or "histoty" events were set but no acknowledge was received
                    reset_array = 0;
                }
            }
        }

        /// <summary>
        /// Sets every combo box to its default index. The nominal-voltage list is rebuilt so that
        /// it holds exactly " 57V" and "230V" before index 1 is chosen.
        /// </summary>
        private void InsertEmptyParameter()
        {
            // Inserts default-values into form

            cb_messung.SelectedIndex = 1;			//ChangeIndex() Messungsart
            cb_rueckmeldekontakte.SelectedIndex = 2;//ChangeIndex() Rückmeldungskontakte
            cb_sprache.SelectedIndex = 1;			//ChangeIndex() Sprache
            cb_zuschaltlogik.SelectedIndex = 1;		//ChangeIndex() Zuschaltlogik
            cb_kurzzeitunterbrechung.SelectedIndex = 1;
            cb_inselnetz_aussenleiter.SelectedIndex = 1;
            cb_drehrichtung.SelectedIndex = 1;
            cb_nennspannung.Items.Clear();
            cb_nennspannung.Items.Insert(0, " 57V");
            cb_nennspannung.Items.Insert(1, "230V");
            cb_nennspannung.SelectedIndex = 1;
            Code.Text = "0000";
            cb_blockade.SelectedIndex = 0;
            cb_upp.SelectedIndex = 1;
            cb_up.SelectedIndex = 1;
            cb_umm.SelectedIndex = 1;
            cb_um.SelectedIndex = 1;
            cb_up10.SelectedIndex = 1;
            cb_fpp.SelectedIndex = 1;
            cb_fp.SelectedIndex = 1;
            cb_fmm.SelectedIndex = 1;
            cb_fm.SelectedIndex = 1;
            cb_dfdt.SelectedIndex = 1;
            cb_vk.SelectedIndex = 1;
            cb_vk_sensitivity.SelectedIndex = 0;
        }

        private void InsertStandardParameter()
        {
            block_insert_event = true;
            // BaseDirectory ends with a path separator, so the file name can be added directly.
            string std_filename = AppDomain.CurrentDomain.BaseDirectory + Startup;
            try
            {
                // The defaults are written first, so they stay in the form whenever the file is
                // missing or cannot be read; that exception is swallowed.
                InsertEmptyParameter();
                StreamReader sr = new StreamReader(std_filename);
                Parameter_Package = "";

                while (!sr.EndOfStream)
                {
                    // Lines are joined without separators, so each field in the file has to carry
                    // its own ending ';'.
                    Parameter_Package += sr.ReadLine();
                }
                sr.Close();

                Parameter = Parameter_Package.Split(';');
                InsertParameterIntoForm(true);
                Parameter_Loaded = true;
            }
            catch (Exception)
            {
            }
            // Cleared after the try block, so the flag is reset whether or not the file loaded.
            block_insert_event = false;
        }
    }
}
