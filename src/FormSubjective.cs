/*
 * A dialog for setting up an area just drawn on a template page. It proposes the next subjective
 * question number, fills in a matching label and lists the choose questions in a drop-down.
 * Changing the number to one already in subjects copies that question's label and choose question,
 * so the new area joins the existing question. OK rejects a blank label and writes the number,
 * label and choose number into the graph's Property. Cancel writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Defines a subjective area just drawn: question number, label and choose question.</summary>
    public class FormSubjective : Form
    {
        private readonly Graph graph;
        private readonly Dictionary<int, Question> subjects;
        /// <summary>0 (none) then the choose question numbers, in the order of cbxChoose.</summary>
        private readonly List<int> chooseIndexes = new List<int> { 0 };

        private Label lbIndex;
        private NumericUpDown nudIndex;
        private Label lbName;
        private TextBox tbxName;
        private Label lbChoose;
        private ComboBox cbxChoose;
        private Button btnOK;
        private Button btnCancel;

        private FormSubjective(Graph graph, Dictionary<int, Question> subjects, Dictionary<int, Question> chooses)
        {
            this.graph = graph;
            this.subjects = subjects;
            InitializeComponent();
            // Keys are sorted so that combo item k and chooseIndexes[k] name the same choose
            // question.
            foreach (var index in chooses.Keys.OrderBy(x => x))
            {
                chooseIndexes.Add(index);
                cbxChoose.Items.Add("选做题 " + index);
            }
            // This starts at 无 and keeps SelectedIndex from being -1, which would make
            // chooseIndexes throw on OK.
            cbxChoose.SelectedIndex = 0;
        }

        /// <summary>
        /// A dialog for the area graph on page pageIndex (0-based), numbered after the existing
        /// subjective questions; OK writes Property.Index, Name and ChooseIndex of graph.
        /// </summary>
        public static FormSubjective Instance(Graph graph, Dictionary<int, Question> subjects, Dictionary<int, Question> chooses, int pageIndex)
        {
            var form = new FormSubjective(graph, subjects, chooses);
            form.Text = string.Format("主观题设置（第 {0} 页）", pageIndex + 1);
            // The next number after the highest positive key: keys {1, 2, 5} give 6. With no
            // positive keys, DefaultIfEmpty(0) gives 1.
            var index = subjects.Keys.Where(x => x > 0).DefaultIfEmpty(0).Max() + 1;
            // The value is clamped to the spinner's maximum of 999, which it may not exceed.
            form.nudIndex.Value = Math.Min(form.nudIndex.Maximum, index);
            // The label is set directly, because assigning 1 over the starting value of 1 raises
            // no ValueChanged.
            form.tbxName.Text = form.nudIndex.Value.ToString();
            return form;
        }

        private void nudIndex_ValueChanged(object sender, EventArgs e)
        {
            // Another area of an existing question takes over its label and choose question.
            Question question;
            if (subjects.TryGetValue((int)nudIndex.Value, out question))
            {
                tbxName.Text = question.Name;
                // A choose number missing from chooses gives IndexOf -1, and Max turns that into 0
                // (无).
                cbxChoose.SelectedIndex = Math.Max(0, chooseIndexes.IndexOf(question.ChooseIndex));
            }
            else
            {
                tbxName.Text = nudIndex.Value.ToString();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (tbxName.Text.Trim().Length == 0)
            {
                MessageBox.Show("请输入题目名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            graph.Property.Index = (int)nudIndex.Value;
            graph.Property.Name = tbxName.Text.Trim();
            // SelectedIndex lines up with chooseIndexes, where slot 0 holds 0 for no choose
            // question.
            graph.Property.ChooseIndex = chooseIndexes[cbxChoose.SelectedIndex];
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lbIndex = new Label();
            nudIndex = new NumericUpDown();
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
            lbIndex.Location = new Point(20, 23);
            lbIndex.Text = "题号：";
            // 
            // nudIndex
            // 
            nudIndex.Location = new Point(110, 20);
            nudIndex.Maximum = 999;
            nudIndex.Minimum = 1;
            nudIndex.Size = new Size(160, 25);
            nudIndex.ValueChanged += nudIndex_ValueChanged;
            // 
            // lbName
            // 
            lbName.AutoSize = true;
            lbName.Location = new Point(20, 58);
            lbName.Text = "题目名称：";
            // 
            // tbxName
            // 
            tbxName.Location = new Point(110, 55);
            tbxName.Size = new Size(160, 25);
            // 
            // lbChoose
            // 
            lbChoose.AutoSize = true;
            lbChoose.Location = new Point(20, 93);
            lbChoose.Text = "所属选做题：";
            // 
            // cbxChoose
            // 
            cbxChoose.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxChoose.Items.Add("无");
            cbxChoose.Location = new Point(110, 90);
            cbxChoose.Size = new Size(160, 25);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(90, 130);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 130);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormSubjective
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 175);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbIndex, nudIndex, lbName, tbxName, lbChoose, cbxChoose, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSubjective";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "主观题设置";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
