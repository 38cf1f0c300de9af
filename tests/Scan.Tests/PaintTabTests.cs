/*
 * Drives the PaintTab designer through its protected mouse handlers and its public key and
 * correction methods, on a form that only the last test shows. The tests draw graphs under zoom,
 * then select, nudge, open and delete them, straighten an image from a drawn line, paint a black
 * area, and reload pages while one has focus; results are read back from the Paper the tab was
 * given.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Scan.Core.Control;
using Scan.Model;
using Xunit;

public class PaintTabTests
{
    private static void Mouse(PaintBox box, string method, MouseButtons button, int x, int y, int clicks = 1)
    {
        // Calls Control's protected mouse handler by reflection, so no real input is needed.
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(box, new object[] { new MouseEventArgs(button, clicks, x, y, 0) });
    }

    private static void Drag(PaintBox box, int x1, int y1, int x2, int y2)
    {
        Mouse(box, "OnMouseDown", MouseButtons.Left, x1, y1);
        // A drag is down, one move to the midpoint, then up.
        Mouse(box, "OnMouseMove", MouseButtons.Left, (x1 + x2) / 2, (y1 + y2) / 2);
        Mouse(box, "OnMouseUp", MouseButtons.Left, x2, y2);
    }

    private static PaintTab DesignTab(Paper paper, Bitmap image)
    {
        var form = new Form();
        var tab = new PaintTab { Mode = PaintTabMode.Design, Dock = DockStyle.Fill };
        form.Controls.Add(tab);
        tab.Init(paper, null, new[] { image });
        return tab;
    }

    [Fact]
    public void DesignDrawsUnderZoomSelectsMovesAndDeletes()
    {
        var paper = new Paper();
        paper.Pages.Add("A1", new Page { Name = "A1", Size = new Size(200, 100) });
        var tab = DesignTab(paper, new Bitmap(200, 100));
        var box = tab.SelectedPaintBox;
        Assert.Same(paper, tab.Paper);
        Assert.Same(paper.Pages["A1"].Graphs, box.Graphs);
        Assert.Equal("A1", tab.SelectedTab.Text);

        Graph drawn = null;
        tab.MouseDrawed += (s, e) => drawn = (Graph)s;
        box.ZoomIn();
        // One ZoomIn scales the 200 by 100 page by 1.25.
        Assert.Equal(new Size(250, 125), box.Size);
        box.GraphType = "Object";
        // Dragged backwards from (75,100) to (25,50): dividing by 1.25 gives a page rectangle at
        // (20,40), 40 by 40.
        Drag(box, 75, 100, 25, 50);
        Assert.Equal(new RectangleF(20, 40, 40, 40), drawn.RectangleF);
        Assert.Equal("Object", drawn.Type);
        Assert.StartsWith("Object_", drawn.Name);
        Assert.Same(drawn, paper.Pages["A1"].Graphs[drawn.Name]);
        var first = drawn;
        Drag(box, 125, 25, 175, 75);
        var second = drawn;
        Assert.NotEqual(first.Name, second.Name);

        // Select the first graph, nudge it, open it with a right double click, delete it.
        box.GraphType = "";
        // Screen (50,75) is page (40,60), inside the first graph.
        Mouse(box, "OnMouseDown", MouseButtons.Left, 50, 75);
        var key = new KeyEventArgs(Keys.Right | Keys.Shift);
        // Shift+Right moves the selected graph by 5, from X 20 to 25.
        box.KeyAdjusting(key);
        Assert.True(key.Handled);
        Assert.Equal(25, first.RectangleF.X);
        Graph[] opened = null;
        tab.MouseValidDoubleClick += (s, e) => opened = (Graph[])s;
        // A right double click at page (120,40) opens the second graph but leaves the first
        // selected, which Delete then removes.
        Mouse(box, "OnMouseDown", MouseButtons.Right, 150, 50, 2);
        Assert.Equal(new[] { second }, opened);
        Graph[] deleted = null;
        tab.GraphDeleted += (s, e) => deleted = (Graph[])s;
        box.KeyAdjusting(new KeyEventArgs(Keys.Delete));
        Assert.Equal(new[] { first }, deleted);
        Assert.Equal(new[] { second.Name }, paper.Pages["A1"].Graphs.Keys.ToArray());
    }

    [Fact]
    public void CorrectStraightensTheLoadedImageOnceAlsoOnReopenAndBlackPaints()
    {
        var image = new Bitmap(200, 200);
        using (var g = Graphics.FromImage(image))
        {
            g.Clear(Color.White);
            // The line runs from y 80 at x 20 to y 110 at x 180, so before correction its dark
            // pixels sit near y 85.6 at column 50 and y 104.4 at column 150.
            g.DrawLine(new Pen(Color.Black, 3), 20, 80, 180, 110);
        }
        var paper = new Paper();
        paper.Pages.Add("A1", new Page { Name = "A1", Size = image.Size });
        var box = DesignTab(paper, image).SelectedPaintBox;
        var before = box.OriginalImage;
        box.Correct();
        Assert.Same(before, box.OriginalImage); // no Line graph: nothing to do

        box.GraphType = "Line";
        Drag(box, 20, 80, 180, 110);
        box.Correct();
        // Mean y of dark pixels in a column; after Correct, columns 50 and 150 may differ by at
        // most one pixel.
        Func<int, double> row = x => Enumerable.Range(0, 200).Where(y => box.OriginalImage.Data[y, x] < 128).Average();
        Assert.InRange(row(50) - row(150), -1.0, 1.0);
        var once = (byte[,])box.OriginalImage.Data.Clone();
        // A second Correct must leave the pixels unchanged.
        box.Correct();
        Assert.Equal(once, box.OriginalImage.Data);
        // Opened again in the designer, the page comes back straightened.
        Assert.Equal(once, DesignTab(paper, image).SelectedPaintBox.OriginalImage.Data);

        box.GraphType = "Black";
        Drag(box, 0, 0, 10, 10);
        // The black graph paints its area into the image: pixel (5,5) becomes 0.
        Assert.Equal(0, box.OriginalImage.Data[5, 5]);
        Assert.Single(paper.Pages["A1"].Graphs);
    }

    [Fact]
    public void NewPagesReplaceTheOldOnesWhileAPageHasTheFocus()
    {
        var tab = DesignTab(SheetFactory.Template(), SheetFactory.Sheet("", new string[0]));
        tab.FindForm().Show();
        // Showing the form lets the page take focus, the state in which Init must still swap in
        // the new pages.
        tab.SelectedPaintBox.Focus();
        tab.Init(2, new Size(100, 100), new Bitmap[0]);
        Assert.Equal(new[] { "A1", "A2" }, tab.TabPages.Cast<TabPage>().Select(x => x.Text));
        tab.FindForm().Dispose();
    }
}
