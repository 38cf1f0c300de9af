/*
 * Shows one grayscale page image scaled by a zoom factor, and lets the user draw, select, move and
 * delete rectangle graphs over it or paint pixels into it. The control sizes itself to the image
 * times the zoom, and mouse positions are divided by the zoom, so graphs are kept in image pixels.
 * LoadImage keeps the image Correct rotates from; rotations, fills and Correct replace
 * OriginalImage and rebuild the bitmap OnPaint draws. Drawing graphs and selecting need Design
 * mode, but Black and White fills work in any mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core.Control
{
    /// <summary>Zoomable canvas of one page image with its drawable graphs.</summary>
    public class PaintBox : System.Windows.Forms.Control
    {
        /// <summary>
        /// The image last passed to LoadImage. Correct always rotates from it, so correcting twice
        /// does not add the angles up.
        /// </summary>
        private Image<Gray, byte> loaded;
        private Bitmap bitmap;
        private float zoom = 1f;
        /// <summary>
        /// Image-space point where the current drag began, or null when no drag is in progress; end
        /// follows the mouse during the drag.
        /// </summary>
        private PointF? start;
        private PointF end;
        /// <summary>
        /// Graphs picked by left clicks. It can still hold graphs no longer in Graphs, which
        /// KeyAdjusting filters out.
        /// </summary>
        private readonly List<Graph> selected = new List<Graph>();

        public PaintBox()
        {
            // No double buffering: under Mono a buffered control stays blank until its size changes.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public Image<Gray, byte> OriginalImage { get; private set; }
        public GraphCollection Graphs { get; set; } = new GraphCollection();
        public GraphTypes GraphTypes { get; } = new GraphTypes();
        /// <summary>Drawing tool: "" select, "Black", "White", "Line", or a Graph type.</summary>
        public string GraphType { get; set; } = "";
        public PaintTabMode Mode { get; set; }
        /// <summary>File the image was loaded from (Save writes back to it).</summary>
        public string FilePath { get; set; }

        /// <summary>Right double click on graphs (sender Graph[]).</summary>
        public event MouseEventHandler MouseValidDoubleClick;
        /// <summary>A graph was drawn and added (sender Graph).</summary>
        public event MouseEventHandler MouseDrawed;
        /// <summary>Selected graphs were deleted (sender Graph[]).</summary>
        public event EventHandler GraphDeleted;

        /// <summary>
        /// Each step multiplies or divides the zoom by 1.25, so two ZoomIn calls from 1 give
        /// 1.5625; InitSize returns to 1.
        /// </summary>
        public void ZoomIn() => SetZoom(zoom * 1.25f);
        public void ZoomOut() => SetZoom(zoom / 1.25f);
        public void InitSize() => SetZoom(1f);

        public void RotateFlip180()
        {
            var src = OriginalImage.Data;
            int h = src.GetLength(0), w = src.GetLength(1);
            // Each pixel (y, x) goes to the opposite corner (h-1-y, w-1-x); in a 3×4 image, (0, 0)
            // lands at (2, 3).
            var dst = new byte[h, w];
            for (var y = 0; y < h; y++)
                for (var x = 0; x < w; x++)
                    dst[h - 1 - y, w - 1 - x] = src[y, x];
            LoadImage(new Image<Gray, byte>(dst));
        }

        /// <summary>Rotates the image 90° clockwise.</summary>
        public void RotateFlip90()
        {
            var src = OriginalImage.Data;
            int h = src.GetLength(0), w = src.GetLength(1);
            // Width and height swap, and source row y becomes column h-1-y, so the top row ends up
            // as the rightmost column. With h = 3, (0, x) goes to (x, 2).
            var dst = new byte[w, h];
            for (var y = 0; y < h; y++)
                for (var x = 0; x < w; x++)
                    dst[x, h - 1 - y] = src[y, x];
            LoadImage(new Image<Gray, byte>(dst));
        }

        /// <summary>
        /// Writes the current image back (PNG data) to the file it was loaded from, through a stream
        /// so that MONO_IOMAP maps the forms' backslash paths.
        /// </summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(FilePath)) return;
            using (var b = OriginalImage.ToBitmap())
            using (var stream = File.Create(FilePath))
                b.Save(stream, ImageFormat.Png);
        }

        public void LoadImage(Image<Gray, byte> image)
        {
            loaded = image;
            SetImage(image);
        }

        /// <summary>Straightens the image as loaded so that the page's correction line becomes horizontal.</summary>
        public void Correct()
        {
            var line = Graphs.Values.FirstOrDefault(x => x.Type == "Line");
            if (line == null || loaded == null) return;
            var r = line.RectangleF;
            // The line's rectangle holds its start point and the signed vector to its end, so
            // Atan2 gives its slope; 1000 px right and 17 px down gives about 0.017 rad.
            var angle = Math.Atan2(r.Height, r.Width);
            // A line drawn right to left is folded back into (-π/2, π/2]. From (100, 0) to (0, 10)
            // the angle is π - 0.0997, which becomes -0.0997, the same tilt.
            if (Math.Abs(angle) > Math.PI / 2) angle += angle > 0 ? -Math.PI : Math.PI;
            // Rotate samples the source along the tilted direction, so the line's pixels land on
            // one horizontal row.
            SetImage(Rotate(loaded, angle));
        }

        /// <summary>Arrow keys move the selected graphs (Shift: 5 px), Delete removes them.</summary>
        public void KeyAdjusting(KeyEventArgs e)
        {
            // Only selected graphs still stored under their own name count, so a graph removed or
            // replaced elsewhere is not moved.
            var graphs = selected.Where(x => Graphs.TryGetValue(x.Name ?? "", out var g) && g == x).ToArray();
            if (graphs.Length == 0) return;
            var step = e.Shift ? 5 : 1;
            float dx = 0, dy = 0;
            switch (e.KeyCode)
            {
                case Keys.Left: dx = -step; break;
                case Keys.Right: dx = step; break;
                case Keys.Up: dy = -step; break;
                case Keys.Down: dy = step; break;
                case Keys.Delete:
                    foreach (var g in graphs) Graphs.Remove(g.Name);
                    selected.Clear();
                    e.Handled = true;
                    Invalidate();
                    GraphDeleted?.Invoke(graphs, EventArgs.Empty);
                    return;
                default: return;
            }
            foreach (var g in graphs)
                g.RectangleF = new RectangleF(g.RectangleF.X + dx, g.RectangleF.Y + dy, g.RectangleF.Width, g.RectangleF.Height);
            e.Handled = true;
            Invalidate();
        }

        private void SetImage(Image<Gray, byte> image)
        {
            OriginalImage = image;
            bitmap?.Dispose();
            bitmap = image.ToBitmap();
            SetZoom(zoom);
        }

        private void SetZoom(float value)
        {
            zoom = value;
            if (OriginalImage != null)
                Size = new Size((int)(OriginalImage.Width * zoom), (int)(OriginalImage.Height * zoom));
            Invalidate();
        }

        /// <summary>Rotates by -angle about the centre (nearest pixel, white outside).</summary>
        private static Image<Gray, byte> Rotate(Image<Gray, byte> image, double angle)
        {
            var src = image.Data;
            int h = src.GetLength(0), w = src.GetLength(1);
            var dst = new byte[h, w];
            double cos = Math.Cos(angle), sin = Math.Sin(angle), cx = w / 2.0, cy = h / 2.0;
            for (var y = 0; y < h; y++)
                for (var x = 0; x < w; x++)
                {
                    // Inverse mapping: each target pixel finds its source by rotating its offset
                    // from the centre, so every target pixel gets exactly one value and no holes
                    // appear.
                    var sx = (int)Math.Round(cx + (x - cx) * cos - (y - cy) * sin);
                    var sy = (int)Math.Round(cy + (x - cx) * sin + (y - cy) * cos);
                    dst[y, x] = sx >= 0 && sy >= 0 && sx < w && sy < h ? src[sy, sx] : (byte)255;
                }
            return new Image<Gray, byte>(dst);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            // Arrow keys count as input keys so the control's key events receive them, instead of
            // focus moving to another control.
            return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || base.IsInputKey(keyData);
        }

        /// <summary>
        /// Divides by the zoom to turn a control point into image pixels; (300, 150) at zoom 1.5 is
        /// (200, 100).
        /// </summary>
        private PointF ToImage(Point p) => new PointF(p.X / zoom, p.Y / zoom);

        private Graph[] GraphsAt(PointF p) =>
            Graphs.Values.Where(x => Normal(x.RectangleF).Contains(p)).ToArray();

        /// <summary>
        /// Drag rectangles and line graphs can have negative sizes. Normal gives the same area with
        /// positive sizes, so (50, 50, -20, 10) becomes (30, 50, 20, 10).
        /// </summary>
        private static RectangleF Normal(RectangleF r) =>
            RectangleF.FromLTRB(Math.Min(r.Left, r.Right), Math.Min(r.Top, r.Bottom), Math.Max(r.Left, r.Right), Math.Max(r.Top, r.Bottom));

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var p = ToImage(e.Location);
            // A right double click in Design mode passes every graph under the point to
            // MouseValidDoubleClick, largest area first.
            if (e.Button == MouseButtons.Right && e.Clicks >= 2 && Mode == PaintTabMode.Design)
            {
                var hits = GraphsAt(p).OrderByDescending(x => Normal(x.RectangleF).Width * Normal(x.RectangleF).Height).ToArray();
                if (hits.Length > 0) MouseValidDoubleClick?.Invoke(hits, e);
                return;
            }
            if (e.Button != MouseButtons.Left) return;
            if (string.IsNullOrEmpty(GraphType))
            {
                if (Mode != PaintTabMode.Design) return;
                // The smallest graph under the point wins, so a small box inside a large one can
                // still be picked. Ctrl adds to the selection, and a click on empty space without
                // Ctrl clears it.
                var hit = GraphsAt(p).OrderBy(x => Normal(x.RectangleF).Width * Normal(x.RectangleF).Height).FirstOrDefault();
                if ((ModifierKeys & Keys.Control) == 0) selected.Clear();
                if (hit != null && !selected.Contains(hit)) selected.Add(hit);
                Invalidate();
                return;
            }
            start = end = p;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (start == null) return;
            end = ToImage(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (start == null || e.Button != MouseButtons.Left) return;
            end = ToImage(e.Location);
            var s = start.Value;
            start = null;
            var rect = Normal(new RectangleF(s.X, s.Y, end.X - s.X, end.Y - s.Y));
            Invalidate();
            // Fills draw no graph, and the rectangle is rounded to whole pixels.
            if (GraphType == "Black" || GraphType == "White")
            {
                Fill(Rectangle.Round(rect), GraphType == "Black" ? (byte)0 : (byte)255);
                return;
            }
            if (Mode != PaintTabMode.Design) return;
            Graph graph;
            if (GraphType == "Line")
            {
                // A line needs at least 2 px along one axis. Only one Line graph is kept, so a new
                // one replaces the old correction line.
                if (Math.Abs(end.X - s.X) < 2 && Math.Abs(end.Y - s.Y) < 2) return;
                foreach (var old in Graphs.Values.Where(x => x.Type == "Line").ToArray()) Graphs.Remove(old.Name);
                graph = GraphTypes.CreateInstance("Line");
                graph.RectangleF = new RectangleF(s.X, s.Y, end.X - s.X, end.Y - s.Y);
            }
            else
            {
                // Boxes under 2 px in either direction are taken as clicks and dropped.
                if (rect.Width < 2 || rect.Height < 2) return;
                graph = GraphTypes.CreateInstance(GraphType);
                graph.RectangleF = rect;
            }
            Graphs[graph.Name] = graph;
            MouseDrawed?.Invoke(graph, e);
            // The handler may have removed the graph again (a cancelled dialog, a refused anchor).
            Invalidate();
        }

        private void Fill(Rectangle r, byte value)
        {
            var data = OriginalImage.Data;
            // Clipping keeps a drag past the image edge from indexing outside the data. The pixels
            // change in place, and SetImage rebuilds the bitmap.
            r.Intersect(new Rectangle(0, 0, OriginalImage.Width, OriginalImage.Height));
            for (var y = r.Top; y < r.Bottom; y++)
                for (var x = r.Left; x < r.Right; x++)
                    data[y, x] = value;
            SetImage(OriginalImage);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (bitmap == null) return;
            var g = e.Graphics;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.DrawImage(bitmap, new Rectangle(0, 0, Width, Height));
            var design = Mode == PaintTabMode.Design;
            using (var fill = new SolidBrush(Color.FromArgb(100, Color.Red)))
                foreach (var graph in Graphs.Values.Where(x => design || x.Visible).ToArray())
                {
                    var r = Scale(graph.RectangleF);
                    if (graph.Type == "Line")
                    {
                        using (var pen = new Pen(Color.Magenta, 2))
                            g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                        continue;
                    }
                    var n = Normal(r);
                    if (!design && graph.Checked) g.FillRectangle(fill, n);
                    var isSelected = selected.Contains(graph);
                    using (var pen = new Pen(isSelected ? Color.Red : ColorOf(graph.Type), isSelected ? 3 : 1))
                        g.DrawRectangle(pen, n.X, n.Y, n.Width, n.Height);
                    var text = string.IsNullOrEmpty(graph.Text) ? graph.Property?.Name : graph.Text;
                    if (design && !string.IsNullOrEmpty(text))
                        g.DrawString(text, Font, Brushes.Blue, n.X, n.Y);
                }
            if (start != null)
                using (var pen = new Pen(Color.Red) { DashStyle = DashStyle.Dash })
                {
                    var r = Scale(new RectangleF(start.Value.X, start.Value.Y, end.X - start.Value.X, end.Y - start.Value.Y));
                    if (GraphType == "Line") g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                    else
                    {
                        var n = Normal(r);
                        g.DrawRectangle(pen, n.X, n.Y, n.Width, n.Height);
                    }
                }
        }

        private RectangleF Scale(RectangleF r) => new RectangleF(r.X * zoom, r.Y * zoom, r.Width * zoom, r.Height * zoom);

        private static Color ColorOf(string type)
        {
            if (type == null) return Color.Gray;
            if (type.StartsWith("Location") || type == "TagImage" || type == "ABM") return Color.Red;
            if (type.EndsWith("Out") || type.EndsWith("In")) return Color.Blue;
            if (type == "Subject") return Color.Orange;
            return Color.Green;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) bitmap?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Creates graphs of a type with a unique name.</summary>
    public class GraphTypes
    {
        public Graph CreateInstance(string type)
        {
            // The N format gives 32 hex digits without dashes, so each name is unique and starts
            // with its type, such as Line_ followed by the digits.
            return new Graph { Name = type + "_" + Guid.NewGuid().ToString("N"), Type = type };
        }
    }
}
