using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Drawing;

namespace CDMR_NEU_Kommunikation
{
    public partial class Form1 : Form

    {
        #region Events
        

        private void druckenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Holds the text for the Blocking row, which the switch on Parameter[4] fills in
            // further down.
            string Blockade = "";
            // Parameter is only read after this flag is checked, so the indexed reads below assume
            // a filled array.
            if (Parameter_Loaded == true)
            {
                double y;
                double Zeilenabstand;
                float[] tabstops;
                Pen Strichstärke;
                XFont Schriftart;

                //erstellen eines PDF Dokument.
                PdfDocument doc = new PdfDocument();
                // Sets only the document metadata title; the visible heading is drawn separately
                // below.
                doc.Info.Title = "Parameterisationprotocol CDMRE-100";//Titel des Dokumentes

                //Erstellen einer neuen Seite im PDF.
                PdfPage page = doc.AddPage();
                // All drawing goes through gfx onto the single page, with coordinates in points
                // measured from the top-left corner.
                XGraphics gfx = XGraphics.FromPdfPage(page);

                //erstellen eines Titles.
                Schriftart = new XFont("Verdana", 16, XFontStyle.Bold);
                // A rectangle as wide as the page with a Center format centres the heading
                // horizontally, whatever the page width is.
                gfx.DrawString("Parameterisation CDMRE-100", Schriftart, XBrushes.Black, new XRect(0, 20, page.Width, 70), XStringFormats.Center);

                //Seitenrand
                Strichstärke = new Pen(System.Drawing.Brushes.Black, 1.4f);//1mm
                // The frame spans x 45 to 549 and y 70 to 800, and the section lines below use the
                // same x range.
                gfx.DrawLine(Strichstärke, 45, 70, 45, 800);//links
                gfx.DrawLine(Strichstärke, 549, 70, 549, 800);//rechts
                gfx.DrawLine(Strichstärke, 45, 70, 549, 70);//oben
                gfx.DrawLine(Strichstärke, 45, 800, 549, 800);//unten


                //Hauptgruppen 
                Schriftart = new XFont("Verdana", 10, XFontStyle.Regular);

                //generelle Informationen
                Strichstärke = new Pen(System.Drawing.Brushes.Black, 1.4f);//1mm

                //erstellen einer Tabelle.
                tabstops = new float[3] { 100f, 235f, 60f };
                // fmt is the shared XStringFormats.Default, so the alignment and tab-stop changes
                // below are applied to that shared format object rather than to a private copy.
                XStringFormat fmt = XStringFormats.Default;
                // The cells of each row string are separated by \t and placed at these stops. The
                // stops stay in effect until the next SetTabStops call.
                fmt.SetTabStops(0, tabstops);

                //Hinweiszeilen: Datum/Einrichtung/Zeit/Schaltfeld/Seriennummer
                fmt.Alignment = XStringAlignment.Near;
                // With a zero-size rectangle the given point is the anchor: Near starts the text
                // at x 50, and Center centres it vertically on the given y.
                fmt.LineAlignment = XLineAlignment.Center;

                // The current date is printed as day.month.year, and the facility field is a
                // dotted blank line.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}", "Date:", DateTime.Now.ToString("dd.MM.yyyy"), "Facility:", ".........................."), Schriftart, XBrushes.Black, new XRect(50, 75, 0, 0), fmt);
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}", "Time:", DateTime.Now.ToString("HH:mm:ss"), "Cabinet:", ".........................."), Schriftart, XBrushes.Black, new XRect(50, 90, 0, 0), fmt);
                // The serial number is printed exactly as it is stored in Parameter[70], with no
                // conversion.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}", "Serialnumber:", Parameter[70], "...............", ".........................."), Schriftart, XBrushes.Black, new XRect(50, 105, 0, 0), fmt);

                //Überschrift "GENERAL"
                gfx.DrawLine(Strichstärke, 45, 120, 549, 120);//1mm
                // The section headings use a 13 pt bold font, and the table text switches back to
                // 10 pt regular afterwards.
                Schriftart = new XFont("Verdana", 13, XFontStyle.Bold);
                // The GENERAL heading is centred in the band from 125 to 140, between the lines at
                // 120 and 145.
                gfx.DrawString("GENERAL", Schriftart, XBrushes.Black, new XRect(0, 125, page.Width, 15), XStringFormats.Center);
                gfx.DrawLine(Strichstärke, 45, 145, 549, 145);//1mm

