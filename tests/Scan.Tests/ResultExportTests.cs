/*
 * Enters sheets for two of three students of subject 9020, one of them marked absent, and checks
 * EnterDal's export and absentee list. The absentee list is then written to an .xls file with
 * NPOIHelper and read back. Dispose cleans LocalDb after each test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using Scan.Core;
using Scan.DataAccess;
using Xunit;

[Collection("localdal")]
public class ResultExportTests : IDisposable
{
    public void Dispose() => LocalDb.Clean();

    [Fact]
    public void ExportAndLossFollowTheEnteredSheets()
    {
        LocalDb.Start("1001:张三", "1002:李四", "1003:王五");
        LocalDb.Run("INSERT INTO special_student (SubjectId, ExamCode, Flag) VALUES (9020, '1002', 1)");
        var token = LocalDb.Token(9020);
        var dal = new EnterDal(token);
        Assert.False(dal.IsEnter(9020));
        LocalDb.EnterFolder(token, LocalDb.Sheets("export", "01.png=1001", "02.png=1002"));
        Assert.True(dal.IsEnter(9020));

        var export = dal.GetNormalExport(9020);
        Assert.Equal(new[] { "ExamCode", "AB", "obj_1", "obj_2", "obj_3", "obj_4", "obj_5", "sub_1", "客观题", "图片", "SavePath" },
            export.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
        var row = export.Rows.Cast<DataRow>().Single();
        Assert.Equal("1001", row["ExamCode"]);
        // Objective answers are joined with commas, and the blank third question shows as '#'.
        Assert.Equal("A,B,#,D,AB", row["客观题"]);
        Assert.Equal(row["sub_1"], row["图片"]);
        Assert.True(File.Exists(Path.Combine(row["SavePath"].ToString(), row["图片"].ToString())));

        // 1002 has a sheet but is marked absent; 1003 has no sheet. FormResult exports the list.
        var loss = dal.GetLoss();
        Assert.Equal(new[] { "1002", "1003" }, LocalDb.Column(loss, "ExamCode"));
        var file = Path.Combine(Path.GetTempPath(), "localdal_loss.xls");
        // The count returned is the two data rows. The header takes row 0, so rows 1 and 2 hold
        // the data and there is no row 3.
        Assert.Equal(2, new NPOIHelper(file).DataTableToExcel(loss, "缺考信息", true));
        using (var stream = File.OpenRead(file))
        {
            var sheet = new HSSFWorkbook(stream).GetSheet("缺考信息");
            Assert.Equal("mySubjects", sheet.GetRow(0).GetCell(10).StringCellValue);
            Assert.Equal("王五", sheet.GetRow(2).GetCell(2).StringCellValue);
            Assert.Equal(Convert.ToDouble(loss.Rows[1]["id"]), sheet.GetRow(2).GetCell(0).NumericCellValue);
            Assert.Null(sheet.GetRow(3));
        }
    }
}
