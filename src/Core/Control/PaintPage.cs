using System.Windows.Forms;
using Scan.Model;

namespace Scan.Core.Control
{
    /// <summary>Tab page holding the PaintBox of one page.</summary>
    public class PaintPage : TabPage
    {
        public Page Page { get; set; }
        public PaintBox PaintBox { get; set; }
    }
}
