/*
 * Each test opens a Form1 through Ui.With, reads or drives its private controls and fields by
 * reflection, and closes it again. The first two tests check what the form shows at start, once
 * with Standardparameter.txt beside the test binaries and once with it moved away. The others set
 * combo boxes and check how the form rewrites the dependent lists and thresholds. The tests share
 * that one startup file, so they rely on running one after another, which the assembly attribute
 * in Ui.cs arranges.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CDMR_NEU_Kommunikation;
using Xunit;

namespace Tests
{
    public class FormTests
    {
        /// <summary>
        /// Built from the double square root, so the exact checks below hold only if the form
        /// multiplies by the same converted value; for example, 253 × 1.7320508 gives about
        /// 438.205.
        /// </summary>
        private static readonly decimal Sqrt3 = (decimal)Math.Sqrt(3);

        [Fact]
        public void StartShowsTheStartupFileInTheParameterPanel()
        {
            Ui.With(form =>
            {
                Assert.True(Ui.Get<bool>(form, "Parameter_Loaded"));
                Assert.True(Ui.Get<Panel>(form, "panel1").Visible);
                Assert.Equal("4-wire", Ui.Get<ComboBox>(form, "cb_messung").Text);
                Assert.Equal("230V", Ui.Get<ComboBox>(form, "cb_nennspannung").Text);
                Assert.Equal(60m, Ui.Get<NumericUpDown>(form, "num_sperrzeit").Value);
                Assert.Equal(253m, Ui.Get<NumericUpDown>(form, "num_up_wert").Value);
                Assert.Equal(47m, Ui.Get<NumericUpDown>(form, "num_fmm_wert").Value);
                Assert.Equal("000000", Ui.Get<string[]>(form, "Parameter")[70]);
            });
        }

        [Fact]
        public void StartWithoutTheStartupFileShowsTheFixedDefaults()
        {
            string startup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Standardparameter.txt");
            // The file is renamed rather than deleted so that the finally block can put it back
            // for the following tests even when an assertion fails.
            File.Move(startup, startup + ".away");
            try
            {
                Ui.With(form =>
                {
                    Assert.False(Ui.Get<bool>(form, "Parameter_Loaded"));
                    Assert.Equal("OFF", Ui.Get<ComboBox>(form, "cb_up").Text);
                    Assert.Equal("0000", Ui.Get<TextBox>(form, "Code").Text);
                });
            }
            finally
            {
                File.Move(startup + ".away", startup);
            }
        }

        [Fact]
        public void MeasurementTypeConvertsNominalVoltagesAndThresholds()
        {
            Ui.With(form =>
            {
                ComboBox messung = Ui.Get<ComboBox>(form, "cb_messung");
                ComboBox nennspannung = Ui.Get<ComboBox>(form, "cb_nennspannung");
                ComboBox inselnetz = Ui.Get<ComboBox>(form, "cb_inselnetz_aussenleiter");
                NumericUpDown up = Ui.Get<NumericUpDown>(form, "num_up_wert");
                NumericUpDown um = Ui.Get<NumericUpDown>(form, "num_um_hysterese");

                // Index 0 multiplies the thresholds by √3, so 253 becomes about 438.2 and the
                // hysteresis of 2 becomes about 3.46, both checked within 0.01.
                messung.SelectedIndex = 0;
                Assert.Equal("3-wire", messung.Text);
                Assert.Equal(new object[] { "100V", "400V" }, nennspannung.Items.Cast<object>());
                Assert.False(inselnetz.Enabled);
                Assert.InRange(up.Value, 253m * Sqrt3 - 0.01m, 253m * Sqrt3 + 0.01m);
                Assert.InRange(um.Value, 2m * Sqrt3 - 0.01m, 2m * Sqrt3 + 0.01m);

                // Switching back brings the values near 253 and 2 again, but the round trip
                // through the controls need not be exact, hence the ±0.05 window.
                messung.SelectedIndex = 1;
                Assert.Equal(new object[] { " 57V", "230V" }, nennspannung.Items.Cast<object>());
                Assert.True(inselnetz.Enabled);
                Assert.InRange(up.Value, 252.95m, 253.05m);
                Assert.InRange(um.Value, 1.95m, 2.05m);
            });
        }

        [Fact]
        public void IsolatedNetworkSetsTheSecondStagesFromTheFirst()
        {
            Ui.With(form =>
            {
                ComboBox inselnetz = Ui.Get<ComboBox>(form, "cb_inselnetz_aussenleiter");
                NumericUpDown up = Ui.Get<NumericUpDown>(form, "num_up_wert");
                NumericUpDown upp = Ui.Get<NumericUpDown>(form, "num_upp_wert");
                NumericUpDown ummHysterese = Ui.Get<NumericUpDown>(form, "num_umm_hysterese");
                // cb_um and its trip delay are changed first so the checks below can show that the
                // delay is copied into the umm stage while cb_umm stays OFF.
                Ui.Get<ComboBox>(form, "cb_um").SelectedIndex = 1;
                Ui.Get<NumericUpDown>(form, "num_um_ausloesung").Value = 3.5m;

                inselnetz.SelectedIndex = 0;
                // Compared exactly: index 0 sets the second stage to 253 × Sqrt3 and its
                // hysteresis to 2 × Sqrt3, although the measurement is still 4-wire.
                Assert.Equal(253m * Sqrt3, upp.Value);
                Assert.Equal(2m * Sqrt3, ummHysterese.Value);
                Assert.Equal("OFF", Ui.Get<ComboBox>(form, "cb_umm").Text);
                Assert.Equal(3.5m, Ui.Get<NumericUpDown>(form, "num_umm_ausloesung").Value);

                // Index 1 instead copies the first stage unchanged and sets the hysteresis back to
                // 2.
                inselnetz.SelectedIndex = 1;
                Assert.Equal(up.Value, upp.Value);
                Assert.Equal(2m, ummHysterese.Value);
                Assert.Equal("OFF", Ui.Get<ComboBox>(form, "cb_upp").Text);
            });
        }

        [Fact]
        public void DfdtTimeIsHeldAtOne()
        {
            Ui.With(form =>
            {
                NumericUpDown dt = Ui.Get<NumericUpDown>(form, "num_dfdt_dtwert");
                // Writing 5 reads back as 1, so the form holds this control at 1.
                dt.Value = 5;
                Assert.Equal(1m, dt.Value);
            });
        }
    }
}
