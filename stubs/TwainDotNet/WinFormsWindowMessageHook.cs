// Stand-in for the TWAIN scanner library's WinForms message hook (a scanner is a device and
// can't be had here): it only carries the window on whose UI thread the pages are handed over.
using System.Windows.Forms;

namespace TwainDotNet.WinFroms
{
    public class WinFormsWindowMessageHook
    {
        public WinFormsWindowMessageHook(Form window)
        {
            Window = window;
        }

        public Form Window { get; }
    }
}
