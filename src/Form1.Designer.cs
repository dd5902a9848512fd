using System.Drawing;
using System.Windows.Forms;

namespace CDMR_NEU_Kommunikation
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.comportToolStripMenuItem = new ToolStripMenuItem("Choose COM Port");
            this.parameterSendenToolStripMenuItem = new ToolStripMenuItem("Send parameters", null, this.parameterSendenToolStripMenuItem_Click);
            this.parameterEmpfangenToolStripMenuItem = new ToolStripMenuItem("Receive parameters", null, this.parameterEmpfangenToolStripMenuItem_Click);
            this.ereignisspeicherEmpfangenToolStripMenuItem = new ToolStripMenuItem("Receive eventlog", null, this.ereignisspeicherEmpfangenToolStripMenuItem_Click);
            this.senden_empfangenToolStripMenuItem = new ToolStripMenuItem("Send/Receive", null, this.parameterSendenToolStripMenuItem,
                this.parameterEmpfangenToolStripMenuItem, this.ereignisspeicherEmpfangenToolStripMenuItem);
            this.parametrierungToolStripMenuItem = new ToolStripMenuItem("Parameterisation", null, this.parametrierungToolStripMenuItem_Click);
            this.ereignisspeicherToolStripMenuItem = new ToolStripMenuItem("Eventlog", null, this.ereignisspeicherToolStripMenuItem_Click);
            this.druckenToolStripMenuItem = new ToolStripMenuItem("Print parameters", null, this.druckenToolStripMenuItem_Click);
            this.druckenEreignisspeicherToolStripMenuItem = new ToolStripMenuItem("Print eventlog", null, this.druckenEreignisspeicherToolStripMenuItem_Click);
            this.beendenToolStripMenuItem = new ToolStripMenuItem("Exit", null, this.beendenToolStripMenuItem_Click);
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.listBox1 = new ListBox();
            this.Timer_Abort = new Timer(this.components);
            this.Timer_Send = new Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.comportToolStripMenuItem, this.senden_empfangenToolStripMenuItem, this.parametrierungToolStripMenuItem,
                this.ereignisspeicherToolStripMenuItem, this.druckenToolStripMenuItem, this.druckenEreignisspeicherToolStripMenuItem,
                this.beendenToolStripMenuItem});
            this.comportToolStripMenuItem.DropDownOpening += new System.EventHandler(this.comportToolStripMenuItem_DropDownOpening);
            this.comportToolStripMenuItem.DropDownClosed += new System.EventHandler(this.comportToolStripMenuItem_DropDownClosed);
            //
            // Timer_Abort, Timer_Send: a whole reply (1805 bytes at 57600 baud) takes about 0.3 s
            //
            this.Timer_Abort.Interval = 1500;
            this.Timer_Abort.Tick += new System.EventHandler(this.Timer_Abort_Tick);
            this.Timer_Send.Interval = 2000;
            this.Timer_Send.Tick += new System.EventHandler(this.Timer_Send_Tick);
            //
            // panel1: parameters
            //
            this.panel1.AutoScroll = true;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.MouseWheel += new MouseEventHandler(this.panel1_MouseWheel);
            this.cb_messung = Auswahl(Dreieck, Stern);
            this.cb_messung.SelectedIndexChanged += new System.EventHandler(this.cb_messung_SelectedIndexChanged);
            this.num_sperrzeit = Zahl(900, 2);
            this.cb_rueckmeldekontakte = Auswahl("N.C.", "N.O.", "OFF");
            this.cb_sprache = Auswahl("English", "German");
            this.cb_blockade = Auswahl("Off", "Trip", "ConnectNO", "ConnectNC");
            this.cb_zuschaltlogik = Auswahl("ON", "OFF");
            this.cb_kurzzeitunterbrechung = Auswahl("ON", "OFF");
            this.cb_inselnetz_aussenleiter = Auswahl("ON", "OFF");
            this.cb_inselnetz_aussenleiter.SelectedIndexChanged += new System.EventHandler(this.cb_inselnetz_aussenleiter_SelectedIndexChanged);
            this.cb_drehrichtung = Auswahl("ON", "OFF");
            this.cb_nennspannung = Auswahl(" 57V", "230V");
            this.Code = new TextBox();
            this.Code.MaxLength = 4;
            Zeile(10, "Mains", this.cb_messung);
            Zeile(37, "Blocktime [s]", this.num_sperrzeit);
            Zeile(64, "Auxiliary contacts", this.cb_rueckmeldekontakte);
            Zeile(91, "Language", this.cb_sprache);
            Zeile(118, "Blocking", this.cb_blockade);
            Zeile(145, "fU logic", this.cb_zuschaltlogik);
            Zeile(172, "Shortbreak KU", this.cb_kurzzeitunterbrechung);
            Zeile(199, "Isolated network LL", this.cb_inselnetz_aussenleiter);
            Zeile(226, "Phase sequence", this.cb_drehrichtung);
            Zeile(253, "Nominal voltage", this.cb_nennspannung);
            Zeile(280, "Code", this.Code);

            Zeile(320, "", Titel("Trip"), Titel("Trip value"), Titel("Hysteresis"), Titel("Delay [s]"), Titel("Return [s]"));
            Zeile(345, "U>   Overvoltage 1", this.cb_up = Auswahl("ON", "OFF"), this.num_up_wert = Zahl(1000, 2),
                this.num_up_hysterese = Zahl(1000, 2), this.num_up_ausloesung = Zahl(600, 2), this.num_up_rueckfall = Zahl(600, 2));
            Zeile(372, "U>>  Overvoltage 2", this.cb_upp = Auswahl("ON", "OFF"), this.num_upp_wert = Zahl(1000, 2),
                this.num_upp_hysterese = Zahl(1000, 2), this.num_upp_ausloesung = Zahl(600, 2), this.num_upp_rueckfall = Zahl(600, 2));
            Zeile(399, "U<   Undervoltage 1", this.cb_um = Auswahl("ON", "OFF"), this.num_um_wert = Zahl(1000, 2),
                this.num_um_hysterese = Zahl(1000, 2), this.num_um_ausloesung = Zahl(600, 2), this.num_um_rueckfall = Zahl(600, 2));
            Zeile(426, "U<<  Undervoltage 2", this.cb_umm = Auswahl("ON", "OFF"), this.num_umm_wert = Zahl(1000, 2),
                this.num_umm_hysterese = Zahl(1000, 2), this.num_umm_ausloesung = Zahl(600, 2), this.num_umm_rueckfall = Zahl(600, 2));
            Zeile(453, "U10> 10 min average", this.cb_up10 = Auswahl("ON", "OFF"), this.num_up10_wert = Zahl(1000, 2),
                this.num_up10_hysterese = Zahl(1000, 2), this.num_up10_ausloesung = Zahl(600, 2), this.num_up10_rueckfall = Zahl(600, 2));
            Zeile(480, "f>   Overfrequency 1", this.cb_fp = Auswahl("ON", "OFF"), this.num_fp_wert = Zahl(100, 2),
                this.num_fp_hysterese = Zahl(100, 2), this.num_fp_ausloesung = Zahl(600, 2), this.num_fp_rueckfall = Zahl(600, 2));
            Zeile(507, "f>>  Overfrequency 2", this.cb_fpp = Auswahl("ON", "OFF"), this.num_fpp_wert = Zahl(100, 2),
                this.num_fpp_hysterese = Zahl(100, 2), this.num_fpp_ausloesung = Zahl(600, 2), this.num_fpp_rueckfall = Zahl(600, 2));
            Zeile(534, "f<   Underfrequency 1", this.cb_fm = Auswahl("ON", "OFF"), this.num_fm_wert = Zahl(100, 2),
                this.num_fm_hysterese = Zahl(100, 2), this.num_fm_ausloesung = Zahl(600, 2), this.num_fm_rueckfall = Zahl(600, 2));
            Zeile(561, "f<<  Underfrequency 2", this.cb_fmm = Auswahl("ON", "OFF"), this.num_fmm_wert = Zahl(100, 2),
                this.num_fmm_hysterese = Zahl(100, 2), this.num_fmm_ausloesung = Zahl(600, 2), this.num_fmm_rueckfall = Zahl(600, 2));

            Zeile(601, "", Titel("Trip"), Titel("df [Hz/s]"), Titel("dt [s]"), Titel("Delay [s]"), Titel("Return [s]"));
            Zeile(626, "df/dt RoCoF", this.cb_dfdt = Auswahl("ON", "OFF"), this.num_dfdt_dfwert = Zahl(10, 2),
                this.num_dfdt_dtwert = Zahl(10, 0), this.num_dfdt_ausloesung = Zahl(600, 2), this.num_dfdt_rueckfall = Zahl(600, 2));
            this.num_dfdt_dtwert.ValueChanged += new System.EventHandler(this.num_dfdt_dtwert_ValueChanged);

            Zeile(666, "", Titel("Trip"), Titel("Angle [°]"), Titel("Sensitivity"), Titel("t-Block [s]"), Titel("t-Pulse [s]"));
            Zeile(691, "Vk>  Vectorsurge", this.cb_vk = Auswahl("ON", "OFF"), this.num_vk_wert = Zahl(360, 2),
                this.cb_vk_sensitivity = Auswahl("L1 | L2 | L3", "L1+L2+L3"), this.num_vk_blockade = Zahl(600, 2), this.num_vk_puls = Zahl(600, 2));
            //
            // panel2: event log
            //
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Visible = false;
            this.panel2.Controls.Add(this.listBox1);
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBox1.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.listBox1.ItemHeight = 16;
            this.listBox1.DrawItem += new DrawItemEventHandler(this.listBox1_DrawItem);
            //
            // panel3
            //
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Visible = false;
            //
            // Form1
            //
            this.ClientSize = new Size(900, 600);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "Relay Parameterisation";
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Places one parameter row on panel1: its caption, then its fields side by side.
        /// </summary>
        private void Zeile(int y, string text, params Control[] felder)
        {
            this.panel1.Controls.Add(new Label { Text = text, Location = new Point(10, y + 3), AutoSize = true });
            for (int i = 0; i < felder.Length; i++)
            {
                felder[i].Location = new Point(160 + i * 95, y);
                felder[i].Size = new Size(felder.Length == 1 ? 130 : 88, 21);
                this.panel1.Controls.Add(felder[i]);
            }
        }

        private static Label Titel(string text)
        {
            return new Label { Text = text, TextAlign = ContentAlignment.BottomLeft };
        }

        private static ComboBox Auswahl(params object[] items)
        {
            ComboBox auswahl = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            auswahl.Items.AddRange(items);
            return auswahl;
        }

        private static NumericUpDown Zahl(int maximum, int decimalPlaces)
        {
            return new NumericUpDown { Maximum = maximum, DecimalPlaces = decimalPlaces, Increment = decimalPlaces == 0 ? 1m : 0.1m };
        }

        #endregion

        private MenuStrip menuStrip1;
        private ToolStripMenuItem comportToolStripMenuItem;
        private ToolStripMenuItem senden_empfangenToolStripMenuItem;
        private ToolStripMenuItem parameterSendenToolStripMenuItem;
        private ToolStripMenuItem parameterEmpfangenToolStripMenuItem;
        private ToolStripMenuItem ereignisspeicherEmpfangenToolStripMenuItem;
        private ToolStripMenuItem parametrierungToolStripMenuItem;
        private ToolStripMenuItem ereignisspeicherToolStripMenuItem;
        private ToolStripMenuItem druckenToolStripMenuItem;
        private ToolStripMenuItem druckenEreignisspeicherToolStripMenuItem;
        private ToolStripMenuItem beendenToolStripMenuItem;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private ListBox listBox1;
        private Timer Timer_Abort;
        private Timer Timer_Send;
        private ComboBox cb_messung;
        private ComboBox cb_rueckmeldekontakte;
        private ComboBox cb_sprache;
        private ComboBox cb_blockade;
        private ComboBox cb_zuschaltlogik;
        private ComboBox cb_kurzzeitunterbrechung;
        private ComboBox cb_inselnetz_aussenleiter;
        private ComboBox cb_drehrichtung;
        private ComboBox cb_nennspannung;
        private ComboBox cb_up;
        private ComboBox cb_upp;
        private ComboBox cb_um;
        private ComboBox cb_umm;
        private ComboBox cb_up10;
        private ComboBox cb_fp;
        private ComboBox cb_fpp;
        private ComboBox cb_fm;
        private ComboBox cb_fmm;
        private ComboBox cb_dfdt;
        private ComboBox cb_vk;
        private ComboBox cb_vk_sensitivity;
        private TextBox Code;
        private NumericUpDown num_sperrzeit;
        private NumericUpDown num_up_wert;
        private NumericUpDown num_up_hysterese;
        private NumericUpDown num_up_ausloesung;
        private NumericUpDown num_up_rueckfall;
        private NumericUpDown num_upp_wert;
        private NumericUpDown num_upp_hysterese;
        private NumericUpDown num_upp_ausloesung;
        private NumericUpDown num_upp_rueckfall;
        private NumericUpDown num_um_wert;
        private NumericUpDown num_um_hysterese;
        private NumericUpDown num_um_ausloesung;
        private NumericUpDown num_um_rueckfall;
        private NumericUpDown num_umm_wert;
        private NumericUpDown num_umm_hysterese;
        private NumericUpDown num_umm_ausloesung;
        private NumericUpDown num_umm_rueckfall;
        private NumericUpDown num_up10_wert;
        private NumericUpDown num_up10_hysterese;
        private NumericUpDown num_up10_ausloesung;
        private NumericUpDown num_up10_rueckfall;
        private NumericUpDown num_fp_wert;
        private NumericUpDown num_fp_hysterese;
        private NumericUpDown num_fp_ausloesung;
        private NumericUpDown num_fp_rueckfall;
        private NumericUpDown num_fpp_wert;
        private NumericUpDown num_fpp_hysterese;
        private NumericUpDown num_fpp_ausloesung;
        private NumericUpDown num_fpp_rueckfall;
        private NumericUpDown num_fm_wert;
        private NumericUpDown num_fm_hysterese;
        private NumericUpDown num_fm_ausloesung;
        private NumericUpDown num_fm_rueckfall;
        private NumericUpDown num_fmm_wert;
        private NumericUpDown num_fmm_hysterese;
        private NumericUpDown num_fmm_ausloesung;
        private NumericUpDown num_fmm_rueckfall;
        private NumericUpDown num_dfdt_dfwert;
        private NumericUpDown num_dfdt_dtwert;
        private NumericUpDown num_dfdt_ausloesung;
        private NumericUpDown num_dfdt_rueckfall;
        private NumericUpDown num_vk_wert;
        private NumericUpDown num_vk_blockade;
        private NumericUpDown num_vk_puls;
    }
}
