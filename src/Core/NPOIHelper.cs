using System;
using System.Collections.Generic;
using System.Data;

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

        public int DataTableToExcel(DataTable data, string sheetName, bool isColumnWritten)
        {
            throw new NotImplementedException();
        }

        public static void Zip(string folder, string zipName, List<string[]> files)
        {
            throw new NotImplementedException();
        }
    }
}
