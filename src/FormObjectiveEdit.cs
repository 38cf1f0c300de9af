using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Edits an objective question.</summary>
    public class FormObjectiveEdit : Form
    {


        public static FormObjectiveEdit Instance(Question question, Dictionary<int, Question> chooses)
        {
            throw new NotImplementedException();
        }
    }
}
