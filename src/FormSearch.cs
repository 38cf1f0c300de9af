/*
 * A fixed dialog for choosing a search field (考号 or 姓名) and typing a value. On OK it copies both
 * into FieldName and FieldValue and closes with OK. Cancel leaves both properties as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan.UI
{
    /// <summary>Search by exam code or name.</summary>
    public class FormSearch : Form
    {
        private Label lbField;
        private ComboBox cbxField;
        private Label lbValue;
        private TextBox tbxValue;
        private Button btnOK;
        private Button btnCancel;

        public FormSearch()
        {
            InitializeComponent();
        }

        /// <summary>"考号" or "姓名".</summary>
        public string FieldName { get; set; } = "考号";

        public string FieldValue { get; set; } = "";

        private void btnOK_Click(object sender, EventArgs e)
        {
            FieldName = cbxField.Text;
            // Trimmed, so a blank entry yields an empty FieldValue.
            FieldValue = tbxValue.Text.Trim();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lbField = new Label();
            cbxField = new ComboBox();
            lbValue = new Label();
            tbxValue = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbField
            // 
            lbField.AutoSize = true;
            lbField.Location = new Point(20, 23);
            lbField.Text = "查询项：";
            // 
            // cbxField
            // 
            cbxField.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxField.Items.AddRange(new object[] { "考号", "姓名" });
            cbxField.Location = new Point(90, 20);
            cbxField.Size = new Size(180, 25);
            cbxField.SelectedIndex = 0;
            // 
            // lbValue
            // 
            lbValue.AutoSize = true;
            lbValue.Location = new Point(20, 58);
            lbValue.Text = "查询值：";
            // 
            // tbxValue
            // 
            tbxValue.Location = new Point(90, 55);
            tbxValue.Size = new Size(180, 25);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(90, 95);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 95);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormSearch
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 140);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbField, cbxField, lbValue, tbxValue, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSearch";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "查询";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
