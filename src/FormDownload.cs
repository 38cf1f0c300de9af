using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Which server scan records to load.</summary>
    public class FormDownload : Form
    {
        public int ErrorFlag { get; set; }
        public bool DownloadImg { get; set; }

        public FormDownload(Token token)
        {
            throw new NotImplementedException();
        }
    }
}
