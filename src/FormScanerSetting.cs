using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Scanner settings, one shared instance.</summary>
    public class FormScanerSetting : Form
    {
        public bool ShowTwainUI { get; set; }
        public string Rotation { get; set; } = "Portrait";
        public int Brightness { get; set; }
        public bool FilteringRed { get; set; }
        public int DPI { get; set; } = 200;
        public ColorSetting ColorSetting { get; set; }

        public static FormScanerSetting Instance()
        {
            throw new NotImplementedException();
        }
    }
}
