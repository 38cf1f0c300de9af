using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>New template for the token's subject from page image files.</summary>
    public class FormTemplateAdd : Form
    {


        public FormTemplateAdd(Token token)
        {
            throw new NotImplementedException();
        }
    }
}
