/*
 * Checks recognition of answer sheets from end to end. A template Paper is passed through JSON as
 * the program stores it, and sheets drawn by SheetFactory become one-page grayscale arrays that
 * Recognizer.Recognize reads into an exam code, objective answers and a message. Anchor search by
 * shape and by image is run directly on drawn pages: found anchors move the graphs by the offset,
 * and graphs stay put when nothing is found. Recognize moves the graphs of the Paper it is given,
 * so each test loads its own with Load.
 */
using System;
using System.Drawing;
using System.Linq;
using Emgu.CV;
using Emgu.CV.Structure;
using Newtonsoft.Json;
using Scan.Core;
using Scan.Model;
using Xunit;

public class RecognitionTests
{
    /// <summary>
    /// The using disposes the bitmap once the page is built from it, so pass only a bitmap that is
    /// not needed afterwards.
    /// </summary>
    private static Image<Gray, byte>[] Pages(Bitmap sheet)
    {
        using (sheet)
            return new[] { new Image<Gray, byte>(sheet) };
    }

    private static Image<Gray, byte> White()
    {
        // The array is indexed [rows, columns], so this page is 1000 wide and 1400 high, with
        // every pixel 255: it has no anchors and no marks.
        var data = new byte[1400, 1000];
        for (var y = 0; y < 1400; y++)
            for (var x = 0; x < 1000; x++)
                data[y, x] = 255;
        return new Image<Gray, byte>(data);
    }

    /// <summary>The template as the program loads it: Paper JSON from Template.Context.</summary>
    private static Paper Load()
    {
        // The JSON round trip gives a fresh Paper on each call, holding only what serialises, so a
        // test that moves its graphs leaves the other tests untouched.
        return JsonConvert.DeserializeObject<Paper>(JsonConvert.SerializeObject(SheetFactory.Template()));
    }

    [Fact]
    public void RecognisesFilledSheetFromStoredTemplate()
    {
        var paper = Load();
        var result = Recognizer.Recognize(paper, new Parameter(),
            Pages(SheetFactory.Sheet("0907", new[] { "A", "C", "B", "D", "AC" })));

        Assert.Equal("0907", result.Code);
        Assert.Equal("", result.AB);
        Assert.Equal("", result.ResultMsg);
        Assert.Equal(new[] { "A", "C", "B", "D", "AC" }, result.ObjectQuestion.Values.Select(x => x.Result));
        // OptionResult keeps a value only for the marked options of question 5, in option order,
        // and the value asserted for C is above 200.
        Assert.True(result.ObjectQuestion[5].OptionResult["C"] > 200);
        Assert.Equal(new[] { "A", "C" }, result.ObjectQuestion[5].OptionResult.Keys);
    }

    [Fact]
    public void FlagsMultipleMarksOnSingleChoiceBlankQuestionsAndIncompleteCode()
    {
        var result = Recognizer.Recognize(Load(), new Parameter(),
            Pages(SheetFactory.Sheet("12", new[] { "A", "BD", "", "C", "ABCD" })));

        // Only two code digits are filled, and each unfilled digit reads '#', so "12" comes back
        // as "12##".
        Assert.Equal("12##", result.Code);
        // "BD" on question 2 is kept as the result but reported in the message, while "ABCD" on
        // question 5 passes without a report.
        Assert.Equal("BD", result.ObjectQuestion[2].Result);
        // A blank question reads '#' and has no option values.
        Assert.Equal("#", result.ObjectQuestion[3].Result);
        Assert.Empty(result.ObjectQuestion[3].OptionResult);
        Assert.Equal("ABCD", result.ObjectQuestion[5].Result);
        Assert.Equal("考号填涂不完整；第2题单选多涂", result.ResultMsg);

        // A blank page: no anchors, nothing marked; a missing page is refused.
        var blank = Recognizer.Recognize(Load(), new Parameter(), new[] { White() });
        Assert.StartsWith("定位点未找到；考号填涂不完整", blank.ResultMsg);
        Assert.Throws<ArgumentException>(() => Recognizer.Recognize(Load(), new Parameter(), new Image<Gray, byte>[0]));
    }

    [Fact]
    public void ShiftedSheetIsReadAfterMovingTheGraphsByTheAnchors()
    {
        var paper = Load();
        // RectangleF is a struct, so this is a snapshot taken before recognition moves the graph.
        var subject = paper.AllSubjectQuestion("A")[1].Rect.Values.First().RectangleF;
        // The last two arguments draw the sheet 15 to the right and 10 up, as the asserts on the
        // moved area show.
        var pages = Pages(SheetFactory.Sheet("5381", new[] { "D", "A", "", "B", "BD" }, 15, -10));

        var result = Recognizer.Recognize(paper, new Parameter(), pages);

        Assert.Equal("5381", result.Code);
        Assert.Equal("", result.ResultMsg);
        Assert.Equal(new[] { "D", "A", "#", "B", "BD" }, result.ObjectQuestion.Values.Select(x => x.Result));
        // EnterDal crops the subjective areas from the same Paper: they moved with the sheet.
        var moved = paper.AllSubjectQuestion("A")[1].Rect.Values.First().RectangleF;
        Assert.Equal(subject.X + 15, moved.X, 1);
        Assert.Equal(subject.Y - 10, moved.Y, 1);

        // The anchors moved too, so a second run finds no further offset.
        var anchor = paper.Pages["A1"].Location[0].RectangleF;
        // The same pages go through the same Paper again: the anchors now sit where the graphs
        // already are, so the offset found is zero.
        Recognizer.Recognize(paper, new Parameter(), pages);
        Assert.Equal(anchor, paper.Pages["A1"].Location[0].RectangleF);
    }