                //Tabelle "genereller Informationen"
                Strichstärke = new Pen(System.Drawing.Brushes.Black, 0.7f);//0,4mm

                //vertiakle Linie in der Mitte 
                gfx.DrawLine(Strichstärke, 335, 145, 335, 305);

                //Ausgangsproperty für die untenstehenden Einträge.
                y = 149;
                // Each row is 13.7 points below the last. The eleven rows run from y 149 to 149 +
                // 10 × 13.7 = 286, which stays above the FUNCTIONS line at 305.
                Zeilenabstand = 13.7;

                //Schriftart
                Schriftart = new XFont("Verdana", 10, XFontStyle.Regular);

                //Tabstopps 
                tabstops = new float[2] { 120f, 250f };
                fmt.SetTabStops(0, tabstops);

                // Only "1" selects Dreieck; "0" and any other value print Stern. The same test on
                // Parameter[0] later picks the nominal-voltage label.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Mains", "[4-wire/3-wire]", (Parameter[0] == "1" ? Dreieck : Stern)), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                // The value is in hundredths of a second and has no fixed format, for example
                // "4500" → "45s" and "150" → "1.5s". The decimal separator follows the current
                // culture.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Blocktime", "[0s - 900s]", ((Convert.ToDouble(Parameter[1]) / 100).ToString() + "s")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                // "0" prints OFF and "1" prints N.C.; any other value falls through to N.O.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Auxiliary Contacts", "[OFF/N.C./N.O.]", (Parameter[2] == "0" ? "OFF" : (Parameter[2] == "1" ? "N.C." : "N.O."))), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                // Only "0" gives GERMAN; every other value prints ENGLISH.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Language", "[GERMAN/ENGLISH]", (Parameter[3] == "0" ? "GERMAN" : "ENGLISH")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                // The rows skip Parameter[4] here, because that index feeds the Blocking row at
                // the end of this table.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "fU Logic", "[ON/OFF]", (Parameter[5] == "0" ? "OFF" : "ON")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Shortbreak KU", "[ON/OFF]", (Parameter[6] == "0" ? "OFF" : "ON")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Isolated Network LL", "[ON/OFF]", (Parameter[7] == "0" ? "OFF" : "ON")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Phasesequence", "[ON/OFF]", (Parameter[8] == "0" ? "OFF" : "ON")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                y = y + Zeilenabstand;
                // The wiring flag picks both the label and the value pair. Parameter[9] == "100"
                // gives the lower value (100V or 57V), and anything else gives the higher one.
                if (Parameter[0] == "1")
                {
                    gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Nominal Voltage 3-w.", "[100V/400V]", (Parameter[9] == "100" ? "100V" : "400V")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                }
                else
                {
                    gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Nominal Voltage 4-w.", "[ 57V/230V]", (Parameter[9] == "100" ? " 57V" : "230V")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                }
                y = y + Zeilenabstand;
                // Codelock is drawn without advancing y; the advance for the Blocking row happens
                // after the switch.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Codelock", "[ON/OFF]", (Parameter[10] == "0" ? "OFF" : "ON")), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);
                // A value outside "0"–"3" matches no case, so Blockade keeps its initial empty string
                // and the Blocking cell is printed blank.
                switch (Parameter[4])
                {
                    // Maps the stored code to a short text; the header row lists the same options
                    // in abbreviated form.
                    case "0":
                        Blockade = "Off";
                        break;
                    case "1":
                        Blockade = "Trip";
                        break;
                    case "2":
                        Blockade = "ConnectNO";
                        break;
                    case "3":
                        Blockade = "ConnectNC";
                        break;
                }
                y = y + Zeilenabstand;
                // The Blocking row is the last one in the GENERAL table.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}", "Blocking", "[Off/Trip/Conn.NO/Conn.NC]", Blockade), Schriftart, XBrushes.Black, new XRect(50, y, 0, 0), fmt);

                //Überschrift "FUNCTIONS"
                Strichstärke = new Pen(System.Drawing.Brushes.Black, 1.4f);//1mm
                // A 1.4-point line at 305 closes the GENERAL table and opens the FUNCTIONS heading
                // band, which ends at 330.
                gfx.DrawLine(Strichstärke, 45, 305, 549, 305);
                Schriftart = new XFont("Verdana", 13, XFontStyle.Bold);
                gfx.DrawString("FUNCTIONS", Schriftart, XBrushes.Black, new XRect(0, 310, page.Width, 15), XStringFormats.Center);
                gfx.DrawLine(Strichstärke, 45, 330, 549, 330);//1mm

                //Tabelle "Functions"
                Strichstärke = new Pen(System.Drawing.Brushes.Black, 0.7f);//0,4mm

                //Linien der Tabelle "Functions"
                gfx.DrawLine(Strichstärke, 45, 350, 549, 350);//horizontal 
                // These vertical dividers run from 330 down to 590, so they cross both function
                // tables, the protection-stage table and the vector-surge table.
                gfx.DrawLine(Strichstärke, 205, 330, 205, 590);//vertikal
                gfx.DrawLine(Strichstärke, 265, 330, 265, 590);
                gfx.DrawLine(Strichstärke, 335, 330, 335, 590);
                gfx.DrawLine(Strichstärke, 405, 330, 405, 590);
                gfx.DrawLine(Strichstärke, 475, 330, 475, 590);

                // The header string starts with \t, so its first cell lands at the first stop and
                // leaves the symbol column empty.
                tabstops = new float[6] { 55f, 119f, 49f, 70f, 83f, 69f };
                fmt.SetTabStops(0, tabstops);

                Schriftart = new XFont("Verdana", 10, XFontStyle.Italic);
                // Column headings in italics at y 335, above the horizontal line at 350.
                gfx.DrawString(string.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}", "Function", "Trip", "Trip Value", "Hysteresis", "Delay", "Return"), Schriftart, XBrushes.Black, new XRect(50, 335, 0, 0), fmt);

                // The data rows use different widths from the header, because each of them starts
                // with a short symbol cell.
                tabstops = new float[6] { 30f, 145f, 55f, 70f, 70f, 70f };
                fmt.SetTabStops(0, tabstops);


                Schriftart = new XFont("Verdana", 10, XFontStyle.Regular);
                // Each stage uses five consecutive entries: a flag ("1" gives ON), two percent
                // values and two times, all divided by 100 with two decimals. For example, "11000"
                // → "110.00%" and "50" → "0.50s". This first stage uses indices 15–19.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "U>", "Overvoltage Stage 1", (Parameter[15] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[16]) / 100).ToString("0.00")) + "%",
                   ((Convert.ToDouble(Parameter[17]) / 100).ToString("0.00")) + "%", ((Convert.ToDouble(Parameter[18]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[19]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 355, 0, 0), fmt);

                // Second stage, indices 20–24, drawn 15 points lower at y 370. Each following row
                // adds 5 to the indices and 15 to y.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "U>>", "Overvoltage Stage 2", (Parameter[20] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[21]) / 100).ToString("0.00")) + "%",
                   ((Convert.ToDouble(Parameter[22]) / 100).ToString("0.00")) + "%", ((Convert.ToDouble(Parameter[23]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[24]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 370, 0, 0), fmt);

                // Undervoltage stage 1 uses indices 25–29 at y 385.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "U<", "Undervoltage Stage 1", (Parameter[25] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[26]) / 100).ToString("0.00")) + "%",
                   ((Convert.ToDouble(Parameter[27]) / 100).ToString("0.00")) + "%", ((Convert.ToDouble(Parameter[28]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[29]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 385, 0, 0), fmt);

                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "U<<", "Undervoltage Stage 2", (Parameter[30] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[31]) / 100).ToString("0.00")) + "%",
                   ((Convert.ToDouble(Parameter[32]) / 100).ToString("0.00")) + "%", ((Convert.ToDouble(Parameter[33]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[34]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 400, 0, 0), fmt);

                // The 10-minute average row uses indices 35–39 at y 415 and has the same percent
                // and second units.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "U10>", "10 Min Average", (Parameter[35] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[36]) / 100).ToString("0.00")) + "%",
                   ((Convert.ToDouble(Parameter[37]) / 100).ToString("0.00")) + "%", ((Convert.ToDouble(Parameter[38]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[39]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 415, 0, 0), fmt);

                // The frequency stages print their values in Hz, for example "5100" → "51.00Hz".
                // This row uses indices 40–44.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "f>", "Overfrequency Stage 1", (Parameter[40] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[41]) / 100).ToString("0.00")) + "Hz",
                   ((Convert.ToDouble(Parameter[42]) / 100).ToString("0.00")) + "Hz", ((Convert.ToDouble(Parameter[43]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[44]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 430, 0, 0), fmt);

                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "f>>", "Overfrequency Stage 2", (Parameter[45] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[46]) / 100).ToString("0.00")) + "Hz",
                   ((Convert.ToDouble(Parameter[47]) / 100).ToString("0.00")) + "Hz", ((Convert.ToDouble(Parameter[48]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[49]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 445, 0, 0), fmt);

                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "f<", "Underfrequency Stage 1", (Parameter[50] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[51]) / 100).ToString("0.00")) + "Hz",
                   ((Convert.ToDouble(Parameter[52]) / 100).ToString("0.00")) + "Hz", ((Convert.ToDouble(Parameter[53]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[54]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 460, 0, 0), fmt);

                // Last protection row, indices 55–59 at y 475, just above the closing line at 490.
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "f<<", "Underfrequency Stage 2", (Parameter[55] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[56]) / 100).ToString("0.00")) + "Hz",
                   ((Convert.ToDouble(Parameter[57]) / 100).ToString("0.00")) + "Hz", ((Convert.ToDouble(Parameter[58]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[59]) / 100).ToString("0.00")) + "s"),
                   Schriftart, XBrushes.Black, new XRect(50, 475, 0, 0), fmt);

