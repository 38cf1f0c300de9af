using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Edits a subjective question.</summary>
    public class FormSubjectiveEdit : Form
    {


        public static FormSubjectiveEdit Instance(Question question, Dictionary<int, Question> subjects, Dictionary<int, Question> chooses)
        {
            throw new NotImplementedException();
        }
    }
}
