/*
 * Dialog for one row of handwritten digit cells, where only Length is set by the user (1..30,
 * starting at 6) and the other ISettings values are fixed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Scan.UI
{
    /// <summary>Settings of a handwritten exam-number area: one row of Length digit cells.</summary>
    public class FormNumocr : Form, ISettings
    {
        private Label lbLength;
        private NumericUpDown nudLength;
        private Button btnOK;
        private Button btnCancel;

        private FormNumocr()
        {
            InitializeComponent();
        }

        public bool IsHorizontal => true;
        /// <summary>Digits.</summary>
        public int Length => (int)nudLength.Value;
        /// <summary>One row.</summary>
        public int Offset => 1;
        public int StartIndex => 1;
        public int EndIndex => 1;
        public bool IsSingle => true;

        /// <summary>
        /// Each call builds a fresh dialog, so no earlier input carries over.
        /// </summary>
        public static FormNumocr Instance()
        {
            return new FormNumocr();
        }

        private void InitializeComponent()
        {
            lbLength = new Label();
            nudLength = new NumericUpDown();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbLength
            // 
            lbLength.AutoSize = true;
            lbLength.Location = new Point(20, 23);
            lbLength.Text = "考号位数：";
            // 
            // nudLength
            // 
            nudLength.Location = new Point(110, 20);
            nudLength.Maximum = 30;
            nudLength.Minimum = 1;
            nudLength.Size = new Size(160, 25);
            nudLength.Value = 6;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(90, 60);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 60);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormNumocr
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 105);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbLength, nudLength, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNumocr";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "手写考号区域设置";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
