/*
 * Starts the installer by running Form1 as the main window on a single-threaded apartment thread
 * with visual styles enabled.
 */
using System;
using System.Windows.Forms;

namespace Setup_ShakeII
{
    static class Program
    {
        /// <summary>
        /// Hauptpunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
