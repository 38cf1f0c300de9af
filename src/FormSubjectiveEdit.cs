/*
 * A dialog for changing the label and choose question of an existing subjective question, whose
 * number is shown but fixed. The choose drop-down lists the keys of chooses in ascending order
 * after a leading 无, and chooseIndexes holds the matching numbers. OK rejects a blank label, then
 * writes the trimmed label and the chosen number to the Property of every area graph in
 * question.Rect and to the question itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Edits the label and the choose question of a subjective question's areas.</summary>
    public class FormSubjectiveEdit : Form
    {
        private readonly Question question;
        /// <summary>0 (none) then the choose question numbers, in the order of cbxChoose.</summary>
        private readonly List<int> chooseIndexes = new List<int> { 0 };

        private Label lbIndex;
        private Label lbName;
        private TextBox tbxName;
        private Label lbChoose;
        private ComboBox cbxChoose;
        private Button btnOK;
        private Button btnCancel;

        private FormSubjectiveEdit(Question question, Dictionary<int, Question> chooses)
        {
            this.question = question;
            InitializeComponent();
            foreach (var index in chooses.Keys.OrderBy(x => x))
            {
                chooseIndexes.Add(index);
                cbxChoose.Items.Add("选做题 " + index);
            }
            lbIndex.Text = "题号：" + question.Index;
            tbxName.Text = question.Name;
            // A choose number not among chooses gives IndexOf -1, which Max raises to 0, so 无 is
            // shown.
            cbxChoose.SelectedIndex = Math.Max(0, chooseIndexes.IndexOf(question.ChooseIndex));
        }

        /// <summary>OK writes Property.Name and ChooseIndex of every area of question. subjects is not used.</summary>
        public static FormSubjectiveEdit Instance(Question question, Dictionary<int, Question> subjects, Dictionary<int, Question> chooses)
        {
            return new FormSubjectiveEdit(question, chooses);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var name = tbxName.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show("请输入题目名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            var chooseIndex = chooseIndexes[cbxChoose.SelectedIndex];
            // All areas are updated, so every region of the question carries the same label and
            // choose number.
            foreach (var graph in question.Rect.Values)
            {
                graph.Property.Name = name;
                graph.Property.ChooseIndex = chooseIndex;
            }
            // The question is updated as well, so its own fields match its areas.
            question.Name = name;
            question.ChooseIndex = chooseIndex;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lbIndex = new Label();
            lbName = new Label();
            tbxName = new TextBox();
            lbChoose = new Label();
            cbxChoose = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbIndex
            // 
            lbIndex.AutoSize = true;
            lbIndex.Location = new Point(20, 20);
            // 
            // lbName
            // 
            lbName.AutoSize = true;
            lbName.Location = new Point(20, 53);
            lbName.Text = "题目名称：";
            // 
            // tbxName
            // 
            tbxName.Location = new Point(110, 50);
            tbxName.Size = new Size(160, 25);
            // 
            // lbChoose
            // 
            lbChoose.AutoSize = true;
            lbChoose.Location = new Point(20, 88);
            lbChoose.Text = "所属选做题：";
            // 
            // cbxChoose
            // 
            cbxChoose.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxChoose.Items.Add("无");
            cbxChoose.Location = new Point(110, 85);
            cbxChoose.Size = new Size(160, 25);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(90, 125);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 125);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormSubjectiveEdit
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 170);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbIndex, lbName, tbxName, lbChoose, cbxChoose, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSubjectiveEdit";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "修改主观题";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