    [Fact]
    public void AnchorsAreFoundByShapeAndByImage()
    {
        // Draws a 40×40 square at (200,200) and, if asked, a triangle, a circle and a line between
        // about (600,500) and (740,550), all moved by dx and dy.
        Image<Gray, byte> Draw(int dx, int dy, bool withMark)
        {
            using (var bitmap = new Bitmap(1000, 1400))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 200 + dx, 200 + dy, 40, 40);
                    if (withMark)
                    {
                        g.FillPolygon(Brushes.Black, new[] { new Point(600 + dx, 500 + dy), new Point(680 + dx, 510 + dy), new Point(620 + dx, 540 + dy) });
                        g.FillEllipse(Brushes.Black, 700 + dx, 505 + dy, 30, 30);
                        g.DrawLine(new Pen(Color.Black, 3), 605 + dx, 550 + dy, 740 + dx, 545 + dy);
                    }
                }
                return new Image<Gray, byte>(bitmap);
            }
        }

        // A point drawn loosely around the square, an image anchor around the drawn mark.
        var point = new Graph { Type = "LocationPoint", Name = "p", RectangleF = new RectangleF(190, 185, 60, 60) };
        var mark = new Graph { Type = "LocationImage", Name = "m", RectangleF = new RectangleF(590, 490, 160, 70) };
        // The null entry checks that both finders skip empty slots in the graph array.
        var graphs = new[] { point, null, mark };

        Assert.True(ImageProcessing.FindShapeAnchor(Draw(0, 0, true), graphs, 100f));
        // The point is recentred on the square while its size is kept: the centre (220,220) less
        // half of 60 gives (190,190).
        Assert.Equal(new RectangleF(190, 190, 60, 60), point.RectangleF);
        Assert.True(ImageProcessing.FindImageAnchor(Draw(0, 0, true), graphs, 128));
        // The first image search stores the mark's pattern and keeps the rectangle, because
        // nothing has moved yet.
        Assert.NotNull(mark.Pattern);
        Assert.Equal(new RectangleF(590, 490, 160, 70), mark.RectangleF);

        var shifted = Draw(15, -10, true);
        Assert.True(ImageProcessing.FindShapeAnchor(shifted, graphs, 100f));
        Assert.True(ImageProcessing.FindImageAnchor(shifted, graphs, 128));
        // The square's centre is now (235,210), so the point goes to (205,180), and the mark moves
        // by the same (15,-10).
        Assert.Equal(new RectangleF(205, 180, 60, 60), point.RectangleF);
        Assert.Equal(new RectangleF(605, 480, 160, 70), mark.RectangleF);

        // Nothing there: not found, graphs left where they were.
        Assert.False(ImageProcessing.FindImageAnchor(Draw(0, 0, false), graphs, 128));
        Assert.False(ImageProcessing.FindShapeAnchor(White(), graphs, 100f));
        // Failed searches leave both rectangles at their shifted positions.
        Assert.Equal(new RectangleF(205, 180, 60, 60), point.RectangleF);
        Assert.Equal(new RectangleF(605, 480, 160, 70), mark.RectangleF);
    }

    [Fact]
    public void ScannedPagesSaveAsTiffAndTemplateImagesRoundTripThroughBase64()
    {
        var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "recog_" + Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(folder);
        // Named the forms' way, with backslashes: under Mono (MONO_IOMAP) the page must still land in the folder.
        var file = folder + "\\page.tif";
        using (var sheet = SheetFactory.Sheet("0907", new[] { "A", "", "", "", "" }))
        {
            foreach (var compress in new[] { true, false })
            {
                sheet.SaveWithCompress(file, compress);
                // Path.Combine looks for the file under its own name inside the folder, not for a
                // file named with a backslash beside it.
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(folder, "page.tif")));
                var saved = new Image<Gray, byte>(file);
                Assert.Equal("0907", Recognizer.Recognize(Load(), new Parameter(), new[] { saved }).Code);
            }
            // The Base64 round trip as TIFF keeps the page size, and the restored bitmap still
            // reads as 0907.
            var stored = ImageTool.Base64StringToImage(ImageTool.ImgToBase64String(sheet, System.Drawing.Imaging.ImageFormat.Tiff));
            Assert.Equal(sheet.Size, stored.Size);
            Assert.Equal("0907", Recognizer.Recognize(Load(), new Parameter(), Pages(stored)).Code);
        }
        System.IO.Directory.Delete(folder, true);
    }
}
