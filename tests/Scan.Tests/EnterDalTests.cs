/*
 * Runs the entry data layer against the scan MySQL database and generated sheet folders in the
 * temp directory. LocalDb creates students, special students and sheet images, replays folder
 * entry (group files, skip ones already entered, enter in parallel, then EnterEndFix) and removes
 * the rows and result tables the tests make. Each test starts from Start or Clean and Dispose
 * cleans again. The tests read the normal and error grids, paging, filters, deletes, resaving a
 * fixed sheet and the zip export.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Emgu.CV;
using Emgu.CV.Structure;
using MySqlConnector;
using Scan.Core;
using Scan.DataAccess;
using Scan.Model;
using Xunit;

/// <summary>Database rows and sheet folders of the localdal tests (subjects 9001-9099, project 901).</summary>
internal static class LocalDb
{
    /// <summary>
    /// Every test token uses project 901 and a subject in 9001-9099, the ranges Clean removes.
    /// </summary>
    public static Token Token(int subjectId) =>
        new Token { Name = "test", ProjectId = 901, ProjectName = "测试项目", SubjectId = subjectId, SubjectName = "测试科目" };

    /// <summary>Runs SQL on the scan database; args are @0, @1, ...</summary>
    public static void Run(string sql, params object[] args)
    {
        using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Scan"].ConnectionString))
        using (var cmd = new MySqlCommand(sql, conn))
        {
            // Arguments become @0, @1 and so on in order; Clean splices only table names and ids
            // from its own arrays into the SQL text.
            for (var i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@" + i, args[i]);
            conn.Open();
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>Drops the result tables and deletes the rows that these tests make.</summary>
    public static void Clean()
    {
        // Each subject used by a test has its own enter_ table; a new test subject must be added
        // here or its table outlives the run.
        foreach (var id in new[] { 9010, 9011, 9012, 9013, 9014, 9020, 9031, 9032, 9033 }) Run("DROP TABLE IF EXISTS enter_" + id);
        foreach (var table in new[] { "template", "special_student", "answer" })
            Run("DELETE FROM " + table + " WHERE SubjectId BETWEEN 9001 AND 9099");
        Run("DELETE FROM student WHERE ProjectId = 901");
        // Subject and error record rows live in the scan_server schema, so they are named with it.
        Run("DELETE FROM scan_server.subject WHERE ProjectId = 901");
        Run("DELETE FROM scan_server.error_record WHERE ProjectId = 901");
    }

    /// <summary>Starts from clean rows with the given "code:name" students of project 901.</summary>
    public static void Start(params string[] students)
    {
        Clean();
        // Each student is code:name, so 1001:张三 becomes ExamCode 1001 and Name 张三.
        foreach (var student in students)
            Run("INSERT INTO student (ProjectId, ExamCode, Name) VALUES (901, @0, @1)", student.Split(':')[0], student.Split(':')[1]);
    }

    /// <summary>A fresh folder of sheet images: "file=code" (answers A, B, blank, D, AB) or "file=" for a file that is no image.</summary>
    public static string Sheets(string name, params string[] sheets)
    {
        var folder = Path.Combine(Path.GetTempPath(), "localdal_" + name);
        // The _save twin is removed too, since the scan test saves there and a leftover folder
        // would keep files from an earlier run.
        foreach (var dir in new[] { folder, folder + "_save" })
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(folder);
        foreach (var sheet in sheets)
        {
            var file = Path.Combine(folder, sheet.Split('=')[0]);
            var code = sheet.Split('=')[1];
            // An empty code writes text under an image extension, which entry must send to the
            // error grid.
            if (code.Length == 0) File.WriteAllText(file, "not an image");
            else SheetFactory.Sheet(code, new[] { "A", "B", "", "D", "AB" }).Save(file, ImageFormat.Png);
        }
        return folder;
    }

    /// <summary>FormEnter's 文件录入: check and group the folder, skip entered files, enter on 6 threads, fix.</summary>
    public static List<string> EnterFolder(Token token, string folder)
    {
        var paper = SheetFactory.Template();
        var dal = new EnterDal(token);
        var bag = new Dictionary<string, List<string>>();
        // Asserts that the folder splits into whole sheets of paper.Length pages; bag maps each
        // group to its paths.
        Assert.True(Common.FileStrings(folder, paper.Length, ref bag, false));
        var existing = dal.GetCurrentFileString();
        // existing may be null, as after Delete("") below; then every file is entered, otherwise
        // files already in the table are skipped.
        var files = bag.Values.SelectMany(x => x).Where(x => existing == null || !existing.Contains(x)).ToList();
        dal.InitTable(paper);
        // Each group gets its own clone of the template, so the six threads never share one Paper
        // object.
        Parallel.ForEach(Common.FilterImageBag(files, paper.Length), new ParallelOptions { MaxDegreeOfParallelism = 6 }, item =>
        {
            // A sheet whose entry throws becomes an error row holding its paths joined by ';',
            // which the zip export later splits again.
            try { dal.Enter(paper.Clone(), new Parameter(), item.Value, folder + "\\save\\", item.Key); }
            catch (Exception) { dal.EnterError(string.Join(";", item.Value)); }
        });
        // EnterEndFix runs once after all threads finish.
        dal.EnterEndFix();
        // Returns only the newly entered files, so a second call on the same folder returns an
        // empty list.
        return files;
    }

    public static List<string> Column(DataTable data, string column) =>
        data.Rows.Cast<DataRow>().Select(x => x[column].ToString()).ToList();
}

/// <summary>
/// xUnit runs tests of one collection one after another, which these tests need because they share
/// tables and temp folders.
/// </summary>
[Collection("localdal")]
public class EnterDalTests : IDisposable
{
    public void Dispose() => LocalDb.Clean();

    [Fact]
    public void FolderFilesAreGroupedIntoSheetsInScanOrder()
    {
        var root = Path.Combine(Path.GetTempPath(), "localdal_group");
        if (Directory.Exists(root)) Directory.Delete(root, true);
        var bag = new Dictionary<string, List<string>>();
        Directory.CreateDirectory(root);
        Assert.False(Common.FileStrings(root, 2, ref bag, false));

        Directory.CreateDirectory(Path.Combine(root, "sub"));
        // Only top-level image files count, extensions matched in any case: 1.TIF counts,
        // sub/4.jpg and note.txt do not; three images with two pages per sheet give false, and
        // 10.jpeg below makes four and true.
        foreach (var name in new[] { "2.tif", "1.TIF", "3.png", "sub/4.jpg", "note.txt" }) File.WriteAllText(Path.Combine(root, name), "");
        Assert.False(root.FileStrings(2, ref bag, false));

        File.WriteAllText(Path.Combine(root, "10.jpeg"), "");
        Assert.True(Common.FileStrings(root, 2, ref bag, false));
        var files = bag.Values.SelectMany(x => x).Select(x => x.Substring(root.Length + 1)).ToList();
        // Ordinal name order, not numeric: 1.TIF comes before 10.jpeg because '.' sorts before
        // '0'.
        Assert.Equal(new[] { "1.TIF", "10.jpeg", "2.tif", "3.png" }, files);

        files.Add("4.tif");
        // Keys count down from -1 in file order: -1 is 1.TIF and 10.jpeg, -2 is 2.tif and 3.png,
        // and the incomplete group -3 holds 4.tif alone.
        var sheets = files.FilterImageBag(2);
        Assert.Equal(new[] { -3, -2, -1 }, sheets.Keys.OrderBy(x => x));
        Assert.Equal(new[] { "2.tif", "3.png" }, sheets[-2]);
        Assert.Equal(new[] { "4.tif" }, Common.FilterImageBag(files, 2)[-3]);
    }

    [Fact]
    public void FolderIsEnteredIntoNormalAndErrorGrids()
    {
        LocalDb.Start("1001:张三", "1002:李四", "1003:王五");
        // 02 and 03 both carry 1002 and 04.png is not an image, so three normal rows and two error
        // rows are expected.
        var folder = LocalDb.Sheets("enter", "01.png=1001", "02.png=1002", "03.png=1002", "04.png=", "05.png=1003");
        var token = LocalDb.Token(9010);
        var dal = new EnterDal(token);

        Assert.Equal(5, LocalDb.EnterFolder(token, folder).Count);

        int total;
        var normal = dal.GetNormal(1, 10, out total, null);
        Assert.Equal(3, total);
        Assert.Equal(new[] { "Id", "文件", "姓名" }, normal.Columns.Cast<DataColumn>().Take(3).Select(x => x.ColumnName));
        Assert.Equal(new[] { "1001", "1002", "1003" }, LocalDb.Column(normal, "考号").OrderBy(x => x));
        var first = normal.Rows.Cast<DataRow>().Single(x => x["考号"].ToString() == "1001");
        Assert.Equal("张三", first["姓名"]);
        // Question 3 was left blank and reads as #; question 5 was marked A and B.
        Assert.Equal("#", first["obj_3"]);
        Assert.Equal("AB", first["obj_5"]);
        var error = dal.GetError(1, 10, out total, null);
        Assert.Equal(2, total);
        Assert.Contains("1002", LocalDb.Column(error, "考号"));
        Assert.Contains(Path.Combine(folder, "04.png"), LocalDb.Column(error, "文件"));
        // Entering the same folder again finds nothing new.
        Assert.Empty(LocalDb.EnterFolder(token, folder));

        var zipFolder = Path.Combine(folder, "zip");
        // Each error row's 文件 is split on ';' into its files; entries are named by the bare file
        // name.
        NPOIHelper.Zip(zipFolder, "异常图片.zip", LocalDb.Column(dal.GetErrorExport(), "文件").Select(x => x.Split(';')).ToList());
        using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(Path.Combine(zipFolder, "异常图片.zip")))
        {
            Assert.Equal(2, zip.Count);
            Assert.NotNull(zip.GetEntry("04.png"));
        }
        // Sheets entered from two folders may share file names: each file goes in once, under its own name.
        var bad = Path.Combine(folder, "04.png");
        var copy = Path.Combine(zipFolder, "04.png");
        File.Copy(bad, copy);
        // bad goes in as 04.png, copy has the same name from another folder and becomes 2_04.png,
        // and bad listed again is not added twice.
        NPOIHelper.Zip(zipFolder, "b.zip", new List<string[]> { new[] { bad }, new[] { copy, bad } });
        using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(Path.Combine(zipFolder, "b.zip")))
            Assert.Equal(new[] { "04.png", "2_04.png" }, zip.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(x => x.Name));
    }

    [Fact]
    public void EndFixMarksCodesAndGridsFilterPageAndDelete()
    {
        LocalDb.Start("1001:张三", "1002:李四", "1003:王五");
        // A special_student row for 1002 in subject 9011 sends its sheet to the error grid as
        // 特殊考生.
        LocalDb.Run("INSERT INTO special_student (SubjectId, ExamCode, Flag) VALUES (9011, '1002', 1)");
        var dal = new EnterDal(LocalDb.Token(9011));
        // CheckTableByPaper accepts the template before any result table exists.
        Assert.True(dal.CheckTableByPaper(SheetFactory.Template(), 9011));
        dal.InitTable(SheetFactory.Template());
        // Rows go in directly in Id order 1001, 1003, 1009, 1003, 1002, 1001; only the first 1001
        // has a name.
        foreach (var code in new[] { "1001", "1003", "1009", "1003", "1002", "1001" })
            LocalDb.Run("INSERT INTO enter_9011 (ExamCode, Name, Path) VALUES (@0, @1, @2)", code, code == "1001" ? "张三" : "", code + ".png");
        dal.EnterError("bad.png");

        dal.EnterEndFix();
        // Running the fix twice must give the same grids as once.
        dal.EnterEndFix();

        int total;
        Assert.Equal(new[] { "1001", "1003" }, LocalDb.Column(dal.GetNormal(1, 10, out total, ""), "考号"));
        var error = dal.GetError(1, 10, out total, null);
        // Error rows in Id order: 1009 is not on the list, the second 1003 and second 1001 are
        // duplicates while their first rows stay normal, 1002 is special, and bad.png has no code.
        Assert.Equal(new[] { "1009", "1003", "1002", "1001", "" }, LocalDb.Column(error, "考号"));
        Assert.Equal(new[] { "考号不在考生名单中", "考号重复", "特殊考生（缺考或违纪）", "考号重复", "图像无法识别" },
            LocalDb.Column(error, "结果"));
        // Paging (1-based) and the search filter as FormEnter builds it.
        Assert.Equal(new[] { "1003" }, LocalDb.Column(dal.GetError(2, 1, out total, null), "考号"));
        Assert.Equal(5, total);
        // The filter is a raw SQL condition with a leading space; null and an empty string both
        // mean no filter.
        Assert.Equal(new[] { "考号重复" }, LocalDb.Column(dal.GetError(1, 10, out total, " ExamCode LIKE '%03%'"), "结果"));
        Assert.Equal(new[] { "张三" }, LocalDb.Column(dal.GetNormal(1, 10, out total, " `Name` LIKE '%张%'"), "姓名"));

        // Only the 考号重复 rows are removed, leaving 1009, 1002 and the unreadable sheet.
        dal.DeleteRepeated();
        Assert.Equal(new[] { "1009", "1002", "" }, LocalDb.Column(dal.GetError(1, 10, out total, null), "考号"));
        dal.DeleteSelected(string.Join(",", LocalDb.Column(dal.GetNormal(1, 10, out total, null), "Id")));
        Assert.Empty(dal.GetNormal(1, 10, out total, null).Rows);
        // Error rows carry negative flags, so flag<0 empties the table while it still exists, and
        // the file string is empty rather than null.
        dal.Delete("flag<0");
        Assert.Empty(dal.GetCurrentFileString());
        var other = SheetFactory.Template();
        // Removing question 5's cells gives a template whose layout differs from the stored table.
        foreach (var graph in other.AllObjectiveQuestion("A")[5].Rect.Values) other.Pages["A1"].Graphs.Remove(graph);
        Assert.True(dal.CheckTableByPaper(SheetFactory.Template(), 9011));
        Assert.False(dal.CheckTableByPaper(other, 9011));
        // An empty condition leaves no result table: the file string becomes null and a different
        // template is accepted again.
        dal.Delete("");
        Assert.Null(dal.GetCurrentFileString());
        Assert.True(dal.CheckTableByPaper(other, 9011));
    }

    [Fact]
    public void ResavedErrorSheetMovesToNormalRows()
    {
        LocalDb.Start("1004:赵六");
        var token = LocalDb.Token(9012);
        var paper = SheetFactory.Template();
        new TemplateDal(token).UpdateContext(Newtonsoft.Json.JsonConvert.SerializeObject(paper), new Parameter(), 5, 1);
        // The sheet carries only 10, so the four-digit code reads 10## and the sheet lands in the
        // error grid.
        var folder = LocalDb.Sheets("resave", "01.png=10");
        LocalDb.EnterFolder(token, folder);
        var dal = new EnterDal(token);
        int total;
        var row = dal.GetError(1, 10, out total, null).Rows[0];
        Assert.Equal("10##", row["考号"]);

        // FormViewer: the sheet is read again, the operator types the code and saves.
        var file = row["文件"].ToString();
        // Reading the saved sheet again gives a fresh result; only its code is replaced before
        // resaving.
        var result = Recognizer.Recognize(paper, new Parameter(), new[] { new Image<Gray, byte>(file) });
        result.Code = "1004";
        // The folder is built with backslashes, as FormEnter builds it.
        dal.EnterResave(Convert.ToInt32(row["Id"]), result, folder + "\\resave\\", file);

        // With code 1004 the sheet leaves the error grid and joins the normal grid with the
        // student's name and its answers.
        Assert.Empty(dal.GetError(1, 10, out total, null).Rows);
        var normal = dal.GetNormal(1, 10, out total, null).Rows[0];
        Assert.Equal("1004", normal["考号"]);
        Assert.Equal("赵六", normal["姓名"]);
        Assert.Equal("AB", normal["obj_5"]);
        var export = dal.GetNormalExport(9012).Rows[0];
        Assert.True(File.Exists(Path.Combine(export["SavePath"].ToString(), export["sub_1"].ToString())));
    }

    [Fact]
    public void ScannedSheetIsCheckedWithoutTheEndFix()
    {
        // FormEnter's scan worker enters the last sheets after the scanner's end ran EnterEndFix.
        LocalDb.Start("1001:张三");
        // 01 and 02 share code 1001 and 03 has a code not on the list.
        var folder = LocalDb.Sheets("scan", "01.png=1001", "02.png=1001", "03.png=1009");
        var dal = new EnterDal(LocalDb.Token(9014));
        dal.InitTable(SheetFactory.Template());
        // Entered one by one in name order with no EnterEndFix, so Enter itself must flag the
        // second 1001 and the unlisted 1009.
        foreach (var file in Directory.GetFiles(folder).OrderBy(x => x))
            dal.Enter(SheetFactory.Template(), new Parameter(), new[] { file }, folder + "_save", 0);

        int total;
        Assert.Equal(new[] { "1001" }, LocalDb.Column(dal.GetNormal(1, 10, out total, null), "考号"));
        Assert.Equal(new[] { "考号重复", "考号不在考生名单中" }, LocalDb.Column(dal.GetError(1, 10, out total, null), "结果"));
    }

    [Fact]
    public void NextRecordStaysInItsGridInIdOrder()
    {
        LocalDb.Start();
        var dal = new EnterDal(LocalDb.Token(9013));
        dal.InitTable(SheetFactory.Template());
        // Flag 0 rows show in the normal grid and negative flags in the error grid: three normal
        // Ids and two error Ids.
        foreach (var flag in new[] { 0, -1, 0, -3, 0 })
            LocalDb.Run("INSERT INTO enter_9013 (Path, Flag, Name) VALUES (@0, @1, 'n')", "p" + flag, flag);
        int total;
        var n = LocalDb.Column(dal.GetNormal(1, 10, out total, null), "Id").Select(int.Parse).ToArray();
        var e = LocalDb.Column(dal.GetError(1, 10, out total, null), "Id").Select(int.Parse).ToArray();

        Assert.Equal(n[1], dal.GetDataNext(n[0], 0).Rows[0]["id"]);
        Assert.Equal(n[2], dal.GetDataNext(n[1], 0).Rows[0]["id"]);
        // With 1 the next error row after the given Id comes back even from a normal Id, as id,
        // Path and Name.
        Assert.Equal(new object[] { e[0], "p-1", "n" }, dal.GetDataNext(n[0], 1).Rows[0].ItemArray);
        Assert.Equal(e[1], dal.GetDataNext(e[0], 1).Rows[0]["id"]);
        // Past the last row of a grid the result is empty.
        Assert.Empty(dal.GetDataNext(n[2], 0).Rows);
        Assert.Empty(dal.GetDataNext(e[1], 1).Rows);
    }
}
