using System;
using System.Windows.Forms;

namespace Scan.UI
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            throw new NotImplementedException();
        }
    }
}
