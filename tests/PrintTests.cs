/*
 * Runs the form's print menu items while a Dialogs helper answers the save dialog with a temp
 * path, then reads the PDF back through pdftotext and checks the page count and selected lines.
 * The eventlog print needs a Relay, so events are received before printing.
 */
using System;
using System.IO;
using System.Linq;
using CDMR_NEU_Kommunikation;
using Xunit;

namespace Tests
{
    /// <summary>The print jobs from the menu; on this Mono "Error while saving!" follows a good save.</summary>
    public class PrintTests
    {
        /// <summary>
        /// Deletes any earlier output, so a file left from a previous run cannot make the checks
        /// pass.
        /// </summary>
        private static string NewPath(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.Delete(path);
            return path;
        }

        private static string[] Pages(string path)
        {
            // pdftotext separates pages with form feeds, and blank pieces, such as the one after
            // the last feed, are dropped.
            return Ui.PdfText(path).Split('\f').Where(page => page.Trim() != "").ToArray();
        }

        [Fact]
        public void PrintSavesTheParameterProtocol()
        {
            string path = NewPath("Parameterisation-test.pdf");
            Ui.With(form =>
            {
                // The logo lies beside the executable, whichever folder a save dialog left current.
                Environment.CurrentDirectory = Path.GetTempPath();
                using (Dialogs dialogs = new Dialogs(path))
                {
                    Ui.Click(form, "druckenToolStripMenuItem");
                    Assert.Equal(1, dialogs.SaveDialogs);
                }
                string[] pages = Pages(path);
                Assert.Single(pages);
                string[] lines = pages[0].Split('\n');
                string row = lines.Single(line => line.Contains("Overvoltage Stage 1"));
                Assert.Contains(" ON ", row);
                // Uses the current culture's decimal separator for the percentage, giving 253.00
                // or 253,00.
                Assert.Contains(253.ToString("0.00") + "%", row);
                Assert.Contains("000000", lines.Single(line => line.Contains("Serialnumber:")));
                Assert.Contains("4-wire", lines.Single(line => line.Contains("Mains")));
                Assert.Contains("ENGLISH", lines.Single(line => line.Contains("Language")));
            });
        }

        [Fact]
        public void PrintWithoutParametersSavesNothing()
        {
            Ui.With(form =>
            {
                // Clearing the flag makes the print item refuse with a message instead of opening
                // a save dialog.
                Ui.Set(form, "Parameter_Loaded", false);
                using (Dialogs dialogs = new Dialogs(null))
                {
                    Ui.Click(form, "druckenToolStripMenuItem");
                    Assert.Equal(new[] { "No parameter loaded!" }, dialogs.Messages);
                    Assert.Equal(0, dialogs.SaveDialogs);
                }
            });
        }

        [Fact]
        public void PrintEventlogSavesTwoPagesOfReceivedEvents()
        {
            string path = NewPath("Eventlog-test.pdf");
            using (Relay relay = new Relay(45))
            {
                Ui.With(form =>
                {
                    // The eventlog is received first so that the print has the relay's events to
                    // lay out.
                    Ui.Choose(form, relay.Port);
                    Ui.Transfer(form, "ereignisspeicherEmpfangenToolStripMenuItem");
                    using (Dialogs dialogs = new Dialogs(path))
                    {
                        Ui.Click(form, "druckenEreignisspeicherToolStripMenuItem");
                        Assert.Equal(1, dialogs.SaveDialogs);
                    }
                    string[] pages = Pages(path);
                    // The 100 entries fill two pages, and entry 100, an unused one with the zero
                    // date, appears on page 2 beside the page number.
                    Assert.Equal(2, pages.Length);
                    string trip = pages[0].Split('\n').Single(line => line.Contains("Event 001:"));
                    // Spaces are matched loosely because the PDF layout pads the columns; the PDF
                    // shows 50.01Hz with a dot where the list box in SerialTests shows 50,01Hz.
                    Assert.Matches(@"15\.03\.2023 09:30:15 +U> +trip +50.01Hz +253.5V +230.1V +229.8V", trip);
                    Assert.Contains("000000", pages[0].Split('\n').Single(line => line.Contains("Serialnumber:")));
                    Assert.Contains("Event 100: 00.00.2000 00:00:00", pages[1]);
                    Assert.Contains("Page 2", pages[1]);
                });
            }
        }
    }
}
