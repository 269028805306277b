/*
 * Starts the Windows Forms application only after checking that the dnssd.dll service-discovery
 * library can be loaded. If the library cannot be loaded, it shows a warning, opens a download
 * page in the default browser and exits without creating the main form.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DaltaLia
{
    static class Program
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr LoadLibrary(string libraryName);

        /// <summary>
        /// Returns false only when LoadLibrary gives back a zero handle; a DllNotFoundException
        /// returns true, and any other exception leaves the handle at zero, so it is treated as a
        /// missing library.
        /// </summary>
        private static bool checkBonjour()
        {
            IntPtr dnssd = IntPtr.Zero;

            try
            {
                dnssd = LoadLibrary("dnssd.dll");
            }
            catch (DllNotFoundException)
            {
                return true;
            }
            catch (Exception)
            {

            }

            if (dnssd == IntPtr.Zero)
            {
                String message = "In order to use ZalmeNix Synch you should install Apple's Bonjour Print Services for Windows.\nYour internet browser will now open to let you download the file.";
                String url = "http://www.apple.com/support/downloads/bonjourforwindows.html";

                // Only an Italian UI culture gets the translated text; every other language keeps
                // the English message.
                if (System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName == "it")
                {
                    message = "Per poter usare ZalmeNix Synch occorre installare 'Servizi di stampa Bonjour per Windows' dal sito Apple.\nVerrà adesso aperto il tuo browser internet per permetterti di scaricare il file.";
                }

                MessageBox.Show(message, "ZalmeNix Synch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Passing a URL to Process.Start opens it through the shell in the default
                // browser.
                System.Diagnostics.Process.Start(url);
                return false;
            }

            return true;
        }

        
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Visual styles are enabled before the check, so the warning box is drawn with them.
            if (!checkBonjour())
            {
                return;
            }
            Application.Run(new frmMain());
        }
    }
}
