using System.Drawing;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    /// <summary>GroupBox with a coloured border and title.</summary>
    public class GroupBoxEx : GroupBox
    {
        public bool BorderAll { get; set; }
        public Color BorderColor { get; set; }
        public Color TitleColor { get; set; }
        public int TitlePaddingLeft { get; set; }
    }
}