                // The lines at 490 and 530 enclose a band with no text drawn in it.
                gfx.DrawLine(Strichstärke, 45, 490, 549, 490);//horizontal
                tabstops = new float[6] { 55f, 119f, 70f, 70f, 58f, 72f };
                fmt.SetTabStops(0, tabstops);

                gfx.DrawLine(Strichstärke, 45, 530, 549, 530);//horizontal
                tabstops = new float[6] { 55f, 119f, 49f, 71f, 78f, 72f };


                fmt.SetTabStops(0, tabstops);
                Schriftart = new XFont("Verdana", 10, XFontStyle.Italic);
                // The second header row, at y 535, names the vector-surge columns: Sensitivity,
                // t-Block and t-Pulse.
                gfx.DrawString(string.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}", "Function", "Trip", "Trip Value", "Sensitivity", "t-Block", "t-Pulse"), Schriftart, XBrushes.Black, new XRect(50, 535, 0, 0), fmt);
                gfx.DrawLine(Strichstärke, 45, 550, 549, 550);//horizontal
                Schriftart = new XFont("Verdana", 10, XFontStyle.Regular);
                tabstops = new float[6] { 30f, 145f, 55f, 65f, 75f, 70f };
                fmt.SetTabStops(0, tabstops);
                // The vector-surge angle is divided by 100 and printed in degrees, for example
                // "1000" → "10.00°". Parameter[67] == "0" shows " L1|L2|L3", and any other value
                // shows "L1+L2+L3".
                gfx.DrawString(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", "Vk>", "Vectorsurge", (Parameter[65] == "1" ? "ON" : "OFF"), ((Convert.ToDouble(Parameter[66]) / 100).ToString("0.00")) + "°",
                   (Parameter[67] == "0" ? " L1|L2|L3" : "L1+L2+L3"), ((Convert.ToDouble(Parameter[68]) / 100).ToString("0.00")) + "s", ((Convert.ToDouble(Parameter[69]) / 100).ToString("0.00")) + "s"), Schriftart, XBrushes.Black, new XRect(50, 555, 0, 0), fmt);

