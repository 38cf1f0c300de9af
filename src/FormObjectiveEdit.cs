/*
 * Modal edit of one objective question. The constructor fills the choose list in ascending key
 * order and then reads the current choices from the first cell in question.Rect, falling back to
 * the question's own fields when there are no cells. OK writes the chosen values to every cell's
 * Property and to the question, then closes with OK. Cancel leaves everything unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Edits single/multiple choice and the choose question of an objective question's cells.</summary>
    public class FormObjectiveEdit : Form
    {
        private readonly Question question;
        /// <summary>0 (none) then the choose question numbers, in the order of cbxChoose.</summary>
        private readonly List<int> chooseIndexes = new List<int> { 0 };

        private Label lbIndex;
        private Label lbSingle;
        private ComboBox cbxSingle;
        private Label lbChoose;
        private ComboBox cbxChoose;
        private Button btnOK;
        private Button btnCancel;

        private FormObjectiveEdit(Question question, Dictionary<int, Question> chooses)
        {
            this.question = question;
            InitializeComponent();
            foreach (var index in chooses.Keys.OrderBy(x => x))
            {
                chooseIndexes.Add(index);
                cbxChoose.Items.Add("选做题 " + index);
            }
            // The cells hold the settings; the question only mirrors them.
            var first = question.Rect.Values.FirstOrDefault();
            // Only the first cell is read, so if the cells disagree, OK overwrites them all with
            // whatever is shown.
            var singleOrMulti = first == null ? question.DanDuoXuan : first.Property.SingleOrMulti;
            var chooseIndex = first == null ? question.ChooseIndex : first.Property.ChooseIndex;
            lbIndex.Text = "题号：" + question.Index;
            // Any nonzero value shows as the second item, e.g. 2 shows as index 1, and OK then
            // stores 1.
            cbxSingle.SelectedIndex = singleOrMulti == 0 ? 0 : 1;
            // IndexOf gives -1 for a number not among the choose keys, e.g. 7 when the keys are
            // {3, 5}; Max turns that into 0, which is none.
            cbxChoose.SelectedIndex = Math.Max(0, chooseIndexes.IndexOf(chooseIndex));
        }

        /// <summary>OK writes Property.SingleOrMulti and ChooseIndex of every cell of question.</summary>
        public static FormObjectiveEdit Instance(Question question, Dictionary<int, Question> chooses)
        {
            return new FormObjectiveEdit(question, chooses);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var singleOrMulti = cbxSingle.SelectedIndex;
            var chooseIndex = chooseIndexes[cbxChoose.SelectedIndex];
            foreach (var graph in question.Rect.Values)
            {
                graph.Property.SingleOrMulti = singleOrMulti;
                graph.Property.ChooseIndex = chooseIndex;
            }
            question.DanDuoXuan = singleOrMulti;
            question.ChooseIndex = chooseIndex;
            // btnOK has no DialogResult of its own, so the cells are written first and the modal
            // dialog closes only here; Enter also reaches this handler through AcceptButton.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lbIndex = new Label();
            lbSingle = new Label();
            cbxSingle = new ComboBox();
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
            // lbSingle
            // 
            lbSingle.AutoSize = true;
            lbSingle.Location = new Point(20, 53);
            lbSingle.Text = "题目类型：";
            // 
            // cbxSingle
            // 
            cbxSingle.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSingle.Items.AddRange(new object[] { "单选", "多选" });
            cbxSingle.Location = new Point(110, 50);
            cbxSingle.Size = new Size(160, 25);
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
            // FormObjectiveEdit
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 170);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbIndex, lbSingle, cbxSingle, lbChoose, cbxChoose, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormObjectiveEdit";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "修改客观题";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
