using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Scan.Model;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Settings of an objective-question block.</summary>
    public class FormObjective : Form, ISettings
    {
        public bool IsHorizontal { get; set; }
        public int Length { get; set; }
        public int Offset { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public bool IsSingle { get; set; } = true;
        public int ChooseIndex { get; set; }

        public static FormObjective Instance(int lastIndex, int defaultCount, Dictionary<int, Question> chooseQuestions)
        {
            throw new NotImplementedException();
        }
    }
}
