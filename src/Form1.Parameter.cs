/*
 * Moves a relay's setting set between the form's controls and the fixed-slot string array
 * Parameter, and turns it into a semicolon-separated package. CopyParameterFromForm maps combo
 * texts to numeric codes and numeric controls to scaled integers, fills Parameter[0] to [69] and
 * rebuilds Parameter_Package and Parameter_Package_NoCode. InsertParameterIntoForm does the
 * reverse, dividing by 100 and clamping through SafeSetParValue. It holds the shared flag
 * block_insert_event true while it works, so the copy and the two √3 converters stay idle until
 * every control is set. InsertParameterIntoForm_Stern and InsertParameterIntoForm_Dreieck re-split
 * the last package and rescale the voltage thresholds and hystereses by √3 for the other wiring
 * mode.
 */
namespace CDMR_NEU_Kommunikation
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rewrites Parameter[0] to [69] from the controls, then rebuilds both packages from
        /// Parameter[0] to Parameter[PARAMETER_MAX-1]. Does nothing while block_insert_event is
        /// true, so a half-finished load in InsertParameterIntoForm is never copied back. A combo
        /// text that matches none of the listed choices leaves that slot at its previous value
        /// rather than clearing it.
        /// </summary>
        private void CopyParameterFromForm()
        {
            if (block_insert_event == false)
            {
                // Stern and Dreieck are compared by value, so cb_messung must show exactly one of
                // those texts for slot 0 to change; the loader maps "0" to index 1 and "1" to
                // index 0.
                if (cb_messung.Text == Stern)
                {
                    Parameter[0] = "0"; // 0 -> 4-wire
                }
                else if (cb_messung.Text == Dreieck)
                {
                    Parameter[0] = "1"; // 1 -> 3-wire
                }

                // The package stores the blocking time in hundredths: 1.5 is stored as 150.
                // InsertParameterIntoForm divides by 100, so a read-back gives 1.5 again.
                Parameter[1] = System.Convert.ToString(System.Convert.ToDouble(num_sperrzeit.Value) * 100);

                // Codes 0, 1 and 2 must stay in step with the indices InsertParameterIntoForm
                // selects for them (2, 0 and 1); if the combo's item order changes, a read-back
                // shows a different text than the one that was saved.
                if (cb_rueckmeldekontakte.Text == "OFF")
                {
                    Parameter[2] = "0";
                }
                else if (cb_rueckmeldekontakte.Text == "N.C.")
                {
                    Parameter[2] = "1";
                }
                else if (cb_rueckmeldekontakte.Text == "N.O.")
                {
                    Parameter[2] = "2";
                }

                // Only the exact texts "German" and "English" set slot 3; any other display text
                // leaves the old code in place.
                if (cb_sprache.Text == "German")
                {
                    Parameter[3] = "0"; // 0 -> German
                }
                else if (cb_sprache.Text == "English")
                {
                    Parameter[3] = "1"; // 1 -> English
                }

                // Here the four codes 0 to 3 equal the combo indices the loader selects, so the
                // item order must match the code order.
                if (cb_blockade.Text == "Off")
                {
                    Parameter[4] = "0";
                }
                else if (cb_blockade.Text == "Trip")
                {
                    Parameter[4] = "1";
                }
                else if (cb_blockade.Text == "ConnectNO")
                {
                    Parameter[4] = "2";
                }
                else if (cb_blockade.Text == "ConnectNC")
                {
                    Parameter[4] = "3";
                }

                // For this and every later ON/OFF switch, OFF gives "0" and ON gives "1", while
                // the loader selects index 1 for "0" and index 0 for "1", so the items must stay
                // ordered ON then OFF for the round trip to hold.
                if (cb_zuschaltlogik.Text == "OFF")
                {
                    Parameter[5] = "0";
                }
                else if (cb_zuschaltlogik.Text == "ON")
                {
                    Parameter[5] = "1";
                }

                if (cb_kurzzeitunterbrechung.Text == "OFF")
                {
                    Parameter[6] = "0";
                }
                else if (cb_kurzzeitunterbrechung.Text == "ON")
                {
                    Parameter[6] = "1";
                }

                if (cb_inselnetz_aussenleiter.Text == "OFF")
                {
                    Parameter[7] = "0";
                }
                else if (cb_inselnetz_aussenleiter.Text == "ON")
                {
                    Parameter[7] = "1";
                }


                if (cb_drehrichtung.Text == "OFF")
                {
                    Parameter[8] = "0";
                }
                else if (cb_drehrichtung.Text == "ON")
                {
                    Parameter[8] = "1";
                }


                // Two display texts share each code: "100V" and " 57V" (with its leading space)
                // give "100", "400V" and "230V" give "400". The loader selects only index 0 or 1
                // from these codes, so a read-back cannot tell which text of a pair was chosen.
                if (cb_nennspannung.Text == "100V" || cb_nennspannung.Text == " 57V")
                {
                    Parameter[9] = "100";
                }
                else if (cb_nennspannung.Text == "400V" || cb_nennspannung.Text == "230V")
                {
                    Parameter[9] = "400";
                }

                // PadLeft then Substring forces exactly four characters: "7" becomes "0007", an
                // empty box becomes "0000" and "12345" becomes "1234".
                Parameter[10] = Code.Text.PadLeft(4, '0').Substring(0, 4);
                // Date and time come from the local clock at copy time, as ddMMyy and HHmmss, so
                // they change on every copy; InsertParameterIntoForm never puts slots 11 to 14
                // into any control.
                Parameter[11] = System.DateTime.Now.ToString("ddMMyy");
                Parameter[12] = System.DateTime.Now.ToString("HHmmss");
                // Slots 13 and 14 are fixed at "0" here; no control sets them.
                Parameter[13] = "0"; // FF
                Parameter[14] = "0"; // TEST


                // ################# User level 1 ############
                // Ueberspannung

                if (cb_up.Text == "OFF")
                {
                    Parameter[15] = "0";
                }
                else if (cb_up.Text == "ON")
                {
                    Parameter[15] = "1";
                }

                // Voltage thresholds are rounded to one decimal before the final factor: 253.47
                // gives 2534.7, Round gives 2535, then 25350, which the loader reads back as
                // 253.5. Math.Round with no mode rounds a tie to the even neighbour, so 0.25 gives
                // 2.5, then 2, then 20.
                Parameter[16] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_up_wert.Value) * 10, 0) * 10);
                Parameter[17] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_up_hysterese.Value) * 10, 0) * 10);
                // Times are only scaled by 100, so two decimals survive the round trip: 0.05
                // becomes 5 and reads back as 0.05.
                Parameter[18] = System.Convert.ToString(System.Convert.ToDouble(num_up_ausloesung.Value) * 100);
                Parameter[19] = System.Convert.ToString(System.Convert.ToDouble(num_up_rueckfall.Value) * 100);

                // Ueberspannung negative Phasenfolge
                if (cb_upp.Text == "OFF")
                {
                    Parameter[20] = "0";
                }

                else if (cb_upp.Text == "ON")
                {
                    Parameter[20] = "1";
                }

                // Same one-decimal rounding as the first voltage group; only the value and
                // hysteresis of each voltage group are rounded.
                Parameter[21] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_upp_wert.Value) * 10, 0) * 10);
                Parameter[22] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_upp_hysterese.Value) * 10, 0) * 10);
                Parameter[23] = System.Convert.ToString(System.Convert.ToDouble(num_upp_ausloesung.Value) * 100);
                Parameter[24] = System.Convert.ToString(System.Convert.ToDouble(num_upp_rueckfall.Value) * 100);

                // Unterspannung 
                if (cb_um.Text == "OFF")
                {
                    Parameter[25] = "0";
                }
                else if (cb_um.Text == "ON")
                {
                    Parameter[25] = "1";
                }

                // Undervoltage values follow the same rule: 195.04 gives 1950.4, Round gives 1950,
                // then 19500, read back as 195.
                Parameter[26] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_um_wert.Value) * 10, 0) * 10);
                Parameter[27] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_um_hysterese.Value) * 10, 0) * 10);
                Parameter[28] = System.Convert.ToString(System.Convert.ToDouble(num_um_ausloesung.Value) * 100);
                Parameter[29] = System.Convert.ToString(System.Convert.ToDouble(num_um_rueckfall.Value) * 100);

                // Unterspannung negative Phasenfolge
                if (cb_umm.Text == "OFF")
                {
                    Parameter[30] = "0";
                }
                else if (cb_umm.Text == "ON")
                {
                    Parameter[30] = "1";
                }

                Parameter[31] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_umm_wert.Value) * 10, 0) * 10);
                Parameter[32] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_umm_hysterese.Value) * 10, 0) * 10);
                Parameter[33] = System.Convert.ToString(System.Convert.ToDouble(num_umm_ausloesung.Value) * 100);
                Parameter[34] = System.Convert.ToString(System.Convert.ToDouble(num_umm_rueckfall.Value) * 100);

                // Ueberspannung mittelwert
                if (cb_up10.Text == "OFF")
                {
                    Parameter[35] = "0";
                }
                else if (cb_up10.Text == "ON")
                {
                    Parameter[35] = "1";
                }

                // The averaged-overvoltage group uses the same slot layout of switch, value,
                // hysteresis, trip and drop-out times as the groups above.
                Parameter[36] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_up10_wert.Value) * 10, 0) * 10);
                Parameter[37] = System.Convert.ToString(System.Math.Round(System.Convert.ToDouble(num_up10_hysterese.Value) * 10, 0) * 10);
                Parameter[38] = System.Convert.ToString(System.Convert.ToDouble(num_up10_ausloesung.Value) * 100);
                Parameter[39] = System.Convert.ToString(System.Convert.ToDouble(num_up10_rueckfall.Value) * 100);

                // Frequenz überschreiten
                if (cb_fp.Text == "OFF")
                {
                    Parameter[40] = "0";
                }
                else if (cb_fp.Text == "ON")
                {
                    Parameter[40] = "1";
                }

                // Frequency values are scaled by 100 without rounding: 50.2 becomes 5020 and reads
                // back as 50.2.
                Parameter[41] = System.Convert.ToString(System.Convert.ToDouble(num_fp_wert.Value) * 100);
                Parameter[42] = System.Convert.ToString(System.Convert.ToDouble(num_fp_hysterese.Value) * 100);
                Parameter[43] = System.Convert.ToString(System.Convert.ToDouble(num_fp_ausloesung.Value) * 100);
                Parameter[44] = System.Convert.ToString(System.Convert.ToDouble(num_fp_rueckfall.Value) * 100);

                // Frequenz überschreiten negative Phasenfolge
                if (cb_fpp.Text == "OFF")
                {
                    Parameter[45] = "0";
                }
                else if (cb_fpp.Text == "ON")
                {
                    Parameter[45] = "1";
                }

                Parameter[46] = System.Convert.ToString(System.Convert.ToDouble(num_fpp_wert.Value) * 100);
                Parameter[47] = System.Convert.ToString(System.Convert.ToDouble(num_fpp_hysterese.Value) * 100);
                Parameter[48] = System.Convert.ToString(System.Convert.ToDouble(num_fpp_ausloesung.Value) * 100);
                Parameter[49] = System.Convert.ToString(System.Convert.ToDouble(num_fpp_rueckfall.Value) * 100);

                // Frequenz unterschreiten
                if (cb_fm.Text == "OFF")
                {
                    Parameter[50] = "0";
                }
                else if (cb_fm.Text == "ON")
                {
                    Parameter[50] = "1";
                }

                Parameter[51] = System.Convert.ToString(System.Convert.ToDouble(num_fm_wert.Value) * 100);
                Parameter[52] = System.Convert.ToString(System.Convert.ToDouble(num_fm_hysterese.Value) * 100);
                Parameter[53] = System.Convert.ToString(System.Convert.ToDouble(num_fm_ausloesung.Value) * 100);
                Parameter[54] = System.Convert.ToString(System.Convert.ToDouble(num_fm_rueckfall.Value) * 100);

                // Frequenz unterschreiten negative Phasenfolge
                if (cb_fmm.Text == "OFF")
                {
                    Parameter[55] = "0";
                }
                else if (cb_fmm.Text == "ON")
                {
                    Parameter[55] = "1";
                }

                Parameter[56] = System.Convert.ToString(System.Convert.ToDouble(num_fmm_wert.Value) * 100);
                Parameter[57] = System.Convert.ToString(System.Convert.ToDouble(num_fmm_hysterese.Value) * 100);
                Parameter[58] = System.Convert.ToString(System.Convert.ToDouble(num_fmm_ausloesung.Value) * 100);
                Parameter[59] = System.Convert.ToString(System.Convert.ToDouble(num_fmm_rueckfall.Value) * 100);

                // Frequenzverlauf
                if (cb_dfdt.Text == "OFF")
                {
                    // The nested if in the else branch acts like an else if: any text other than
                    // "OFF" or "ON" leaves slot 60 unchanged.
                    Parameter[60] = "0";
                }
                else
                {
                    if (cb_dfdt.Text == "ON")
                    {
                        Parameter[60] = "1";
                    }
                }

                // The df and dt values use the same factor 100 as the other non-voltage values,
                // and the loader divides them by 100 again.
                Parameter[61] = System.Convert.ToString(System.Convert.ToDouble(num_dfdt_dfwert.Value) * 100);
                Parameter[62] = System.Convert.ToString(System.Convert.ToDouble(num_dfdt_dtwert.Value) * 100);
                Parameter[63] = System.Convert.ToString(System.Convert.ToDouble(num_dfdt_ausloesung.Value) * 100);
                Parameter[64] = System.Convert.ToString(System.Convert.ToDouble(num_dfdt_rueckfall.Value) * 100);

                // Verschiebung Nullspannung

                if (cb_vk.Text == "OFF")
                {
                    Parameter[65] = "0";
                }
                else if (cb_vk.Text == "ON")
                {
                    Parameter[65] = "1";
                }

                // Single value for this group, scaled by 100 with no rounding.
                Parameter[66] = System.Convert.ToString(System.Convert.ToDouble(num_vk_wert.Value) * 100);

                // Only the exact texts "L1 | L2 | L3" and "L1+L2+L3" set slot 67; the loader maps
                // "0" to index 0 and "1" to index 1, so these items must stay in that order.
                if (cb_vk_sensitivity.Text == "L1 | L2 | L3")
                {
                    Parameter[67] = "0";
                }
                else
                {
                    if (cb_vk_sensitivity.Text == "L1+L2+L3")
                    {
                        Parameter[67] = "1";
                    }
                }

                // Both remaining values are scaled by 100 and read back by dividing by 100.
                Parameter[68] = System.Convert.ToString(System.Convert.ToDouble(num_vk_blockade.Value) * 100);
                Parameter[69] = System.Convert.ToString(System.Convert.ToDouble(num_vk_puls.Value) * 100);

                // Both packages are rebuilt from empty on each copy so no entries from an earlier
                // copy stay in them.
                Parameter_Package = "";
                Parameter_Package_NoCode = "";

                // Every slot is followed by ';', including the last, so for three slots "0", "150"
                // and "1" the package is "0;150;1;", and Split(';') on it returns one more element
                // than there are slots, the last one empty.
                for (int x = 0; x < PARAMETER_MAX; x++)
                {
                    Parameter_Package = Parameter_Package + Parameter[x] + ";";
                    // The NoCode package matches the full one slot for slot except slot 10, which
                    // is always "0000" there, so it never carries the typed code.
                    Parameter_Package_NoCode = Parameter_Package_NoCode + (x == 10 ? "0000" : Parameter[x]) + ";";
                }
            }
        }

        /// <summary>
        /// Clamps val into the control's Minimum..Maximum before assigning, because
        /// NumericUpDown.Value throws ArgumentOutOfRangeException for anything outside that range.
        /// With Minimum 0 and Maximum 10, 12.5 becomes 10 and -1 becomes 0.
        /// </summary>
        private void SafeSetParValue(System.Windows.Forms.NumericUpDown par, decimal val)
        {
            decimal min = par.Minimum;
            decimal max = par.Maximum;

            val = val < min ? min : val;
            val = val > max ? max : val;

            par.Value = val;
        }

        /// <summary>
        /// Inverse of CopyParameterFromForm: codes become combo indices and every numeric slot is
        /// divided by 100 as a decimal. Slot 10 is not loaded; the code box is reset instead, and
        /// slots 11 to 14 are ignored. With startup false it also turns the port menu item green
        /// after a short wait.
        /// </summary>
        private void InsertParameterIntoForm(bool startup)
        {
            // Set before any control changes, so CopyParameterFromForm and the two √3 converters
            // return at once if called during the load and cannot rebuild Parameter or the package
            // from a mix of old and new control values.
            block_insert_event = true;

            // Here and below, a code that matches no branch leaves the control's selection as it
            // was.
            if (Parameter[0] == "0")
            { // 0 -> 4-wire
                cb_messung.SelectedIndex = 1; //Stern
            }
            else if (Parameter[0] == "1")
            { // 1 -> 3-wire
                cb_messung.SelectedIndex = 0; // dreieck
            }

            // Each numeric load divides by 100 and goes through SafeSetParValue, so a received
            // value outside a control's range is pinned to its limit.
            SafeSetParValue(num_sperrzeit, System.Convert.ToDecimal(Parameter[1]) / 100);

            // Maps "0" to index 2, "1" to index 0 and "2" to index 1, undoing the text-to-code
            // mapping of CopyParameterFromForm.
            if (Parameter[2] == "0")
            {
                cb_rueckmeldekontakte.SelectedIndex = 2;
            }
            else if (Parameter[2] == "1")
            {
                cb_rueckmeldekontakte.SelectedIndex = 0;
            }
            else if (Parameter[2] == "2")
            {
                cb_rueckmeldekontakte.SelectedIndex = 1;
            }

            if (Parameter[3] == "0")
            { // 0 -> German
                cb_sprache.SelectedIndex = 1; //Deutsch
            }
            else if (Parameter[3] == "1")
            { // 1 -> English
                cb_sprache.SelectedIndex = 0; // Englisch
            }

            // The only switch whose code equals the selected index.
            if (Parameter[4] == "0")
            {
                cb_blockade.SelectedIndex = 0;
            }
            else if (Parameter[4] == "1")
            {
                cb_blockade.SelectedIndex = 1;
            }
            else if (Parameter[4] == "2")
            {
                cb_blockade.SelectedIndex = 2;
            }
            else if (Parameter[4] == "3")
            {
                cb_blockade.SelectedIndex = 3;
            }

            if (Parameter[5] == "0")
            {
                cb_zuschaltlogik.SelectedIndex = 1;
            }
            else if (Parameter[5] == "1")
            {
                cb_zuschaltlogik.SelectedIndex = 0;
            }

            if (Parameter[6] == "0")
            {
                cb_kurzzeitunterbrechung.SelectedIndex = 1;
            }
            else if (Parameter[6] == "1")
            {
                cb_kurzzeitunterbrechung.SelectedIndex = 0;
            }

            if (Parameter[7] == "0")
            {
                cb_inselnetz_aussenleiter.SelectedIndex = 1;
            }
            else if (Parameter[7] == "1")
            {
                cb_inselnetz_aussenleiter.SelectedIndex = 0;
            }

            if (Parameter[8] == "0")
            {
                cb_drehrichtung.SelectedIndex = 1;
            }
            else if (Parameter[8] == "1")
            {
                cb_drehrichtung.SelectedIndex = 0;
            }

            // "100" always selects index 0 and "400" index 1, whichever of the two texts for that
            // code was chosen when the package was built.
            if (Parameter[9] == "100")
            {
                cb_nennspannung.SelectedIndex = 0;
            }
            else if (Parameter[9] == "400")
            {
                cb_nennspannung.SelectedIndex = 1;
            }

            // Slot 10 of the received set is not shown; the code box is reset, so a later
            // CopyParameterFromForm sends "0000" unless a new code is typed.
            Code.Text = "0000";

            if (Parameter[15] == "0")
            {
                cb_up.SelectedIndex = 1;
            }
            else if (Parameter[15] == "1")
            {
                cb_up.SelectedIndex = 0;
            }

            // Division is done in decimal, so 25350 gives exactly 253.5. Convert.ToDecimal parses
            // with the current culture and throws FormatException on a slot that is not a number.
            SafeSetParValue(num_up_wert, System.Convert.ToDecimal(Parameter[16]) / 100);
            SafeSetParValue(num_up_hysterese, System.Convert.ToDecimal(Parameter[17]) / 100);
            SafeSetParValue(num_up_ausloesung, System.Convert.ToDecimal(Parameter[18]) / 100);
            SafeSetParValue(num_up_rueckfall, System.Convert.ToDecimal(Parameter[19]) / 100);

            if (Parameter[20] == "0")
            {
                cb_upp.SelectedIndex = 1;
            }
            else if (Parameter[20] == "1")
            {
                cb_upp.SelectedIndex = 0;
            }

            SafeSetParValue(num_upp_wert, System.Convert.ToDecimal(Parameter[21]) / 100);
            SafeSetParValue(num_upp_hysterese, System.Convert.ToDecimal(Parameter[22]) / 100);
            SafeSetParValue(num_upp_ausloesung, System.Convert.ToDecimal(Parameter[23]) / 100);
            SafeSetParValue(num_upp_rueckfall, System.Convert.ToDecimal(Parameter[24]) / 100);

            if (Parameter[25] == "0")
            {
                cb_um.SelectedIndex = 1;
            }
            else if (Parameter[25] == "1")
            {
                cb_um.SelectedIndex = 0;
            }

            SafeSetParValue(num_um_wert, System.Convert.ToDecimal(Parameter[26]) / 100);
            SafeSetParValue(num_um_hysterese, System.Convert.ToDecimal(Parameter[27]) / 100);
            SafeSetParValue(num_um_ausloesung, System.Convert.ToDecimal(Parameter[28]) / 100);
            SafeSetParValue(num_um_rueckfall, System.Convert.ToDecimal(Parameter[29]) / 100);

            if (Parameter[30] == "0")
            {
                cb_umm.SelectedIndex = 1;
            }
            else if (Parameter[30] == "1")
            {
                cb_umm.SelectedIndex = 0;
            }

            SafeSetParValue(num_umm_wert, System.Convert.ToDecimal(Parameter[31]) / 100);
            SafeSetParValue(num_umm_hysterese, System.Convert.ToDecimal(Parameter[32]) / 100);
            SafeSetParValue(num_umm_ausloesung, System.Convert.ToDecimal(Parameter[33]) / 100);
            SafeSetParValue(num_umm_rueckfall, System.Convert.ToDecimal(Parameter[34]) / 100);

            if (Parameter[35] == "0")
            {
                cb_up10.SelectedIndex = 1;
            }
            else if (Parameter[35] == "1")
            {
                cb_up10.SelectedIndex = 0;
            }

            SafeSetParValue(num_up10_wert, System.Convert.ToDecimal(Parameter[36]) / 100);
            SafeSetParValue(num_up10_hysterese, System.Convert.ToDecimal(Parameter[37]) / 100);
            SafeSetParValue(num_up10_ausloesung, System.Convert.ToDecimal(Parameter[38]) / 100);
            SafeSetParValue(num_up10_rueckfall, System.Convert.ToDecimal(Parameter[39]) / 100);


            // Frequency groups read back the same way: 5020 becomes 50.2, clamped if outside the
            // control's range.
            if (Parameter[40] == "0")
            {
                cb_fp.SelectedIndex = 1;
            }
            else if (Parameter[40] == "1")
            {
                cb_fp.SelectedIndex = 0;
            }

            SafeSetParValue(num_fp_wert, System.Convert.ToDecimal(Parameter[41]) / 100);
            SafeSetParValue(num_fp_hysterese, System.Convert.ToDecimal(Parameter[42]) / 100);
            // A received value beyond the control's limits is pinned to the limit instead of
            // aborting the load.
            SafeSetParValue(num_fp_ausloesung, System.Convert.ToDecimal(Parameter[43]) / 100);
            SafeSetParValue(num_fp_rueckfall, System.Convert.ToDecimal(Parameter[44]) / 100);

            if (Parameter[45] == "0")
            {
                cb_fpp.SelectedIndex = 1;
            }
            else if (Parameter[45] == "1")
            {
                cb_fpp.SelectedIndex = 0;
            }

            SafeSetParValue(num_fpp_wert, System.Convert.ToDecimal(Parameter[46]) / 100);
            SafeSetParValue(num_fpp_hysterese, System.Convert.ToDecimal(Parameter[47]) / 100);
            SafeSetParValue(num_fpp_ausloesung, System.Convert.ToDecimal(Parameter[48]) / 100);
            SafeSetParValue(num_fpp_rueckfall, System.Convert.ToDecimal(Parameter[49]) / 100);


            if (Parameter[50] == "0")
            {
                cb_fm.SelectedIndex = 1;
            }
            else if (Parameter[50] == "1")
            {
                cb_fm.SelectedIndex = 0;
            }

            SafeSetParValue(num_fm_wert, System.Convert.ToDecimal(Parameter[51]) / 100);
            SafeSetParValue(num_fm_hysterese, System.Convert.ToDecimal(Parameter[52]) / 100);
            SafeSetParValue(num_fm_ausloesung, System.Convert.ToDecimal(Parameter[53]) / 100);
            SafeSetParValue(num_fm_rueckfall, System.Convert.ToDecimal(Parameter[54]) / 100);


            if (Parameter[55] == "0")
            {
                cb_fmm.SelectedIndex = 1;
            }
            else if (Parameter[55] == "1")
            {
                cb_fmm.SelectedIndex = 0;
            }

            SafeSetParValue(num_fmm_wert, System.Convert.ToDecimal(Parameter[56]) / 100);
            SafeSetParValue(num_fmm_hysterese, System.Convert.ToDecimal(Parameter[57]) / 100);
            SafeSetParValue(num_fmm_ausloesung, System.Convert.ToDecimal(Parameter[58]) / 100);
            SafeSetParValue(num_fmm_rueckfall, System.Convert.ToDecimal(Parameter[59]) / 100);


            if (Parameter[60] == "0")
            {
                cb_dfdt.SelectedIndex = 1;
            }
            else if (Parameter[60] == "1")
            {
                cb_dfdt.SelectedIndex = 0;
            }

            // The df and dt slots are divided by 100 like every other numeric slot.
            SafeSetParValue(num_dfdt_dfwert, System.Convert.ToDecimal(Parameter[61]) / 100);
            SafeSetParValue(num_dfdt_dtwert, System.Convert.ToDecimal(Parameter[62]) / 100);
            SafeSetParValue(num_dfdt_ausloesung, System.Convert.ToDecimal(Parameter[63]) / 100);
            SafeSetParValue(num_dfdt_rueckfall, System.Convert.ToDecimal(Parameter[64]) / 100);


            if (Parameter[65] == "0")
            {
                cb_vk.SelectedIndex = 1;
            }
            else if (Parameter[65] == "1")
            {
                cb_vk.SelectedIndex = 0;
            }

            SafeSetParValue(num_vk_wert, System.Convert.ToDecimal(Parameter[66]) / 100);


            // Same nested form as the dfdt switch in CopyParameterFromForm: any code other than
            // "0" or "1" leaves the selection unchanged.
            if (Parameter[67] == "0")
            {
                cb_vk_sensitivity.SelectedIndex = 0;
            }
            else
            {
                if (Parameter[67] == "1")
                {
                    cb_vk_sensitivity.SelectedIndex = 1;
                }
            }

            SafeSetParValue(num_vk_blockade, System.Convert.ToDecimal(Parameter[68]) / 100);
            SafeSetParValue(num_vk_puls, System.Convert.ToDecimal(Parameter[69]) / 100);

            // Cleared only after every control has been set. An exception earlier in the method
            // (a field that is no number) leaves it true, and from then on CopyParameterFromForm
            // and the converters do nothing.
            block_insert_event = false;

            //launch green/red button ("Connect")
            if (startup == false)
            {
                // Waits 200 ms on the calling thread before the menu item is recoloured.
                System.Threading.Thread.Sleep(200);
                // Invoke runs the delegate on the thread that owns Hauptform's handle and waits
                // until it has finished.
                Hauptform.Invoke(new System.Windows.Forms.MethodInvoker(delegate ()
                {
                    comportToolStripMenuItem.BackColor = System.Drawing.Color.Green;
                }));
            }
        }

        /// <summary>
        /// Rebuilds Parameter from Parameter_Package and sets the value and hysteresis of the five
        /// voltage groups (up, upp, um, umm, up10) to the stored figure divided by √3; times and
        /// frequency values are left alone. Stored 40000 gives 400, then about 230.94. It starts
        /// from the package, not from the controls, so its source is whatever the last
        /// CopyParameterFromForm wrote. Does nothing while block_insert_event is true.
        /// </summary>
        private void InsertParameterIntoForm_Stern()
        {
            if (block_insert_event == false)
            {
                // Replaces the whole Parameter array; because of the package's trailing ';' the
                // new array is one element longer and ends in an empty string.
                Parameter = Parameter_Package.Split(';');
                // Value is set directly, not through SafeSetParValue, so a result outside the
                // control's range throws ArgumentOutOfRangeException. Math.Sqrt(3) is converted to
                // a decimal of about 1.7320508 before the division.
                num_up_wert.Value = (System.Convert.ToDecimal(Parameter[16]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_up_hysterese.Value = (System.Convert.ToDecimal(Parameter[17]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_upp_wert.Value = (System.Convert.ToDecimal(Parameter[21]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_upp_hysterese.Value = (System.Convert.ToDecimal(Parameter[22]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_um_wert.Value = (System.Convert.ToDecimal(Parameter[26]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_um_hysterese.Value = (System.Convert.ToDecimal(Parameter[27]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_umm_wert.Value = (System.Convert.ToDecimal(Parameter[31]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_umm_hysterese.Value = (System.Convert.ToDecimal(Parameter[32]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_up10_wert.Value = (System.Convert.ToDecimal(Parameter[36]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_up10_hysterese.Value = (System.Convert.ToDecimal(Parameter[37]) / 100) / System.Convert.ToDecimal(System.Math.Sqrt(3));
            }
        }

        /// <summary>
        /// Same slots as InsertParameterIntoForm_Stern, but multiplied by √3: stored 23000 gives
        /// 230, then about 398.37. It also re-splits the package, skips all work while
        /// block_insert_event is true and sets Value without clamping, so an out-of-range result
        /// throws.
        /// </summary>
        private void InsertParameterIntoForm_Dreieck()
        {
            if (block_insert_event == false)
            {
                // As in the Stern variant, Parameter is replaced by a fresh array from the last
                // package, dropping any slot changed since then without a new copy.
                Parameter = Parameter_Package.Split(';');
                num_up_wert.Value = (System.Convert.ToDecimal(Parameter[16]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_up_hysterese.Value = (System.Convert.ToDecimal(Parameter[17]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_upp_wert.Value = (System.Convert.ToDecimal(Parameter[21]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_upp_hysterese.Value = (System.Convert.ToDecimal(Parameter[22]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_um_wert.Value = (System.Convert.ToDecimal(Parameter[26]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_um_hysterese.Value = (System.Convert.ToDecimal(Parameter[27]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_umm_wert.Value = (System.Convert.ToDecimal(Parameter[31]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_umm_hysterese.Value = (System.Convert.ToDecimal(Parameter[32]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));

                num_up10_wert.Value = (System.Convert.ToDecimal(Parameter[36]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));
                num_up10_hysterese.Value = (System.Convert.ToDecimal(Parameter[37]) / 100) * System.Convert.ToDecimal(System.Math.Sqrt(3));
            }
        }
    }
}
