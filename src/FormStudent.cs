using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    public delegate void SaveStudent(string examCode, string name);

    /// <summary>Student lookup, one shared window; reports the pick through OnSaveStudented.</summary>
    public class FormStudent : Form
    {
        public SaveStudent OnSaveStudented;

        public static FormStudent Instance(Token token)
        {
            throw new NotImplementedException();
        }
    }
}
