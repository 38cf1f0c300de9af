/*
 * Checks Paper, Page and Graph built from the sample template. A JSON round trip and Clone must
 * keep pages, graph links, anchor patterns and question numbering; questions must be assembled
 * from their cells, including cells spread over two pages of one group; and the graph collection
 * must find and remove graphs by type and name, updating the page's anchors.
 */
using System.Linq;
using Newtonsoft.Json;
using Scan.Model;
using Xunit;

public class ModelTests
{
    [Fact]
    public void JsonRoundTripKeepsPagesGraphsLinksAndNumbering()
    {
        var paper = SheetFactory.Template();
        var page = paper.Pages["A1"];
        var frame = new Graph { Type = "LocationImageOut", Name = "LocationImageOut_1" };
        page.Graphs.Add(frame);
        // Links the third anchor to the new frame by name; after reading back, that key must still
        // resolve in the copied page's graphs.
        page.Location[2].ParentKey = frame.Name;
        page.Location[2].Pattern = "AAEC";

        // The round trip goes through Newtonsoft.Json, so only what the JSON keeps survives.
        var copy = JsonConvert.DeserializeObject<Paper>(JsonConvert.SerializeObject(paper));

        var copyPage = copy.Pages["A1"];
        Assert.Equal(page.Graphs.Keys.OrderBy(x => x), copyPage.Graphs.Keys.OrderBy(x => x));
        Assert.Equal(page.Size, copyPage.Size);
        Assert.Equal(4, copyPage.CodeLength);
        Assert.Equal(frame.Name, copyPage.Location[2].ParentKey);
        Assert.True(copyPage.Graphs.ContainsKey(copyPage.Location[2].ParentKey));
        Assert.Equal("AAEC", copyPage.Location[2].Pattern);
        Assert.Equal(new[] { 1, 2, 3 }, copyPage.Location.Select(x => x.Property.Index));
        Assert.Equal(page.Location[1].RectangleF, copyPage.Location[1].RectangleF);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, copy.AllObjectiveQuestion("A").Keys);
        Assert.Equal("1", copy.AllSubjectQuestion("A")[1].Name);
        Assert.Equal(40, copyPage.Code.Length);

        // Clone is independent of the original.
        var clone = paper.Clone();
        // Moving an anchor on the clone must leave the original's rectangle where it was.
        clone.Pages["A1"].Location[0].Offset(5, 5);
        Assert.NotEqual(clone.Pages["A1"].Location[0].RectangleF, page.Location[0].RectangleF);
    }

    [Fact]
    public void QuestionsAreAssembledFromCells()
    {
        var paper = SheetFactory.Template();
        var page = paper.Pages["A1"];
        var objective = paper.AllObjectiveQuestion("A");
        Assert.Equal(new[] { "A", "B", "C", "D" }, objective[3].Rect.Keys);
        Assert.Equal(0, objective[4].DanDuoXuan);
        Assert.Equal(1, objective[5].DanDuoXuan);
        Assert.Equal("#", objective[1].Result);
        Assert.Empty(paper.AllObjectiveQuestion("B"));
        Assert.Empty(paper.AllChooseQuestion("A"));

        // D is checked before B, yet Result reads BD, so options are listed in key order; Darkness
        // is reported per option in OptionResult.
        objective[2].Rect["D"].Checked = true;
        objective[2].Rect["B"].Checked = true;
        objective[2].Rect["B"].Darkness = 200;
        // The page's rebuilt question sees the Checked flags set on the cells just above.
        var marked = page.ObjectQuestion()[2];
        Assert.Equal("BD", marked.Result);
        Assert.Equal(200, marked.OptionResult["B"]);

        // A second page of the same group adds its cells to the same numbering.
        var back = new Page { Name = "A2" };
        back.Graphs.Add(new Graph { Type = "Choose", Name = "Choose_1", Property = { Index = 1, Value = "0" } });
        back.Graphs.Add(new Graph { Type = "Choose", Name = "Choose_2", Property = { Index = 1, Value = "1" } });
        back.Graphs.Add(new Graph { Type = "Subject", Name = "Subject_2", Property = { Index = 1, Name = "1", ChooseIndex = 1 } });
        paper.Pages.Add(back.Name, back);
        Assert.Equal(new[] { "0", "1" }, paper.AllChooseQuestion("A")[1].Rect.Keys);
        Assert.Equal(2, paper.AllSubjectQuestion("A")[1].Rect.Count);
        Assert.Equal(1, paper.AllSubjectQuestion("A").Count(x => x.Value.ChooseIndex == 1));
    }

    [Fact]
    public void GraphCollectionFindsAndRemovesByTypeAndName()
    {
        var page = SheetFactory.Template().Pages["A1"];
        Assert.Empty(page.Graphs.GetGraphsByType("ABM"));
        Assert.Null(page.AB[0]);
        Assert.True(page.LocationEffective);
        Assert.Equal("-1-0", page.Code[0].Property.ToString());

        var anchors = page.Graphs.GetGraphsByType("LocationPoint");
        // Removing one of the three anchors leaves a null in Location and the page stops counting
        // its location as effective.
        page.Graphs.Remove(anchors[1]);
        Assert.Equal(2, page.Graphs.GetGraphsByType("LocationPoint").Length);
        Assert.Null(page.Location[2]);
        Assert.False(page.LocationEffective);

        var paper = new Paper();
        paper.Pages.Add(page.Name, page);
        // Visible sets visibility for the whole paper: code cells shown, location anchors hidden.
        paper.Visible();
        Assert.True(page.Code[0].Visible);
        Assert.False(page.Location[0].Visible);
    }
}
