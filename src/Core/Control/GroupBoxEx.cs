/*
 * Draws a group box by hand. A border line in BorderColor runs at half the title's height and is
 * broken where the title text sits, and the title is drawn in TitleColor at TitlePaddingLeft.
 * Setting any appearance property repaints the control, and the control styles hand it all of its
 * painting, double-buffered.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    /// <summary>GroupBox with a coloured border and title.</summary>
    public class GroupBoxEx : GroupBox
    {
        private bool borderAll;
        private Color borderColor = Color.DarkGray;
        private Color titleColor = SystemColors.ControlText;
        private int titlePaddingLeft = 8;

        public GroupBoxEx()
        {
            // UserPaint with AllPaintingInWmPaint leaves the whole face to OnPaint, and
            // ResizeRedraw repaints on every size change so the right and bottom lines follow the
            // edges.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Border on all four sides; otherwise only the top line.</summary>
        public bool BorderAll
        {
            get { return borderAll; }
            set { borderAll = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; Invalidate(); }
        }

        public int TitlePaddingLeft
        {
            get { return titlePaddingLeft; }
            set { titlePaddingLeft = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            var title = TextRenderer.MeasureText(g, Text ?? "", Font);
            // The line runs through the middle of the title's height; a title 17 px high puts it
            // at y = 8, by integer division.
            var top = title.Height / 2;
            using (var pen = new Pen(BorderColor))
            {
                // Width - 1 and Height - 1 are the last pixel column and row, so the right and
                // bottom lines fall inside the control.
                var right = Width - 1;
                var bottom = Height - 1;
                if (BorderAll)
                {
                    g.DrawLine(pen, 0, top, 0, bottom);
                    g.DrawLine(pen, 0, bottom, right, bottom);
                    g.DrawLine(pen, right, top, right, bottom);
                }
                // The top line is broken where the title sits.
                if (string.IsNullOrEmpty(Text))
                {
                    g.DrawLine(pen, 0, top, right, top);
                }
                else
                {
                    g.DrawLine(pen, 0, top, TitlePaddingLeft, top);
                    g.DrawLine(pen, TitlePaddingLeft + title.Width, top, right, top);
                }
            }
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(g, Text, Font, new Point(TitlePaddingLeft, 0), TitleColor);
            }
        }
    }
}
