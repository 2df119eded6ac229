/*
 * Starts the application: both exception hooks are registered first, so a failure later on,
 * including while the main form is built, is logged as fatal, shown in a message box and ends the
 * program. It then logs version, executable path and OS version, runs MainForm on the
 * single-threaded apartment thread until it closes, and logs the exit.
 */
using System;
using System.Windows.Forms;
using App;
using C;

namespace FilterEditor
{
    static class Program
    {
        /// <summary>
        /// Main funcion
        /// </summary>
        [STAThread]
        static void Main()
        {
            // ThreadException covers exceptions escaping Windows Forms handlers on the UI thread;
            // the app-domain hook covers the rest.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ApplicationOnThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomainOnUnhandledException);

            AppLog.Logger.Info("Starting ART " + Application.ProductVersion);
            AppLog.Logger.Info("Application path: " + Application.ExecutablePath);
            OperatingSystem osInfo = Environment.OSVersion;
            AppLog.Logger.Info("System info: " + osInfo.VersionString);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
            AppLog.Logger.Info("Exiting ART");
        }

        private static void ApplicationOnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            AppLog.Logger.FatalException("ThreadException", e.Exception);
            MessageBox.Show(e.Exception.Message, "UnhandledException", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            Application.Exit();
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            AppLog.Logger.FatalException("UnhandledException", (Exception)args.ExceptionObject);
            MessageBox.Show(((Exception)args.ExceptionObject).Message, "UnhandledException", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            Application.Exit();
        }
    }
}
