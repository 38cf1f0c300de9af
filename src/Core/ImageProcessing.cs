using System;
using System.Drawing;
using System.Linq;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core
{
    /// <summary>Anchor detection on a page image; moves the given graphs to where they are found.</summary>
    public static class ImageProcessing
    {
        /// <summary>Gray level under which a pixel is ink when looking for a filled anchor square.</summary>
        private const int ShapeInkUnder = 128;
        /// <summary>Share of a LocationPoint's rectangle that must be ink for the square to count as found.</summary>
        private const double MinShapeFill = 0.4;
        /// <summary>Pixels added to each side of an image anchor to form its search frame (FormDesigner's inflateSize).</summary>
        private const int ImageSearchMargin = 100;
        /// <summary>Least overlap (Dice coefficient of the ink) for an image anchor to count as found.</summary>
        private const double MinImageMatch = 0.6;
        /// <summary>Block size of the coarse image-anchor search.</summary>
        private const int Coarse = 4;

        /// <summary>The graph types matched by FindImageAnchor.</summary>
        private static readonly string[] ImageTypes = { "LocationImage", "ABM", "TagImage" };

        /// <summary>
        /// Moves every LocationPoint among the graphs (others and nulls skipped) onto the filled dark
        /// square within range pixels of where it was drawn; true when all of them were found.
        /// </summary>
        public static bool FindShapeAnchor(Image<Gray, byte> image, Graph[] graphs, float range)
        {
            var found = true;
            foreach (var graph in graphs.Where(g => g != null && g.Type == "LocationPoint"))
                found &= FindShape(image, graph, (int)range);
            return found;
        }

        /// <summary>
        /// Moves every image anchor among the graphs (LocationImage, ABM, TagImage) onto the best
        /// match of its pattern within its search frame; the pattern is taken from this image the
        /// first time. Pixels darker than minGray are ink. True when all of them were found.
        /// </summary>
        public static bool FindImageAnchor(Image<Gray, byte> image, Graph[] graphs, int minGray)
        {
            var found = true;
            foreach (var graph in graphs.Where(g => g != null && ImageTypes.Contains(g.Type)))
                found &= FindPattern(image, graph, minGray);
            return found;
        }

        /// <summary>
        /// Finds the w x h box with the most ink within range pixels of the graph; several equal best
        /// boxes (a square smaller or larger than the box) are averaged, which centres the box on it.
        /// </summary>
        internal static bool FindShape(Image<Gray, byte> image, Graph graph, int range)
        {
            var rect = graph.Rectangle;
            var w = Math.Max(1, rect.Width);
            var h = Math.Max(1, rect.Height);
            var window = Rectangle.Intersect(new Rectangle(rect.X - range, rect.Y - range, w + 2 * range, h + 2 * range),
                new Rectangle(Point.Empty, image.Size));
            if (window.Width < w || window.Height < h) return false;

            var sum = InkIntegral(image, window, ShapeInkUnder);
            long best = -1, sumX = 0, sumY = 0, count = 0;
            for (var y = 0; y <= window.Height - h; y++)
            {
                for (var x = 0; x <= window.Width - w; x++)
                {
                    var ink = sum[y + h, x + w] - sum[y, x + w] - sum[y + h, x] + sum[y, x];
                    if (ink > best)
                    {
                        best = ink;
                        sumX = sumY = count = 0;
                    }
                    if (ink != best) continue;
                    sumX += x;
                    sumY += y;
                    count++;
                }
            }
            if (best < MinShapeFill * w * h) return false;
            graph.RectangleF = new RectangleF(window.X + (float)sumX / count, window.Y + (float)sumY / count,
                graph.RectangleF.Width, graph.RectangleF.Height);
            return true;
        }

        /// <summary>
        /// Matches the graph's stored pattern inside its rectangle inflated by ImageSearchMargin:
        /// a coarse search on 4x4 blocks of ink shares, then a pixel search around the best block.
        /// </summary>
        internal static bool FindPattern(Image<Gray, byte> image, Graph graph, int minGray)
        {
            var rect = graph.Rectangle;
            var bounds = new Rectangle(Point.Empty, image.Size);
            var w = rect.Width;
            var h = rect.Height;
            if (w < 1 || h < 1) return false;
            var pattern = graph.Pattern == null ? null : Convert.FromBase64String(graph.Pattern);
            if (pattern == null || pattern.Length != w * h)
            {
                // First search (in the designer, on the template image): keep what lies under the graph.
                if (!bounds.Contains(rect)) return false;
                pattern = new byte[w * h];
                for (var y = 0; y < h; y++)
                    for (var x = 0; x < w; x++)
                        pattern[y * w + x] = image.Data[rect.Y + y, rect.X + x];
                graph.Pattern = Convert.ToBase64String(pattern);
            }

            var ink = new bool[h, w];
            var patternInk = 0;
            for (var y = 0; y < h; y++)
                for (var x = 0; x < w; x++)
                    if (ink[y, x] = pattern[y * w + x] < minGray) patternInk++;
            if (patternInk == 0) return false;

            var frame = rect;
            frame.Inflate(ImageSearchMargin, ImageSearchMargin);
            var window = Rectangle.Intersect(frame, bounds);
            if (window.Width < w || window.Height < h) return false;
            var sum = InkIntegral(image, window, minGray);

            // Coarse: ink shares of 4x4 blocks, pattern offsets in steps of one block.
            var pw = w / Coarse;
            var ph = h / Coarse;
            int bestX = 0, bestY = 0;
            if (pw > 0 && ph > 0)
            {
                var patternBlocks = new double[ph, pw];
                for (var y = 0; y < ph * Coarse; y++)
                    for (var x = 0; x < pw * Coarse; x++)
                        if (ink[y, x]) patternBlocks[y / Coarse, x / Coarse] += 1.0 / (Coarse * Coarse);
                var ww = window.Width / Coarse;
                var wh = window.Height / Coarse;
                var imageBlocks = new double[wh, ww];
                for (var by = 0; by < wh; by++)
                    for (var bx = 0; bx < ww; bx++)
                        imageBlocks[by, bx] = Ink(sum, bx * Coarse, by * Coarse, Coarse, Coarse) / (double)(Coarse * Coarse);
                var best = -1.0;
                for (var oy = 0; oy <= wh - ph; oy++)
                {
                    for (var ox = 0; ox <= ww - pw; ox++)
                    {
                        double both = 0, total = 0;
                        for (var by = 0; by < ph; by++)
                        {
                            for (var bx = 0; bx < pw; bx++)
                            {
                                var p = patternBlocks[by, bx];
                                var q = imageBlocks[oy + by, ox + bx];
                                both += p * q;
                                total += p + q;
                            }
                        }
                        var score = total > 0 ? 2 * both / total : 0;
                        if (score <= best) continue;
                        best = score;
                        bestX = ox * Coarse;
                        bestY = oy * Coarse;
                    }
                }
            }

            // Fine: every pixel offset around the coarse result (the whole frame for tiny patterns).
            var reach = pw > 0 && ph > 0 ? Coarse + 2 : Math.Max(window.Width, window.Height);
            var match = -1.0;
            int foundX = 0, foundY = 0;
            for (var oy = Math.Max(0, bestY - reach); oy <= Math.Min(window.Height - h, bestY + reach); oy++)
            {
                for (var ox = Math.Max(0, bestX - reach); ox <= Math.Min(window.Width - w, bestX + reach); ox++)
                {
                    var both = 0;
                    for (var y = 0; y < h; y++)
                    {
                        var row = window.Y + oy + y;
                        for (var x = 0; x < w; x++)
                            if (ink[y, x] && image.Data[row, window.X + ox + x] < minGray) both++;
                    }
                    var score = 2.0 * both / (patternInk + Ink(sum, ox, oy, w, h));
                    if (score <= match) continue;
                    match = score;
                    foundX = ox;
                    foundY = oy;
                }
            }
            if (match < MinImageMatch) return false;
            graph.RectangleF = new RectangleF(window.X + foundX, window.Y + foundY, graph.RectangleF.Width,
                graph.RectangleF.Height);
            return true;
        }

        /// <summary>Summed-area table of ink (gray under inkUnder) over the window; [y, x] covers rows below y, columns below x.</summary>
        private static int[,] InkIntegral(Image<Gray, byte> image, Rectangle window, int inkUnder)
        {
            var sum = new int[window.Height + 1, window.Width + 1];
            for (var y = 0; y < window.Height; y++)
            {
                var row = 0;
                for (var x = 0; x < window.Width; x++)
                {
                    if (image.Data[window.Y + y, window.X + x] < inkUnder) row++;
                    sum[y + 1, x + 1] = sum[y, x + 1] + row;
                }
            }
            return sum;
        }

        /// <summary>Ink pixels in the w x h box at (x, y) of a summed-area table.</summary>
        private static int Ink(int[,] sum, int x, int y, int w, int h)
        {
            return sum[y + h, x + w] - sum[y, x + w] - sum[y + h, x] + sum[y, x];
        }
    }
}
