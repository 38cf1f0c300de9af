/*
 * Writes a DataTable to a one-sheet .xls workbook at the path given to the constructor, and
 * separately packs groups of files into one zip archive. DataTableToExcel builds the whole
 * workbook in memory and only then creates the file, overwriting any earlier one. Zip is static,
 * needs no instance and stores each file under its bare name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using NPOI.HSSF.UserModel;

namespace Scan.Core
{
    /// <summary>Excel export with NPOI, and zipping of files.</summary>
    public class NPOIHelper
    {
        private readonly string fileName;

        public NPOIHelper(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// 把表写入 .xls 文件的一个工作表，isColumnWritten 为 true 时第一行写列名；返回写入的数据行数
        /// </summary>
        public int DataTableToExcel(DataTable data, string sheetName, bool isColumnWritten)
        {
            // HSSFWorkbook writes the binary .xls format, which caps a sheet at 65,536 rows, so
            // with a header row at most 65,535 data rows fit.
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet(sheetName);
            var rowIndex = 0;
            if (isColumnWritten)
            {
                var header = sheet.CreateRow(rowIndex++);
                for (var j = 0; j < data.Columns.Count; j++)
                {
                    header.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                }
            }
            foreach (DataRow dataRow in data.Rows)
            {
                var row = sheet.CreateRow(rowIndex++);
                for (var j = 0; j < data.Columns.Count; j++)
                {
                    var value = dataRow[j];
                    var cell = row.CreateCell(j);
                    // Numeric values become numeric cells through double, so long or decimal
                    // values beyond double precision are rounded; dates, booleans and all other
                    // values are written as their ToString text.
                    if (value is int || value is long || value is short || value is double || value is float || value is decimal)
                    {
                        cell.SetCellValue(Convert.ToDouble(value));
                    }
                    else
                    {
                        cell.SetCellValue(value == DBNull.Value ? "" : value.ToString());
                    }
                }
            }
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
            // The count leaves out the header row.
            return data.Rows.Count;
        }

        /// <summary>
        /// 把各组文件压缩为 folder 下的 zipName（同一文件只收一次；不同文件夹的同名文件加序号前缀，如 2_p01.png）
        /// </summary>
        public static void Zip(string folder, string zipName, List<string[]> files)
        {
            Directory.CreateDirectory(folder);
            var zipFile = Path.Combine(folder, zipName);
            // The old archive is deleted first because ZipArchiveMode.Create cannot open a file
            // that already exists.
            if (File.Exists(zipFile)) File.Delete(zipFile);
            // paths is compared without regard to case, so a file listed in several groups, even
            // with different casing, is stored only once; names holds the entry names already
            // used.
            var paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                foreach (var file in files.SelectMany(x => x).Where(x => !string.IsNullOrEmpty(x)))
                {
                    if (!paths.Add(file)) continue;
                    // The stored paths may carry Windows separators, so the name is cut at either one.
                    var name = file.Split('\\', '/').Last();
                    var entry = name;
                    // Example: a/p01.png, b/p01.png and c/p01.png become p01.png, 2_p01.png and
                    // 3_p01.png; the counter keeps rising while a prefixed name is also taken.
                    for (var i = 2; !names.Add(entry); i++) entry = i + "_" + name;
                    archive.CreateEntryFromFile(file, entry);
                }
            }
        }
    }
}
