/*
 * A dialog that collects the layout of a block of choose questions: the first question number, how
 * many questions there are, the key of the first mark, the marks per question and their direction.
 * Instance builds it, clamps the starting values into the spinners' ranges and fills the summary
 * label. Every spinner change then refreshes that label through ShowEnd. Callers read the results
 * through the public properties after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan.UI
{
    /// <summary>
    /// Settings of a choose (optional question) block: per choose question a row of Length marks
    /// keyed ItemIndex, ItemIndex + 1, ... (the numbers of the questions chosen among).
    /// </summary>
    public class FormChoose : Form, ISettings
    {
        private Label lbStart;
        private NumericUpDown nudStart;
        private Label lbOffset;
        private NumericUpDown nudOffset;
        private Label lbEnd;
        private Label lbItem;
        private NumericUpDown nudItem;
        private Label lbLength;
        private NumericUpDown nudLength;
        private Label lbDirection;
        private ComboBox cbxDirection;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Private, so forms are created only through Instance.
        /// </summary>
        private FormChoose()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Index 0 is the first combo item, horizontal, which is preselected.
        /// </summary>
        public bool IsHorizontal => cbxDirection.SelectedIndex == 0;
        /// <summary>Marks per choose question.</summary>
        public int Length => (int)nudLength.Value;
        /// <summary>Choose questions in the block.</summary>
        public int Offset => (int)nudOffset.Value;
        public int StartIndex => (int)nudStart.Value;
        /// <summary>
        /// Start 5 with Offset 3 gives questions 5 to 7.
        /// </summary>
        public int EndIndex => StartIndex + Offset - 1;
        /// <summary>Only one of the questions is chosen.</summary>
        public bool IsSingle => true;
        /// <summary>Key of the first mark.</summary>
        public int ItemIndex => (int)nudItem.Value;

        /// <summary>
        /// A dialog for one choose question numbered after the existingCount ones, its marks keyed
        /// from firstItem. owner is not used.
        /// </summary>
        public static FormChoose Instance(int existingCount, int firstItem, object owner)
        {
            var form = new FormChoose();
            // Clamped into 1..99, so existingCount 0 gives 1 and existingCount 120 gives 99.
            form.nudStart.Value = Math.Max(1, Math.Min(form.nudStart.Maximum, existingCount + 1));
            form.nudItem.Value = Math.Max(form.nudItem.Minimum, Math.Min(form.nudItem.Maximum, firstItem));
            // Called directly because setting a spinner to its current value raises no
            // ValueChanged, which would leave the label empty.
            form.ShowEnd();
            return form;
        }

        private void ShowEnd()
        {
            // Start 5, Offset 3, Item 10 and Length 2 show "选做题 5 至 7，选项 10 至 11".
            lbEnd.Text = string.Format("选做题 {0} 至 {1}，选项 {2} 至 {3}", StartIndex, EndIndex, ItemIndex, ItemIndex + Length - 1);
        }

        /// <summary>
        /// Each handler is attached after its spinner's limits and initial value are set, so
        /// building the form never runs ShowEnd.
        /// </summary>
        private void InitializeComponent()
        {
            lbStart = new Label();
            nudStart = new NumericUpDown();
            lbOffset = new Label();
            nudOffset = new NumericUpDown();
            lbEnd = new Label();
            lbItem = new Label();
            nudItem = new NumericUpDown();
            lbLength = new Label();
            nudLength = new NumericUpDown();
            lbDirection = new Label();
            cbxDirection = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbStart
            // 
            lbStart.AutoSize = true;
            lbStart.Location = new Point(20, 23);
            lbStart.Text = "选做题号：";
            // 
            // nudStart
            // 
            nudStart.Location = new Point(110, 20);
            nudStart.Maximum = 99;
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
            nudOffset.Maximum = 20;
            nudOffset.Minimum = 1;
            nudOffset.Size = new Size(160, 25);
            nudOffset.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbItem
            // 
            lbItem.AutoSize = true;
            lbItem.Location = new Point(20, 93);
            lbItem.Text = "首个选项：";
            // 
            // nudItem
            // 
            nudItem.Location = new Point(110, 90);
            nudItem.Maximum = 999;
            nudItem.Minimum = 0;
            nudItem.Size = new Size(160, 25);
            nudItem.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbLength
            // 
            lbLength.AutoSize = true;
            lbLength.Location = new Point(20, 128);
            lbLength.Text = "选项个数：";
            // 
            // nudLength
            // 
            nudLength.Location = new Point(110, 125);
            nudLength.Maximum = 20;
            nudLength.Minimum = 1;
            nudLength.Size = new Size(160, 25);
            nudLength.Value = 2;
            nudLength.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbDirection
            // 
            lbDirection.AutoSize = true;
            lbDirection.Location = new Point(20, 163);
            lbDirection.Text = "选项排列：";
            // 
            // cbxDirection
            // 
            cbxDirection.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDirection.Items.AddRange(new object[] { "横向", "纵向" });
            cbxDirection.Location = new Point(110, 160);
            cbxDirection.SelectedIndex = 0;
            cbxDirection.Size = new Size(160, 25);
            // 
            // lbEnd
            // 
            lbEnd.AutoSize = true;
            lbEnd.Location = new Point(20, 195);
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(90, 225);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 225);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormChoose
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 270);
            Controls.AddRange(new System.Windows.Forms.Control[]
            {
                lbStart, nudStart, lbOffset, nudOffset, lbItem, nudItem, lbLength, nudLength, lbDirection,
                cbxDirection, lbEnd, btnOK, btnCancel
            });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormChoose";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "选做题区域设置";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
