using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Uploads the objective results to the server.</summary>
    public class FormUpload : Form
    {


        public FormUpload(Token token, int subjectId, DataTable data)
        {
            throw new NotImplementedException();
        }
    }
}
