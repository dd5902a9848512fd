/*
 * Turns a raw event-history buffer from the device into 100 readable lines and keeps the
 * voltage-related controls consistent with the selected measurement type. InsertHistory builds two
 * strings for each record: a fixed-width one for listBox1 and a tab-separated one stored in the
 * Ereignisse array. listBox1_DrawItem later colours each list line by the words InsertHistory
 * appended, so label text and colour rules must change together. The measurement-type and
 * outer-conductor handlers rewrite nominal-voltage items and copy or scale the single-stage
 * voltage limits into the second-stage fields, with SternDreieck remembering the mode in effect.
 * On closing, the form releases the serial port held in Schnittstelle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;


namespace CDMR_NEU_Kommunikation
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Reads exactly 100 records of 18 bytes each, so array must hold at least 1800 bytes (the
        /// last index read is 99 * 18 + 17 = 1799), and Ereignisse must have at least 100 slots; a
        /// shorter array throws IndexOutOfRangeException partway through, leaving the list half
        /// filled. Multi-byte fields are big-endian: each byte is multiplied by 2^24, 2^16 or 2^8
        /// and summed. Within a record, bytes 0-3 are the time, 4-7 the date, 8-9 the event number
        /// and 10-17 up to four measured values whose meaning depends on the event number.
        /// </summary>
        private void InsertHistory(byte[] array)
        {
            //Zu erstellende Events
            int EreignisNr;
            int message;
            string Ereignisspeicher;
            // Clearing first means repeated reads replace the displayed history instead of
            // appending a second copy.
            listBox1.Items.Clear();

            for (int i = 0; i < 100; i++)
            {
                Ereignisspeicher = "Event ";
                // Pads the event number to three digits: i = 0 gives "Event 001: ", i = 41 gives
                // "Event 042: ", i = 99 gives "Event 100: ".
                if (i + 1 < 10) Ereignisspeicher += "00";
                else if (i + 1 < 100) Ereignisspeicher += "0";
                Ereignisspeicher += (i + 1).ToString() + ": ";

                // The date is stored as the decimal number DDMMYY; only its low six decimal digits
                // are used, and the century is always printed as "20". Example: 150324 gives
                // "15.03.2024".
                message = array[i * 18 + 4] * (int)Math.Pow(2, 24);
                message += array[i * 18 + 5] * (int)Math.Pow(2, 16);
                message += array[i * 18 + 6] * (int)Math.Pow(2, 8);
                message += array[i * 18 + 7];
                Ereignisspeicher += ((message / 100000) % 10).ToString();
                Ereignisspeicher += ((message / 10000) % 10).ToString();
                Ereignisspeicher += ".";
                Ereignisspeicher += ((message / 1000) % 10).ToString(); 
                Ereignisspeicher += ((message / 100) % 10).ToString();
                Ereignisspeicher += ".";
                Ereignisspeicher += "20";
                Ereignisspeicher += ((message / 10) % 10).ToString();
                Ereignisspeicher += ((message / 1) % 10).ToString();
                Ereignisspeicher += " ";

                // The time is stored as the decimal number HHMMSS and printed with colons.
                // Example: 93015 gives "09:30:15", because the missing leading digit comes out of
                // the division as 0.
                message = array[i * 18 + 0] * (int)Math.Pow(2, 24);
                message += array[i * 18 + 1] * (int)Math.Pow(2, 16);
                message += array[i * 18 + 2] * (int)Math.Pow(2, 8);
                message += array[i * 18 + 3];
                Ereignisspeicher += ((message / 100000) % 10).ToString();
                Ereignisspeicher += ((message / 10000) % 10).ToString();
                Ereignisspeicher += ":";
                Ereignisspeicher += ((message / 1000) % 10).ToString();
                Ereignisspeicher += ((message / 100) % 10).ToString();
                Ereignisspeicher += ":";
                Ereignisspeicher += ((message / 10) % 10).ToString();
                Ereignisspeicher += ((message / 1) % 10).ToString();
                // Ereignisse[i] is taken from the shared prefix here, before the list string gets
                // its two spaces; from this point on both strings grow in parallel, the list
                // string padded with spaces to fixed columns and the Ereignisse entry separated by
                // tabs.
                Ereignisse[i] = Ereignisspeicher;
                Ereignisspeicher += "  ";
                Ereignisse[i] += "\t";


                // Bytes 8-9 hold the event number that picks the label, the trip/return suffix and
                // which measured values follow.
                EreignisNr = array[i * 18 + 8] * (int)Math.Pow(2, 8);
                EreignisNr += array[i * 18 + 9];
                // Codes 1-12 and 21-32 share the same label in pairs; the suffix added after the
                // switch is what tells a trip (1-19) from a return (21-39). Labels in the list
                // string are space-padded to five characters so the following columns line up.
                switch (EreignisNr)
                {
                    case 0:
                        Ereignisspeicher += "Unused Entry";
                        Ereignisse[i] += "Unused Entry";
                        break;
                    case 1:
                    case 21:
                        Ereignisspeicher += "U>   ";
                        Ereignisse[i] += "U>\t";
                        break;
                    case 2:
                    case 22:
                        Ereignisspeicher += "U>>  ";
                        Ereignisse[i] += "U>>\t";
                        break;
                    case 3:
                    case 23:
                        Ereignisspeicher += "U<   ";
                        Ereignisse[i] += "U<\t";
                        break;
                    case 4:
                    case 24:
                        Ereignisspeicher += "U<<  ";
                        Ereignisse[i] += "U<<\t";
                        break;
                    case 5:
                    case 25:
                        Ereignisspeicher += "U10> ";
                        Ereignisse[i] += "U10>\t";
                        break;
                    case 6:
                    case 26:
                        Ereignisspeicher += "f>   ";
                        Ereignisse[i] += "f>\t";
                        break;
                    case 7:
                    case 27:
                        Ereignisspeicher += "f>>  ";
                        Ereignisse[i] += "f>>\t";
                        break;
                    case 8:
                    case 28:
                        Ereignisspeicher += "f<   ";
                        Ereignisse[i] += "f<\t";
                        break;
                    case 9:
                    case 29:
                        Ereignisspeicher += "f<<  ";
                        Ereignisse[i] += "f<<\t";
                        break;
                    case 10:
                    case 30:
                        Ereignisspeicher += "LL<  ";
                        Ereignisse[i] += "LL<\t";
                        break;
                    case 11:
                    case 31:
                        Ereignisspeicher += "RCF> ";
                        Ereignisse[i] += "RCF>\t";
                        break;
                    case 12:
                    case 32:
                        Ereignisspeicher += "Vk>  ";
                        Ereignisse[i] += "Vk>\t";
                        break;
                    case 48:
                        Ereignisspeicher += "fU-Logic activated (triggers U>,U<,f>,f<)";
                        Ereignisse[i] += "fU-Logic activiated (triggers U>,U<,f>,f<)";
                        break;
                    case 49:
                        Ereignisspeicher += "MAINS";
                        Ereignisse[i] += "MAINS";
                        break;
                    case 50:
                        Ereignisspeicher += "DEVICE ACTIVATED";
                        Ereignisse[i] += "DEVICE ACTIVATED";
                        break;
                    case 51:
                        Ereignisspeicher += "*PARAMETER GENERAL1 CHANGED";
                        Ereignisse[i] += "*PARAMETER GENERAL1 CHANGED";
                        break;
                    case 52:
                        Ereignisspeicher += "*PARAMETER GENERAL2 CHANGED";
                        Ereignisse[i] += "*PARAMETER GENERAL2 CHANGED";
                        break;
                    case 53:
                        Ereignisspeicher += "*PARAMETER GENERAL3 CHANGED";
                        Ereignisse[i] += "*PARAMETER GENERAL3 CHANGED";
                        break;
                    case 54:
                        Ereignisspeicher += "*PARAMETER U> STAGE1 CHANGED";
                        Ereignisse[i] += "*PARAMETER U> STAGE1 CHANGED";
                        break;
                    case 55:
                        Ereignisspeicher += "*PARAMETER U>> STAGE2 CHANGED";
                        Ereignisse[i] += "*PARAMETER U>> STAGE2 CHANGED";
                        break;
                    case 56:
                        Ereignisspeicher += "*PARAMETER U< STAGE1 CHANGED";
                        Ereignisse[i] += "*PARAMETER U< STAGE1 CHANGED";
                        break;
                    case 57:
                        Ereignisspeicher += "*PARAMETER U<< STAGE2 CHANGED";
                        Ereignisse[i] += "*PARAMETER U<< STAGE2 CHANGED";
                        break;
                    case 58:
                        Ereignisspeicher += "*PARAMETER U10> CHANGED";
                        Ereignisse[i] += "*PARAMETER U10> CHANGED";
                        break;
                    case 59:
                        Ereignisspeicher += "*PARAMETER f> STAGE1 CHANGED";
                        Ereignisse[i] += "*PARAMETER f> STAGE1 CHANGED";
                        break;
                    case 60:
                        Ereignisspeicher += "*PARAMETER f>> STAGE2 CHANGED";
                        Ereignisse[i] += "*PARAMETER f>> STAGE2 CHANGED";
                        break;
                    case 61:
                        Ereignisspeicher += "*PARAMETER f< STAGE1 CHANGED";
                        Ereignisse[i] += "*PARAMETER f< STAGE1 CHANGED";
                        break;
                    case 62:
                        Ereignisspeicher += "*PARAMETER f<< STAGE2 CHANGED";
                        Ereignisse[i] += "*PARAMETER f<< STAGE2 CHANGED";
                        break;
                    case 63:
                        Ereignisspeicher += "*PARAMETER RoCoF CHANGED";
                        Ereignisse[i] += "*PARAMETER RoCoF CHANGED";
                        break;
                    case 64:
                        Ereignisspeicher += "*PARAMETER Vk> CHANGED";
                        Ereignisse[i] += "*PARAMETER Vk> CHANGED";
                        break;
                    case 65:
                        Ereignisspeicher += "*PARAMETER CHANGED - PC";
                        Ereignisse[i] += "*PARAMETER CHANGED - PC";
                        break;
                    case 70:
                        Ereignisspeicher += "SINGLE FAULT - FAIL";
                        Ereignisse[i] += "SINGLE FAULT - FAIL";
                        break;
                    case 71:
                        Ereignisspeicher += "BLOCK INPUT - ON";
                        Ereignisse[i] += "BLOCK INPUT - ON";
                        break;
                    case 72:
                        Ereignisspeicher += "BLOCK INPUT - OFF";
                        Ereignisse[i] += "BLOCK INPUT - OFF";
                        break;
                    case 73:
                        Ereignisspeicher += "AUXILIARY CONTACT H1";
                        Ereignisse[i] += "AUXILIARY CONTACT H1";
                        break;
                    case 74:
                        Ereignisspeicher += "AUXILIARY CONTACT H2";
                        Ereignisse[i] += "AUXILIARY CONTACT H2";
                        break;
                    case 75:
                        Ereignisspeicher += "AUXILIARY CONTACT H12";
                        Ereignisse[i] += "AUXILIARY CONTACT H12";
                        break;
                    case 80:
                        Ereignisspeicher += "L1-2-3 SEQ trip";
                        Ereignisse[i] += "L1-2-3 SEQ trip";
                        break;
                    case 81:
                        Ereignisspeicher += "Block Active";
                        Ereignisse[i] += "Block Active";
                        break;
                    case 82:
                        Ereignisspeicher += "Block Inact.";
                        Ereignisse[i] += "Block Inact.";
                        break;
                    case 129:
                        Ereignisspeicher += "INT ComErr MP";
                        Ereignisse[i] += "INT ComErr MP";
                        break;
                    case 130:
                        Ereignisspeicher += "INT ComErr CP";
                        Ereignisse[i] += "INT ComErr CP";
                        break;
                    case 131:
                        Ereignisspeicher += "INT Err CP";
                        Ereignisse[i] += "INT Err CP";
                        break;
                    case 132:
                        Ereignisspeicher += "INT Para Diff";
                        Ereignisse[i] += "INT Para Diff";
                        break;
                    case 133:
                        Ereignisspeicher += "INT Para CErr";
                        Ereignisse[i] += "INT Para CErr";
                        break;
                    case 254:
                        Ereignisspeicher += "INT Testevent";
                        Ereignisse[i] += "INT Testevent";
                        break;
                    // Any code without its own case still produces a line; the number is printed
                    // so that unlisted codes can be identified in the output.
                    default:
                        Ereignisspeicher += "Unknown Event No. " + EreignisNr.ToString();
                        Ereignisse[i] += "Unknown Event No. " + EreignisNr.ToString();
                        break;
                }
                // Codes 21-39 get "return", codes 1-19 get "trip" and 49 gets "OK". Codes 20,
                // 40-48 and everything from 50 up get no suffix, and 0 (an unused slot) gets
                // nothing at all.
                if (EreignisNr != 0)
                {
                    if (EreignisNr > 20 & EreignisNr < 40)
                    {
                        Ereignisspeicher += "return    ";
                        Ereignisse[i] += "return\t";
                    }
                    else if (EreignisNr > 0 & EreignisNr < 20)
                    {
                        Ereignisspeicher += "trip      ";
                        Ereignisse[i] += "trip\t";
                    }
                    else if (EreignisNr == 49)
                    {
                        Ereignisspeicher += " OK        ";
                        Ereignisse[i] += " OK\t\t";
                    }
                }

                if (EreignisNr != 0) //Bei leeren Events nicht nötig
                {
                    // Only code 11 shows its value here; code 31 shares the label but falls
                    // through to the frequency-and-voltage branch. Bytes 10-11 are the rate of
                    // change in hundredths of Hz/s: 250 gives " 2,50Hz/s" in the list and
                    // "2.50Hz/s" (with the current culture's decimal separator) in Ereignisse.
                    if (EreignisNr == 11)
                    {
                        message = array[i * 18 + 10] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 11];
                        if (message >= 10000)
                        {
                            // A fifth digit would widen the column, so one trailing pad space from
                            // the suffix is removed first. Example: 12345 gives "123,45Hz/s" in
                            // the same column width as a four-digit value.
                            Ereignisspeicher = Ereignisspeicher.Remove(Ereignisspeicher.Length - 1);
                            Ereignisspeicher += ((message / 10000) % 10).ToString();
                        }
                        if (message >= 1000) Ereignisspeicher += ((message / 1000) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 100) % 10).ToString();
                        Ereignisspeicher += ",";
                        Ereignisspeicher += ((message / 10) % 10).ToString();
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "Hz/s";
                        Ereignisse[i] += ((float)message / 100).ToString("0.00");
                        Ereignisse[i] += "Hz/s";
                    }
                    else if (EreignisNr == 12) //Zweite Sondermeldung
                    {
                        message = array[i * 18 + 10] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 11];
                        Ereignisspeicher += "         ";
                        Ereignisse[i] += "\t";

                        // Each of the three values in bytes 12-17 is an angle in whole degrees
                        // with an offset sign: values from 1000 up mean 1000 minus... negative, so
                        // 1120 is shown as "-120°", while exactly 1000 shows 0 without a minus.
                        // Values below 1000 are positive. The list string right-aligns three digit
                        // places, so 45 becomes "   45°  ".
                        message = array[i * 18 + 12] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 13];
                        if (message >= 1000)
                        {
                            message -= 1000;
                            if (message > 0)
                            {
                                Ereignisspeicher += " -";
                                Ereignisse[i] += "-";
                            }
                            else Ereignisspeicher += "  ";
                        }
                        else Ereignisspeicher += "  ";
                        if (message >= 100) Ereignisspeicher += ((message / 100) % 10).ToString();
                        else Ereignisspeicher += " ";
                        if (message >= 10) Ereignisspeicher += ((message / 10) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "°  ";
                        Ereignisse[i] += message.ToString("0");
                        Ereignisse[i] += "°\t";

                        message = array[i * 18 + 14] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 15];
                        if (message >= 1000)
                        {
                            message -= 1000;
                            if (message > 0)
                            {
                                Ereignisspeicher += " -";
                                Ereignisse[i] += "-";
                            }
                            else Ereignisspeicher += "  ";
                        }
                        else Ereignisspeicher += "  ";
                        if (message >= 100) Ereignisspeicher += ((message / 100) % 10).ToString();
                        else Ereignisspeicher += " ";
                        if (message >= 10) Ereignisspeicher += ((message / 10) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "°  ";
                        Ereignisse[i] += message.ToString("0");
                        Ereignisse[i] += "°\t";

                        message = array[i * 18 + 16] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 17];
                        if (message >= 1000)
                        {
                            message -= 1000;
                            if (message > 0)
                            {
                                Ereignisspeicher += " -";
                                Ereignisse[i] += "-";
                            }
                            else Ereignisspeicher += "  ";
                        }
                        else Ereignisspeicher += "  ";
                        if (message >= 100) Ereignisspeicher += ((message / 100) % 10).ToString();
                        else Ereignisspeicher += " ";
                        if (message >= 10) Ereignisspeicher += ((message / 10) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "°  ";
                        Ereignisse[i] += message.ToString("0");
                        Ereignisse[i] += "°\t";
                    }
                    else if (EreignisNr < 50 & EreignisNr != 48)
                    {
                        //Frequenz
                        message = array[i * 18 + 10] * (int)Math.Pow(2, 8);
                        // Bytes 12-17 hold three voltages in tenths of a volt. The list string
                        // right-aligns four digits with one decimal: 2301 gives "230,1V" and 575
                        // gives " 57,5V". Values of 10000 or more lose their top digit in the list
                        // string but not in Ereignisse.
                        message += array[i * 18 + 11];
                        // This branch covers codes below 50 other than 48, 11 and 12. It shows the
                        // frequency in hundredths of Hz and three phase-to-neutral voltages in
                        // tenths of a volt. Example: a frequency of 5000 gives "50,00Hz". The
                        // thousands digit prints from 1000 on.
                        if (message >= 1000) Ereignisspeicher += ((message / 1000) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 100) % 10).ToString();
                        Ereignisspeicher += ",";
                        Ereignisspeicher += ((message / 10) % 10).ToString();
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "Hz  ";
                        // Ereignisse uses culture-dependent number formatting, while the list
                        // string always uses a comma because it builds the digits by hand; the two
                        // strings can therefore differ in their decimal separator.
                        Ereignisse[i] += ((float)message / 100).ToString("0.00");
                        Ereignisse[i] += "Hz\t";

                        //U_L1N
                        message = array[i * 18 + 12] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 13];
                        if (message >= 1000) Ereignisspeicher += ((message / 1000) % 10).ToString();
                        else Ereignisspeicher += " ";
                        if (message >= 100) Ereignisspeicher += ((message / 100) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 10) % 10).ToString();
                        Ereignisspeicher += ",";
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "V  ";
                        Ereignisse[i] += ((float)message / 10).ToString("0.0");
                        Ereignisse[i] += "V\t";

                        //U_L2N
                        message = array[i * 18 + 14] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 15];
                        if (message >= 1000) Ereignisspeicher += ((message / 1000) % 10).ToString();
                        else Ereignisspeicher += " ";
                        if (message >= 100) Ereignisspeicher += ((message / 100) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 10) % 10).ToString();
                        Ereignisspeicher += ",";
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "V  ";
                        Ereignisse[i] += ((float)message / 10).ToString("0.0");
                        Ereignisse[i] += "V\t";

                        //U_L3N
                        message = array[i * 18 + 16] * (int)Math.Pow(2, 8);
                        message += array[i * 18 + 17];
                        if (message >= 1000) Ereignisspeicher += ((message / 1000) % 10).ToString();
                        else Ereignisspeicher += " ";
                        if (message >= 100) Ereignisspeicher += ((message / 100) % 10).ToString();
                        else Ereignisspeicher += " ";
                        Ereignisspeicher += ((message / 10) % 10).ToString();
                        Ereignisspeicher += ",";
                        Ereignisspeicher += ((message / 1) % 10).ToString();
                        Ereignisspeicher += "V  ";
                        Ereignisse[i] += ((float)message / 10).ToString("0.0");
                        Ereignisse[i] += "V\t";
                    }
                }
                // Only the fixed-width string goes to the list box; the tab-separated version
                // stays in Ereignisse for other code to use.
                listBox1.Items.Add(Ereignisspeicher);
            }
        }

        /// <summary>
        /// CopyParameterFromForm runs first so the values currently shown are saved before the
        /// fields are refilled for the other mode. Comparing against SternDreieck makes the handler
        /// act only on a real change of mode, so selecting the mode already in effect does nothing.
        /// Star mode offers 57V/230V and enables the outer-conductor option; delta offers 100V/400V
        /// and disables it.
        /// </summary>
        private void cb_messung_SelectedIndexChanged(object sender, EventArgs e)
        {
            CopyParameterFromForm();
            if (cb_messung.Text == Stern & cb_messung.Text != SternDreieck)
            {
                cb_nennspannung.Items[0] = " 57V";
                cb_nennspannung.Items[1] = "230V";
                SternDreieck = Stern;
                cb_inselnetz_aussenleiter.Enabled = true;
                InsertParameterIntoForm_Stern();

            }
            else if (cb_messung.Text == Dreieck & cb_messung.Text != SternDreieck)
            {
                cb_nennspannung.Items[0] = "100V";
                cb_nennspannung.Items[1] = "400V";
                SternDreieck = Dreieck;
                cb_inselnetz_aussenleiter.Enabled = false;
                InsertParameterIntoForm_Dreieck();
                // In delta mode the outer-conductor option is not available, so an "ON" setting is
                // moved to the entry at index 1; changing SelectedIndex raises that combo box's
                // SelectedIndexChanged event, which updates the second-stage voltage fields.
                if (cb_inselnetz_aussenleiter.Text == "ON") cb_inselnetz_aussenleiter.SelectedIndex = 1;
            }

            
        }


        /// <summary>
        /// Returns Speicherpfad when it is set and the user's Documents folder when it is the empty
        /// string. A null Speicherpfad is not equal to "" and would be returned as null.
        /// </summary>
        private string getSpeicherpfad()
        {
            string pfad;

            if (Speicherpfad == "") pfad = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else pfad = Speicherpfad;
            return pfad;
        }


        /// <summary>
        /// Pins the value to 1, so any user change snaps straight back. NumericUpDown raises
        /// ValueChanged only when the value actually changes, so setting it to 1 again does not
        /// call this handler endlessly.
        /// </summary>
        private void num_dfdt_dtwert_ValueChanged(object sender, EventArgs e)
        {
            num_dfdt_dtwert.Value = 1;
        }

        /// <summary>
        /// In star mode with "ON", the second stages follow the first stages scaled from
        /// phase-to-neutral to phase-to-phase: threshold and hysteresis are multiplied by √3, so
        /// 230 becomes about 398.37, while trip and reset times are copied unchanged. With "OFF",
        /// the stage selection is set to index 1 and all values are copied 1:1. "ON" in delta mode
        /// changes nothing. Assigning a value outside a NumericUpDown's Minimum/Maximum throws
        /// ArgumentOutOfRangeException, so the scaled values must fit the second-stage ranges.
        /// </summary>
        private void cb_inselnetz_aussenleiter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_inselnetz_aussenleiter.Text == "ON" & cb_messung.Text == Stern)
            {
                cb_upp.SelectedIndex = cb_up.SelectedIndex;
                cb_umm.SelectedIndex = cb_um.SelectedIndex;
                num_upp_wert.Value = num_up_wert.Value * (Decimal)Math.Sqrt(3);
                num_umm_wert.Value = num_um_wert.Value * (Decimal)Math.Sqrt(3);
                num_upp_hysterese.Value = num_up_hysterese.Value * (Decimal)Math.Sqrt(3);
                num_umm_hysterese.Value = num_um_hysterese.Value * (Decimal)Math.Sqrt(3);
                num_upp_ausloesung.Value = num_up_ausloesung.Value;
                num_umm_ausloesung.Value = num_um_ausloesung.Value;
                num_upp_rueckfall.Value = num_up_rueckfall.Value;
                num_umm_rueckfall.Value = num_um_rueckfall.Value;
            }
            else if(cb_inselnetz_aussenleiter.Text == "OFF")
            {
                cb_upp.SelectedIndex = 1;
                cb_umm.SelectedIndex = 1;
                num_upp_wert.Value = num_up_wert.Value;
                num_umm_wert.Value = num_um_wert.Value;
                num_upp_hysterese.Value = num_up_hysterese.Value;
                num_umm_hysterese.Value = num_um_hysterese.Value;
                num_upp_ausloesung.Value = num_up_ausloesung.Value;
                num_umm_ausloesung.Value = num_um_ausloesung.Value;
                num_upp_rueckfall.Value = num_up_rueckfall.Value;
                num_umm_rueckfall.Value = num_um_rueckfall.Value;
            }
        }

        /// <summary>
        /// Only an open port is cleaned up; a port that exists but is closed is left as it is.
        /// Pending data in both directions is thrown away and handshaking and RTS are switched off
        /// before Close, so the port is released without waiting for buffered transfers, and
        /// Dispose then frees the handle.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            //COM-Port soll nach Schließung des Programms freigegeben werden
            if (Schnittstelle!=null && Schnittstelle.IsOpen)
            {
                Schnittstelle.DiscardInBuffer();
                Schnittstelle.DiscardOutBuffer();
                Schnittstelle.Handshake = Handshake.None;
                Schnittstelle.RtsEnable = false;
                Schnittstelle.Close();
                Schnittstelle.Dispose();
            }
        }

        /// <summary>
        /// Colours each line by keywords in its text, and the first matching rule wins: "trip",
        /// "fU-Logic" or "AUXILIARY CONTACT" give orange; "CHANGED", "ACTIVATED", "BLOCK" or
        /// "Block" give white; "FAIL" or "INT " give red; unknown codes give violet; unused slots
        /// give light pink; all other lines, such as returns and "MAINS OK", give green. Because of
        /// this order, an unknown code 13 ("Unknown Event No. 13trip") is drawn orange, while
        /// unknown code 35 is violet.
        /// </summary>
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            bool drawBorder = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            int index = e.Index;

            
            // Index is -1 when the list is empty, so the guard skips the text and colour but the
            // background and focus rectangle are still drawn.
            if (index >= 0 && index < listBox1.Items.Count)
            {
                string text = listBox1.Items[index].ToString();
                Graphics g = e.Graphics;

                if (text.Contains("trip") | text.Contains("fU-Logic") | text.Contains("AUXILIARY CONTACT"))
                {
                    g.FillRectangle(new SolidBrush(Color.Orange), e.Bounds);
                    g.DrawRectangle(new Pen(Brushes.Orange, 2), e.Bounds);

                }
                else if (text.Contains("CHANGED") | text.Contains("ACTIVATED") | text.Contains("BLOCK") | text.Contains("Block"))
                {
                    // the color of the brush decides the color of the highlight 
                    g.FillRectangle(new SolidBrush(Color.White), e.Bounds);
                    g.DrawRectangle(new Pen(Brushes.White, 2), e.Bounds);
                }
                else if (text.Contains("FAIL") || text.Contains("INT "))
                {
                    g.FillRectangle(new SolidBrush(Color.Red), e.Bounds);
                    g.DrawRectangle(new Pen(Brushes.Red, 2), e.Bounds);
                }
                else if (text.Contains("Unknown Event No."))
                {
                    g.FillRectangle(new SolidBrush(Color.Violet), e.Bounds);
                    g.DrawRectangle(new Pen(Brushes.Violet, 2), e.Bounds);
                }
                else if (text.Contains("Unused Entry"))
                {
                    g.FillRectangle(new SolidBrush(Color.LightPink), e.Bounds);
                    g.DrawRectangle(new Pen(Brushes.LightPink, 2), e.Bounds);
                }
                else
                {
                    g.FillRectangle(new SolidBrush(Color.LimeGreen), e.Bounds);
                    g.DrawRectangle(new Pen(Brushes.LimeGreen, 2), e.Bounds);
                }
                // The selected line keeps its category colour and gets only a black frame drawn
                // over it, so the colour stays readable when the line is selected.
                if (drawBorder)
                {
                    g.DrawRectangle(new Pen(Brushes.Black, 2), e.Bounds);
                }
                // The text is drawn at the top-left corner of the item bounds, with no clipping or
                // ellipsis, using the list box's font.
                g.DrawString(text, e.Font,new SolidBrush(Color.Black), new PointF(e.Bounds.X, e.Bounds.Y));
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Bereinigt alle verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; they are disposed only when
            // disposing is true, meaning the call did not come from a finalizer, and the base
            // class is always disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