                //Überschrift "NOTES"
                Strichstärke = new Pen(System.Drawing.Brushes.Black, 1.4f);//1mm
                // The NOTES heading band runs from 590 to 615. Nothing is drawn between 615 and
                // the signature line at 750.
                gfx.DrawLine(Strichstärke, 45, 590, 549, 590);
                Schriftart = new XFont("Verdana", 13, XFontStyle.Bold);
                gfx.DrawString("NOTES", Schriftart, XBrushes.Black, new XRect(0, 595, page.Width, 15), XStringFormats.Center);
                gfx.DrawLine(Strichstärke, 45, 615, 549, 615);//1mm

                //Eintrag Signature
                gfx.DrawLine(Strichstärke, 335, 750, 335, 800);//vertikal
                // The bottom strip from 750 to 800 is split at x 335: logo and contact lines sit
                // on the left, the signature field on the right.
                gfx.DrawLine(Strichstärke, 45, 750, 549, 750);//horizontal


                //Unternehmensinformation CE LOGO FOOTNOTE
                Schriftart = new XFont("Verdana", 10, XFontStyle.Regular);
                // These strings contain no tab, so the tab stops left in fmt have no effect on
                // them.
                gfx.DrawString("Signature:", Schriftart, XBrushes.Black, new XRect(340, 765, 0, 0), fmt);
                gfx.DrawString("........................................................", Schriftart, XBrushes.Black, new XRect(340, 795, 0, 0), fmt);


