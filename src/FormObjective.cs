/*
 * Dialog for a block of objective questions, exposing its spin boxes and combo boxes through
 * ISettings plus ChooseIndex. Instance seeds the numbering after the last existing question, the
 * count, four options and the list of choose questions. chooseIndexes runs parallel to the
 * cbxChoose items, so a combo position maps directly to a question number, with position 0 meaning
 * none. ShowEnd keeps the range label matching the start and count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Settings of an objective-question block: Offset questions of Length options each.</summary>
    public class FormObjective : Form, ISettings
    {
        private Label lbStart;
        private NumericUpDown nudStart;
        private Label lbOffset;
        private NumericUpDown nudOffset;
        private Label lbEnd;
        private Label lbLength;
        private NumericUpDown nudLength;
        private Label lbDirection;
        private ComboBox cbxDirection;
        private Label lbSingle;
        private ComboBox cbxSingle;
        private Label lbChoose;
        private ComboBox cbxChoose;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>0 (none) then the choose question numbers, in the order of cbxChoose.</summary>
        private readonly List<int> chooseIndexes = new List<int> { 0 };

        private FormObjective()
        {
            InitializeComponent();
        }

        /// <summary>Options of a question lie side by side.</summary>
        public bool IsHorizontal => cbxDirection.SelectedIndex == 0;
        /// <summary>Options per question.</summary>
        public int Length => (int)nudLength.Value;
        /// <summary>Questions in the block.</summary>
        public int Offset => (int)nudOffset.Value;
        public int StartIndex => (int)nudStart.Value;
        /// <summary>
        /// Start 21 with Offset 5 gives 25.
        /// </summary>
        public int EndIndex => StartIndex + Offset - 1;
        /// <summary>
        /// True when the first cbxSingle item is selected.
        /// </summary>
        public bool IsSingle => cbxSingle.SelectedIndex == 0;
        /// <summary>Linked choose question, 0 for none.</summary>
        public int ChooseIndex => chooseIndexes[cbxChoose.SelectedIndex];

        /// <summary>A dialog numbering from lastIndex + 1, defaultCount questions of four options.</summary>
        public static FormObjective Instance(int lastIndex, int defaultCount, Dictionary<int, Question> chooseQuestions)
        {
            var form = new FormObjective();
            // Clamped to 1..999 so that setting Value cannot throw; lastIndex 20 gives 21.
            form.nudStart.Value = Math.Max(1, Math.Min(form.nudStart.Maximum, lastIndex + 1));
            form.nudOffset.Value = Math.Max(1, Math.Min(form.nudOffset.Maximum, defaultCount));
            // Four lies inside nudLength's 2..26 range.
            form.nudLength.Value = 4;
            // Keys are sorted and each one is added to both lists in the same step, which keeps
            // combo positions aligned with chooseIndexes.
            foreach (var index in chooseQuestions.Keys.OrderBy(x => x))
            {
                form.chooseIndexes.Add(index);
                form.cbxChoose.Items.Add("选做题 " + index);
            }
            // Without a selection SelectedIndex stays -1, and ChooseIndex would then throw when it
            // indexes chooseIndexes.
            form.cbxChoose.SelectedIndex = 0;
            // Covers the case where neither ValueChanged event fired.
            form.ShowEnd();
            return form;
        }

        private void ShowEnd()
        {
            lbEnd.Text = string.Format("题号 {0} 至 {1}", StartIndex, EndIndex);
        }

        private void InitializeComponent()
        {
            lbStart = new Label();
            nudStart = new NumericUpDown();
            lbOffset = new Label();
            nudOffset = new NumericUpDown();
            lbEnd = new Label();
            lbLength = new Label();
            nudLength = new NumericUpDown();
            lbDirection = new Label();
            cbxDirection = new ComboBox();
            lbSingle = new Label();
            cbxSingle = new ComboBox();
            lbChoose = new Label();
            cbxChoose = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbStart
            // 
            lbStart.AutoSize = true;
            lbStart.Location = new Point(20, 23);
            lbStart.Text = "起始题号：";
            // 
            // nudStart
            // 
            nudStart.Location = new Point(110, 20);
            nudStart.Maximum = 999;
            nudStart.Minimum = 1;
            nudStart.Size = new Size(160, 25);
            nudStart.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbOffset
            // 
            lbOffset.AutoSize = true;
            lbOffset.Location = new Point(20, 58);
            lbOffset.Text = "题目数量：";
            // 
            // nudOffset
            // 
            nudOffset.Location = new Point(110, 55);
            nudOffset.Maximum = 200;
            nudOffset.Minimum = 1;
            nudOffset.Size = new Size(160, 25);
            nudOffset.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbEnd
            // 
            lbEnd.AutoSize = true;
            lbEnd.Location = new Point(110, 85);
            // 
            // lbLength
            // 
            lbLength.AutoSize = true;
            lbLength.Location = new Point(20, 113);
            lbLength.Text = "选项个数：";
            // 
            // nudLength
            // 
            nudLength.Location = new Point(110, 110);
            nudLength.Maximum = 26;
            nudLength.Minimum = 2;
            nudLength.Size = new Size(160, 25);
            // 
            // lbDirection
            // 
            lbDirection.AutoSize = true;
            lbDirection.Location = new Point(20, 148);
            lbDirection.Text = "选项排列：";
            // 
            // cbxDirection
            // 
            cbxDirection.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDirection.Items.AddRange(new object[] { "横向", "纵向" });
            cbxDirection.Location = new Point(110, 145);
            cbxDirection.SelectedIndex = 0;
            cbxDirection.Size = new Size(160, 25);
            // 
            // lbSingle
            // 
            lbSingle.AutoSize = true;
            lbSingle.Location = new Point(20, 183);
            lbSingle.Text = "题目类型：";
            // 
            // cbxSingle
            // 
            cbxSingle.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSingle.Items.AddRange(new object[] { "单选", "多选" });
            cbxSingle.Location = new Point(110, 180);
            cbxSingle.SelectedIndex = 0;
            cbxSingle.Size = new Size(160, 25);
            // 
            // lbChoose
            // 
            lbChoose.AutoSize = true;
            lbChoose.Location = new Point(20, 218);
            lbChoose.Text = "所属选做题：";
            // 
            // cbxChoose
            // 
            cbxChoose.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxChoose.Items.Add("无");
            cbxChoose.Location = new Point(110, 215);
            cbxChoose.Size = new Size(160, 25);
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(90, 255);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 255);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormObjective
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 300);
            Controls.AddRange(new System.Windows.Forms.Control[]
            {
                lbStart, nudStart, lbOffset, nudOffset, lbEnd, lbLength, nudLength, lbDirection, cbxDirection,
                lbSingle, cbxSingle, lbChoose, cbxChoose, btnOK, btnCancel
            });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormObjective";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "客观题区域设置";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
