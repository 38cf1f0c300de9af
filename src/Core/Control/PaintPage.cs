/*
 * Wraps one template page in a scrollable tab page, with a PaintBox at the origin that shows the
 * page image and draws the page's graphs in the tab's mode.
 */
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core.Control
{
    /// <summary>Tab page holding the PaintBox of one page.</summary>
    public class PaintPage : TabPage
    {
        public PaintPage(Page page, Image<Gray, byte> image, PaintTabMode mode)
        {
            // Name must equal the page's key in Paper.Pages, because PaintTab.Distinguish looks up
            // each tab's page by it.
            Name = Text = page.Name;
            AutoScroll = true;
            Page = page;
            PaintBox = new PaintBox { Location = new System.Drawing.Point(0, 0), Mode = mode, Graphs = page.Graphs };
            PaintBox.LoadImage(image);
            Controls.Add(PaintBox);
        }

        public Page Page { get; set; }
        public PaintBox PaintBox { get; set; }
    }
}
