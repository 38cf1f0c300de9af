/*
 * Dialog that collects the digit count and the first column number of a bubbled number area and
 * exposes them through the ISettings properties. The constructor is private, so Instance creates
 * it and seeds both spin boxes. Every change of either spin box reruns ShowEnd to keep the range
 * label current.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan.UI
{
    /// <summary>Settings of a bubbled exam-number area: one column of "0".."9" cells per digit.</summary>
    public class FormNumber : Form, ISettings
    {
        private Label lbOffset;
        private NumericUpDown nudOffset;
        private Label lbStart;
        private NumericUpDown nudStart;
        private Label lbEnd;
        private Button btnOK;
        private Button btnCancel;

        private FormNumber()
        {
            InitializeComponent();
        }

        /// <summary>Columns are vertical.</summary>
        public bool IsHorizontal => false;
        /// <summary>Cells per column ("0".."9").</summary>
        public int Length => 10;
        /// <summary>Digits (columns).</summary>
        public int Offset => (int)nudOffset.Value;
        /// <summary>Number of the first column.</summary>
        public int StartIndex => (int)nudStart.Value;
        /// <summary>
        /// Last column of the range, e.g. StartIndex 11 and Offset 10 give 20.
        /// </summary>
        public int EndIndex => StartIndex + Offset - 1;
        public bool IsSingle => true;

        /// <summary>
        /// A dialog for defaultCount digits. When the page already has number cells, the columns
        /// continue after them (taken as existingCount frames of defaultCount digits).
        /// </summary>
        public static FormNumber Instance(int existingCount, int defaultCount)
        {
            var form = new FormNumber();
            // Clamped to nudOffset's 1..30 range, because a Value outside Minimum..Maximum throws.
            form.nudOffset.Value = Math.Max(1, Math.Min(30, defaultCount));
            // Reads Offset, so this must follow the line above; existingCount 1 with 10 digits
            // gives 11, and the result is clamped to nudStart's 1..100.
            form.nudStart.Value = Math.Max(1, Math.Min(100, existingCount * form.Offset + 1));
            // Called directly because ValueChanged does not fire when a value equals the one
            // already set, which would leave the label empty.
            form.ShowEnd();
            return form;
        }

        private void ShowEnd()
        {
            lbEnd.Text = string.Format("考号列 {0} 至 {1}，每列 0-9", StartIndex, EndIndex);
        }

        private void InitializeComponent()
        {
            lbOffset = new Label();
            nudOffset = new NumericUpDown();
            lbStart = new Label();
            nudStart = new NumericUpDown();
            lbEnd = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbOffset
            // 
            lbOffset.AutoSize = true;
            lbOffset.Location = new Point(20, 23);
            lbOffset.Text = "考号位数：";
            // 
            // nudOffset
            // 
            nudOffset.Location = new Point(110, 20);
            nudOffset.Maximum = 30;
            nudOffset.Minimum = 1;
            nudOffset.Size = new Size(160, 25);
            nudOffset.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbStart
            // 
            lbStart.AutoSize = true;
            lbStart.Location = new Point(20, 58);
            lbStart.Text = "起始列号：";
            // 
            // nudStart
            // 
            nudStart.Location = new Point(110, 55);
            nudStart.Maximum = 100;
            nudStart.Minimum = 1;
            nudStart.Size = new Size(160, 25);
            nudStart.ValueChanged += (sender, e) => ShowEnd();
            // 
            // lbEnd
            // 
            lbEnd.AutoSize = true;
            lbEnd.Location = new Point(20, 93);
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(90, 125);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 125);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormNumber
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 170);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbOffset, nudOffset, lbStart, nudStart, lbEnd, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNumber";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "考号区域设置";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
