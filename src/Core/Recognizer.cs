using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core
{
    /// <summary>
    /// Reads one sheet against its template: finds each page's anchors, shifts the page's graphs
    /// by the offset found, measures the cells and builds the Result. Used by PaintTab and by
    /// EnterDal.Enter.
    /// </summary>
    public static class Recognizer
    {
        /// <summary>Graph types measured as marks.</summary>
        private static readonly string[] CellTypes = { "Number", "Object", "Choose", "A", "B", "Loss" };

        /// <summary>
        /// Recognises the sheet whose pages (in paper.Pages order) are given; moves the paper's
        /// graphs onto the sheet and sets their Checked marks.
        /// </summary>
        public static Result Recognize(Paper paper, Parameter parameter, Image<Gray, byte>[] pages)
        {
            if (pages == null || pages.Length < paper.Length || pages.Take(paper.Length).Any(x => x == null))
                throw new ArgumentException("试卷页面图像不全：需要" + paper.Length + "页");

            var messages = new List<string>();
            var index = 0;
            foreach (var page in paper.Pages.Values)
            {
                var image = pages[index++];
                if (!Locate(page, image, parameter))
                    messages.Add((paper.Length > 1 ? "第" + index + "页" : "") + "定位点未找到");
                foreach (var cell in page.Graphs.Values.Where(x => CellTypes.Contains(x.Type)))
                {
                    cell.Darkness = Darkness(image, cell.RectangleF);
                    cell.Checked = cell.Darkness >= parameter.MarkMinDarkness;
                }
            }

            var result = new Result
            {
                Code = ReadCode(paper, messages),
                AB = ReadAB(paper, messages),
                ObjectQuestion = paper.AllObjectiveQuestion("")
            };
            foreach (var question in result.ObjectQuestion.Values)
            {
                if (question.DanDuoXuan == 0 && question.OptionResult.Count > 1)
                    messages.Add("第" + question.Index + "题单选多涂");
            }
            result.ResultMsg = string.Join("；", messages);
            return result;
        }

        /// <summary>
        /// Finds the page's anchors and shifts all its graphs by the mean offset of the anchors
        /// found; false when an anchor was not found (the found ones still give the offset).
        /// </summary>
        private static bool Locate(Page page, Image<Gray, byte> image, Parameter parameter)
        {
            var anchors = page.Location.Where(x => x != null).ToArray();
            var all = true;
            float dx = 0, dy = 0;
            var found = 0;
            foreach (var anchor in anchors)
            {
                var old = anchor.RectangleF;
                var ok = anchor.Type == "LocationPoint"
                    ? ImageProcessing.FindShape(image, anchor, parameter.AnchorSearchRange)
                    : ImageProcessing.FindPattern(image, anchor, parameter.PicLocateMinGray);
                all &= ok;
                if (!ok) continue;
                dx += anchor.RectangleF.X - old.X;
                dy += anchor.RectangleF.Y - old.Y;
                found++;
                anchor.RectangleF = old;
            }
            if (found > 0)
            {
                dx /= found;
                dy /= found;
                foreach (var graph in page.Graphs.Values)
                    graph.Offset(dx, dy);
            }
            return all;
        }

        /// <summary>
        /// Mean darkness (255 - gray) inside the cell, its printed outline left out by a margin of a
        /// fifth of each side (at least 2 px); 0 when the cell lies outside the image.
        /// </summary>
        private static int Darkness(Image<Gray, byte> image, RectangleF cell)
        {
            var mx = Math.Max(2f, cell.Width / 5);
            var my = Math.Max(2f, cell.Height / 5);
            var inner = Rectangle.Round(RectangleF.Inflate(cell, -mx, -my));
            inner.Intersect(new Rectangle(Point.Empty, image.Size));
            if (inner.Width <= 0 || inner.Height <= 0) return 0;
            long sum = 0;
            for (var y = inner.Top; y < inner.Bottom; y++)
                for (var x = inner.Left; x < inner.Right; x++)
                    sum += 255 - image.Data[y, x];
            return (int)(sum / ((long)inner.Width * inner.Height));
        }

        /// <summary>One digit per Number column (pages in order, columns by Index); "#" for a column without exactly one mark.</summary>
        private static string ReadCode(Paper paper, List<string> messages)
        {
            var code = "";
            foreach (var page in paper.Pages.Values)
            {
                foreach (var column in page.Code.GroupBy(x => x.Property.Index).OrderBy(x => x.Key))
                {
                    var marked = column.Where(x => x.Checked).ToArray();
                    code += marked.Length == 1 ? marked[0].Property.Value : "#";
                }
            }
            if (code.Contains("#"))
                messages.Add("考号填涂不完整");
            return code;
        }

        /// <summary>"A" or "B" when exactly one of the card marks is marked, else "".</summary>
        private static string ReadAB(Paper paper, List<string> messages)
        {
            var marks = paper.Pages.Values.SelectMany(x => x.AB).Where(x => x != null).ToArray();
            if (marks.Length == 0) return "";
            var a = marks.Any(x => x.Type == "A" && x.Checked);
            var b = marks.Any(x => x.Type == "B" && x.Checked);
            if (a != b) return a ? "A" : "B";
            messages.Add("AB卡标记填涂错误");
            return "";
        }
    }
}
