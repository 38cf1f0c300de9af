using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Uploads the subjective crop images to the server.</summary>
    public class FormUploadImage : Form
    {


        public FormUploadImage(Token token, DataTable data, string templatePath)
        {
            throw new NotImplementedException();
        }
    }
}
