/*
 * Starts the Windows Forms app and runs Form1 on this thread's message loop until that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace CDMR_NEU_Kommunikation
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must precede creating any window, so it stays before new Form1().
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
