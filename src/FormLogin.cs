/*
 * A login dialog that turns a typed user name and a project and subject choice into a Token.
 * Loading the form fills the project list. Each project change reloads that project's subject
 * list, headed by a placeholder. OK checks the inputs, builds the Token with the project's
 * students keyed by exam code, and closes the dialog with OK.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Scan.DataAccess;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>
    /// Login: user name, then the project and subject from the exam server. There is no sign-in
    /// server here, so no password is checked. OK builds the Token.
    /// </summary>
    public class FormLogin : Form
    {
        private TextBox tbxName;
        private ComboBox cbxProject;
        private ComboBox cbxSubject;
        private Button btnOK;
        private Button btnCancel;

        public FormLogin()
        {
            InitializeComponent();
        }

        /// <summary>The signed-in session, set by OK.</summary>
        public Token Token { get; private set; }

        private void FormLogin_Load(object sender, EventArgs e)
        {
            cbxProject.DisplayMember = "Name";
            cbxProject.ValueMember = "Id";
            // An empty Token is enough here, as no project is chosen yet.
            cbxProject.DataSource = new ProjectDal(new Token()).GetProjects();
        }

        private void cbxProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a boxed int is handled, so a null or any other SelectedValue leaves the subject
            // list as it is.
            if (!(cbxProject.SelectedValue is int projectId)) return;
            cbxSubject.DisplayMember = "Name";
            cbxSubject.ValueMember = "Id";
            // SubjectInfoWithDefault reads only ProjectId, so a Token with just that field is
            // enough.
            cbxSubject.DataSource = new TemplateDal(new Token { ProjectId = projectId }).SubjectInfoWithDefault();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // SelectedIndex <= 0 also rejects the "请选择科目" placeholder at index 0.
            if (string.IsNullOrWhiteSpace(tbxName.Text) || cbxProject.SelectedIndex < 0 || cbxSubject.SelectedIndex <= 0)
            {
                MessageBox.Show("请输入用户名并选择项目和科目", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            var token = new Token
            {
                Name = tbxName.Text.Trim(),
                ProjectId = Convert.ToInt32(cbxProject.SelectedValue),
                ProjectName = cbxProject.Text,
                SubjectId = Convert.ToInt32(cbxSubject.SelectedValue),
                SubjectName = cbxSubject.Text
            };
            // GetStudents("") returns all students. A duplicate exam code in the project makes
            // ToDictionary throw an ArgumentException.
            token.Students = new StudentDal(token).GetStudents("").Rows.Cast<DataRow>()
                .ToDictionary(x => x["ExamCode"].ToString(), x => x["Name"].ToString());
            Token = token;
            // btnOK has no DialogResult of its own, so the form closes only here, after the checks
            // pass.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            tbxName = new TextBox();
            cbxProject = new ComboBox();
            cbxSubject = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            var lblName = new Label { Text = "用户名", Location = new System.Drawing.Point(30, 33), AutoSize = true };
            var lblProject = new Label { Text = "项目", Location = new System.Drawing.Point(30, 73), AutoSize = true };
            var lblSubject = new Label { Text = "科目", Location = new System.Drawing.Point(30, 113), AutoSize = true };
            SuspendLayout();
            tbxName.Location = new System.Drawing.Point(100, 30);
            tbxName.Size = new System.Drawing.Size(220, 25);
            tbxName.Name = "tbxName";
            cbxProject.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxProject.Location = new System.Drawing.Point(100, 70);
            cbxProject.Size = new System.Drawing.Size(220, 25);
            cbxProject.Name = "cbxProject";
            cbxProject.SelectedIndexChanged += cbxProject_SelectedIndexChanged;
            cbxSubject.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSubject.Location = new System.Drawing.Point(100, 110);
            cbxSubject.Size = new System.Drawing.Size(220, 25);
            cbxSubject.Name = "cbxSubject";
            btnOK.Location = new System.Drawing.Point(100, 155);
            btnOK.Size = new System.Drawing.Size(100, 32);
            btnOK.Name = "btnOK";
            btnOK.Text = "登录";
            btnOK.Click += btnOK_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(220, 155);
            btnCancel.Size = new System.Drawing.Size(100, 32);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "退出";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(360, 210);
            Controls.AddRange(new System.Windows.Forms.Control[] { lblName, lblProject, lblSubject, tbxName, cbxProject, cbxSubject, btnOK, btnCancel });
            Font = new System.Drawing.Font("微软雅黑", 10.5F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "FormLogin";
            Text = "登录";
            Load += FormLogin_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
