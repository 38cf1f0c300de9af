using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Defines a subjective area just drawn.</summary>
    public class FormSubjective : Form
    {


        public static FormSubjective Instance(Graph graph, Dictionary<int, Question> subjects, Dictionary<int, Question> chooses, int pageIndex)
        {
            throw new NotImplementedException();
        }
    }
}
