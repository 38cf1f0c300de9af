using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Search by exam code or name.</summary>
    public class FormSearch : Form
    {
        public string FieldName { get; set; }
        public string FieldValue { get; set; }

        public FormSearch()
        {
            throw new NotImplementedException();
        }
    }
}
