using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using Scan.Core;
using Xunit;

[Collection("localdal")]
public class ResultExportTests
{
    [Fact]
    public void ExcelIsWrittenAndReadsBack()
    {
        var data = new DataTable();
        data.Columns.Add("考号");
        data.Columns.Add("姓名");
        data.Columns.Add("座号", typeof(int));
        data.Rows.Add("1003", "王五", 7);
        data.Rows.Add("1004", "赵六", 8);
        var file = Path.Combine(Path.GetTempPath(), "localdal_loss.xls");

        Assert.Equal(2, new NPOIHelper(file).DataTableToExcel(data, "缺考信息", true));

        using (var stream = File.OpenRead(file))
        {
            var sheet = new HSSFWorkbook(stream).GetSheet("缺考信息");
            Assert.Equal("姓名", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("王五", sheet.GetRow(1).GetCell(1).StringCellValue);
            Assert.Equal(8, sheet.GetRow(2).GetCell(2).NumericCellValue);
            Assert.Null(sheet.GetRow(3));
        }
    }
}
