using System;
using System.Drawing;
using System.Linq;
using Scan.Model;

/// <summary>Test data: a one-page answer-sheet template and filled sheet images for it.</summary>
public static class SheetFactory
{
    /// <summary>
    /// A one-page template "A1", 1000x1400 px, built the way FormDesigner builds it: 3 LocationPoint
    /// anchors (filled squares near three corners), an exam-number block of 4 digit columns (Number
    /// cells "0".."9", Index 1..4), 5 objective questions with options A-D (questions 1-4 single,
    /// 5 multiple), one Subject area (subjective question 1).
    /// </summary>
    public static Paper Template()
    {
        var page = new Page { Name = "A1", Size = new Size(1000, 1400), CodeLength = 4 };
        var corners = new[] { new PointF(50, 50), new PointF(910, 50), new PointF(50, 1310) };
        for (var i = 0; i < corners.Length; i++)
        {
            var anchor = Create("LocationPoint");
            anchor.RectangleF = new RectangleF(corners[i], new SizeF(40, 40));
            anchor.Property.Index = i + 1;
            anchor.Property.Name = "定位点" + anchor.Property.Index;
            page.Graphs.Add(anchor);
        }
        var digits = Enumerable.Range(0, 10).Select(x => x.ToString()).ToArray();
        // Exam number: one vertical column per digit, like FormNumber's vertical layout.
        AddCells(page, "Number", 1, 4, digits, new PointF(550, 150), 60, 35, new SizeF(30, 20), false, true);
        var letters = new[] { "A", "B", "C", "D" };
        AddCells(page, "Object", 1, 4, letters, new PointF(150, 600), 60, 50, new SizeF(40, 24), true, true);
        AddCells(page, "Object", 5, 5, letters, new PointF(150, 800), 60, 50, new SizeF(40, 24), true, false);
        var subject = Create("Subject");
        subject.RectangleF = new RectangleF(100, 1000, 800, 250);
        subject.Property.Index = 1;
        subject.Property.Name = "1";
        page.Graphs.Add(subject);
        var paper = new Paper();
        paper.Pages.Add(page.Name, page);
        return paper;
    }

    /// <summary>
    /// The sheet image for Template(): white page, anchors, empty cells outlined, the exam code's
    /// digits and the answers (one string per question, "" = blank) filled black, all shifted by
    /// (dx, dy).
    /// </summary>
    public static Bitmap Sheet(string examCode, string[] answers, int dx = 0, int dy = 0)
    {
        var page = Template().Pages["A1"];
        var bitmap = new Bitmap(page.Size.Width, page.Size.Height);
        using (var g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            g.TranslateTransform(dx, dy);
            foreach (var graph in page.Graphs.Values)
            {
                var rect = graph.Rectangle;
                var filled = graph.Type == "LocationPoint"
                             || graph.Type == "Number" && graph.Property.Index <= examCode.Length
                             && examCode[graph.Property.Index - 1].ToString() == graph.Property.Value
                             || graph.Type == "Object" && graph.Property.Index <= answers.Length
                             && answers[graph.Property.Index - 1].Contains(graph.Property.Value);
                if (filled)
                    g.FillRectangle(Brushes.Black, rect);
                else
                    g.DrawRectangle(Pens.Black, rect);
            }
        }
        return bitmap;
    }

    /// <summary>A graph as GraphTypes.CreateInstance makes it: named type + "_" + a new Guid.</summary>
    private static Graph Create(string type)
    {
        return new Graph { Type = type, Name = type + "_" + Guid.NewGuid().ToString("N") };
    }

    /// <summary>
    /// Cells as FormDesigner.CreateItem lays them out: one row (horizontal) or column per question
    /// number, one cell per key, with Text, Index, Value, SingleOrMulti and ChooseIndex set.
    /// </summary>
    private static void AddCells(Page page, string type, int start, int end, string[] keys, PointF origin,
        float stepX, float stepY, SizeF size, bool horizontal, bool single)
    {
        for (var index = start; index <= end; index++)
        {
            for (var i = 0; i < keys.Length; i++)
            {
                var q = index - start;
                var graph = Create(type);
                graph.RectangleF = horizontal
                    ? new RectangleF(origin.X + i * stepX, origin.Y + q * stepY, size.Width, size.Height)
                    : new RectangleF(origin.X + q * stepX, origin.Y + i * stepY, size.Width, size.Height);
                graph.Text = keys[i];
                graph.Property.Index = index;
                graph.Property.Value = keys[i];
                graph.Property.SingleOrMulti = single ? 0 : 1;
                graph.Property.ChooseIndex = 0;
                page.Graphs.Add(graph);
            }
        }
    }
}