                // The logo is looked up next to the executable, as the startup file is. If the file
                // is missing, File.Open throws outside the try block below, and the protocol is
                // then neither saved nor shown.
                using (Stream stream = File.Open(AppDomain.CurrentDomain.BaseDirectory + "CE LOGO.png", FileMode.Open, FileAccess.Read))
                {
                    // Image.FromStream reads from the open stream, so the image is created inside
                    // the using block.
                    System.Drawing.Image img = System.Drawing.Image.FromStream(stream);
                    // The bitmap copy has the same pixel size as the image.
                    System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(img, new System.Drawing.Size(img.Width, img.Height));
                    // The logo is drawn at half its pixel size at (48, 758); for example, a 200 ×
                    // 80 image takes a 100 × 40 area.
                    gfx.DrawImage(bmp, new System.Drawing.Rectangle(48, 758, (bmp.Width / 2), (bmp.Height / 2)));
                    bmp.Dispose();
                    img.Dispose();
                }

                // A single 18-point stop lines up the contact values after their short labels.
                tabstops = new float[1] { 18f };
                fmt.SetTabStops(0, tabstops);
                // The footer uses a 6-point font, so its four lines fit at 8-point spacing between
                // 762 and 786.
                Schriftart = new XFont("Verdana", 6, XFontStyle.Regular);
                gfx.DrawString("Tel.:\t+00 0 000 00 00-0", Schriftart, XBrushes.Black, new XRect(236, 762, 0, 0), fmt);
                gfx.DrawString("Fax.:\t+00 0 000 00 00-00", Schriftart, XBrushes.Black, new XRect(236, 770, 0, 0), fmt);
                gfx.DrawString("mail:\toffice@vendor.example", Schriftart, XBrushes.Black, new XRect(236, 778, 0, 0), fmt);
                gfx.DrawString("web:\twww.vendor.example", Schriftart, XBrushes.Black, new XRect(236, 786, 0, 0), fmt);

                //Namen wählen und Dokument speichern.
                SaveFileDialog SaveDatei = new SaveFileDialog();
                // The filter limits the dialog to .pdf files, and the suggested name is
                // Parameterisation.pdf.
                SaveDatei.Filter = "PDF|*.pdf";
                SaveDatei.Title = "Save Parameterisationprotocol";
                SaveDatei.FileName = ("Parameterisation.pdf");


                // The dialog starts in the folder returned by getSpeicherpfad.
                SaveDatei.InitialDirectory = getSpeicherpfad();
                // ShowDialog blocks until the user confirms or cancels; the document exists only
                // in memory until then.
                DialogResult result = SaveDatei.ShowDialog();

                try
                {
                    // Saving happens only on OK with a non-empty name; on Cancel the drawn
                    // document is discarded without a message.
                    if (SaveDatei.FileName != "" && result == DialogResult.OK)
                    {
                        string Dateipfad;
                        Dateipfad = SaveDatei.FileName;
                        // doc.Save writes the finished PDF to the chosen path, overwriting any
                        // file with that name.
                        doc.Save(Dateipfad);
                        // Process.Start opens the saved file with its associated viewer. A failure
                        // here lands in the same catch as a failed save.
                        System.Diagnostics.Process.Start(Dateipfad);
                    }
                }
                catch (System.Exception)
                {
                    // Any exception from saving or opening ends up here, and its details are not
                    // shown.
                    MessageBox.Show("Error while saving!");
                }

            }
            else
            {

                // Shown when the protocol is requested before parameters have been loaded; nothing
                // is drawn or saved.
                MessageBox.Show("No parameter loaded!");

            }

            
        }




        #endregion
    }



    
}
