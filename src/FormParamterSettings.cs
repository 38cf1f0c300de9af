using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Edits a template Parameter in place.</summary>
    public class FormParamterSettings : Form
    {


        public FormParamterSettings(Parameter parameter)
        {
            throw new NotImplementedException();
        }
    }
}
