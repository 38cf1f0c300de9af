using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Settings of a handwritten exam-number area.</summary>
    public class FormNumocr : Form, ISettings
    {
        public bool IsHorizontal { get; set; }
        public int Length { get; set; }
        public int Offset { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public bool IsSingle { get; set; } = true;

        public static FormNumocr Instance()
        {
            throw new NotImplementedException();
        }
    }
}
