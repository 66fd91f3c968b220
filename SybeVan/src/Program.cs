/*
 * The entry point: reads command-line flags, points the language files at a folder under the
 * user's application data, and refuses to start a second copy. It then runs the main form. "-Test"
 * or "-test" sets the Testing flag, and "-Hide" makes FrmMain receive true.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;


using EsyGlobalization;

namespace SybeVan
{
    static class Program
    {
        static bool p_Testing = false;
        public static bool Testing
        {
            get { return p_Testing; }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Exact match: only "-Test" or "-test" count, not "-TEST".
            if((Array.Exists(args, x => x.Equals("-Test")))
             || (Array.Exists(args, x => x.Equals("-test"))) )
            {
                p_Testing = true;
            }

            Thread.CurrentThread.Name = "Main";

            // Language files are read from <company>\<product>\data\language inside the user's
            // application data folder.
            EsyGlobalization.WinFormGlobalizator.Path = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Application.CompanyName,
                    Application.ProductName,
                    @"data",
                    @"language");

            // The count includes this process, so a value above 1 means another copy is running.
            // The fetched message is used as a format string with the product name as its
            // argument.
            if (SybeVan.ProcessTool.CurrentProcess.GetNbInstance(Application.ProductName) > 1)
            {
                string msg = EsyGlobalization.TextGlobalizator.GetMessageString(@"Program.evenRunning", Application.ProductName, Application.CurrentCulture);
                string strToDisplay = String.Format(msg, Application.ProductName);

                MessageBox.Show(
                    strToDisplay,
                    Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // Must run before the first form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Only the exact text "-Hide" matches.
            if (Array.Exists(args, x => x.Equals("-Hide")))
            {
                Application.Run(new SybeVan.FrmMain(true));
            }
            else
            {
                Application.Run(new SybeVan.FrmMain(false));
            }
        }
    }
}
