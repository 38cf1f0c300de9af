using System;
using System.Windows.Forms;

namespace Scan.UI
{
    internal static class Program
    {
        /// <summary>Shows the login window; on OK runs the main window for the Token it built.</summary>
        [STAThread]
        private static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (var login = new FormLogin())
            {
                if (login.ShowDialog() != DialogResult.OK) return;
                Application.Run(new FormMain(login.Token));
            }
        }
    }
}
