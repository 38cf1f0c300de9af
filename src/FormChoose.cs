using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Settings of a choose (optional question) block.</summary>
    public class FormChoose : Form, ISettings
    {
        public bool IsHorizontal { get; set; }
        public int Length { get; set; }
        public int Offset { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public bool IsSingle { get; set; } = true;
        public int ItemIndex { get; set; }

        public static FormChoose Instance(int existingCount, int defaultCount, object owner)
        {
            throw new NotImplementedException();
        }
    }
}
