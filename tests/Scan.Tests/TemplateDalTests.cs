/*
 * Tests for TemplateDal against the local database that LocalDb sets up. Each test starts LocalDb
 * and builds tokens for fixed subject ids. The tests save template images, context and parameters,
 * export a template row and import it into another subject, and check the subject list. Dispose
 * calls LocalDb.Clean after every test, so data never carries from one test to the next.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using Scan.Core;
using Scan.DataAccess;
using Scan.Model;
using Xunit;

[Collection("localdal")]
public class TemplateDalTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so Clean runs once
    /// per test.
    /// </summary>
    public void Dispose() => LocalDb.Clean();

    [Fact]
    public void SavedTemplateReloadsWithTheSameQuestions()
    {
        LocalDb.Start();
        var token = LocalDb.Token(9001);
        var dal = new TemplateDal(token);
        var paper = SheetFactory.Template();
        // FormTemplateAdd's row is missing here: the page images create it.
        dal.SaveImg(1, ImageTool.ImgToBase64String(new Bitmap(20, 30)));
        // Index 0 is saved after index 1, yet the Height check below reads the second ';' part as
        // the 30-pixel image. Images are therefore placed by index, not by save order.
        dal.SaveImg(0, ImageTool.ImgToBase64String(new Bitmap(10, 10)));
        // The Template paper has questions 1 to 5 as objective and one subjective area, so the
        // counts passed here are 5 and 1.
        dal.UpdateContext(JsonConvert.SerializeObject(paper), new Parameter { PicLocateMinGray = 90 },
            paper.AllObjectiveQuestion("A").Count, paper.AllSubjectQuestion("A").Count);

        var model = dal.GetModel();
        Assert.Equal(2, model.Count);
        Assert.Equal(30, ImageTool.Base64StringToImage(model.Image.Split(';')[1]).Height);
        var loaded = JsonConvert.DeserializeObject<Paper>(new CheckDal(token).CurrentTemplate().Context);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, loaded.AllObjectiveQuestion("A").Keys.OrderBy(x => x));
        // Question 5 was laid out as multiple choice (SingleOrMulti 1), and the loaded question
        // keeps that as DanDuoXuan 1.
        Assert.Equal(1, loaded.AllObjectiveQuestion("A")[5].DanDuoXuan);
        Assert.Equal(paper.AllSubjectQuestion("A")[1].Rect.Values.Single().RectangleF,
            loaded.AllSubjectQuestion("A")[1].Rect.Values.Single().RectangleF);
        Assert.Equal(90, dal.GetTemplateParameter().PicLocateMinGray);
    }

    [Fact]
    public void ExportedTemplateImportsIntoAnotherSubject()
    {
        LocalDb.Start();
        var source = new TemplateDal(LocalDb.Token(9002));
        var target = new TemplateDal(LocalDb.Token(9003));
        // A subject with no template gives a null Image and the default Parameter values.
        Assert.Null(target.GetModel().Image);
        Assert.Equal(new Parameter().PicLocateMinGray, target.GetTemplateParameter().PicLocateMinGray);
        // FormTemplateAdd creates the template through UpdateTemplate.
        var add = new DataTable();
        foreach (var column in new[] { "Image", "Count", "Width", "Height", "Context" }) add.Columns.Add(column);
        add.Rows.Add("img1;img2", 2, 1000, 1400, "");
        Assert.Equal(1, source.UpdateTemplate(9002, add));
        // The context is an arbitrary JSON string. The test only checks that it is copied
        // unchanged to the target subject.
        source.UpdateContext("{\"Count\":3}", new Parameter { PicLocateMinGray = 77 }, 5, 1);

        // FormDesigner's export and import: the row as JSON and back as a DataTable.
        var json = JsonConvert.SerializeObject(source.GetTemplate(9002));
        Assert.Equal(1, target.UpdateTemplate(9003, JsonConvert.DeserializeObject<DataTable>(json)));

        var model = target.GetModel();
        // The row was exported from 9002, but UpdateTemplate stores it under the subject id it is
        // given.
        Assert.Equal(9003, model.SubjectId);
        Assert.Equal("img1;img2", model.Image);
        Assert.Equal(new Size(1000, 1400), model.Size);
        Assert.Equal("{\"Count\":3}", model.Context);
        Assert.Equal(77, target.GetTemplateParameter().PicLocateMinGray);
    }

    [Fact]
    public void SubjectListStartsWithTheDefaultEntry()
    {
        LocalDb.Start();
        // The rows are inserted as 9002, then 9001, but are expected back as 9001 then 9002, after
        // the "0" default entry.
        LocalDb.Run("INSERT INTO scan_server.subject (Id, ProjectId, Name) VALUES (9002, 901, '数学'), (9001, 901, '语文')");

        var subjects = new TemplateDal(LocalDb.Token(9001)).SubjectInfoWithDefault();

        Assert.Equal(new[] { "0", "9001", "9002" }, LocalDb.Column(subjects, "Id"));
        Assert.Equal(new[] { "请选择科目", "语文", "数学" }, LocalDb.Column(subjects, "Name"));
    }
}
