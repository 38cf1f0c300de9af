using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Scan.DataAccess;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Called with the exam code and name of the student picked in FormStudent.</summary>
    public delegate void SaveStudent(string examCode, string name);

    /// <summary>
    /// Student lookup, one shared window; reports the pick through OnSaveStudented and closes, so the
    /// next Instance is a new window without the handlers added before.
    /// </summary>
    public class FormStudent : Form
    {
        private static FormStudent instance;

        public SaveStudent OnSaveStudented;

        private readonly StudentDal studentDal;

        private Label label1;
        private TextBox tbxKeyword;
        private Button btnSearch;
        private DataGridView dgvStudent;
        private Button btnOK;
        private Button btnCancel;

        private FormStudent(Token token)
        {
            studentDal = new StudentDal(token);
            InitializeComponent();
        }

        /// <summary>
        /// The shared window; a new one when there is none or the last one was closed. Asked for again
        /// while open (查找学生 clicked twice), it drops the handlers added before, as the caller adds
        /// its own next: a pick then saves the current sheet once.
        /// </summary>
        public static FormStudent Instance(Token token)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new FormStudent(token);
            }
            else
            {
                instance.OnSaveStudented = null;
            }
            return instance;
        }

        private void LoadStudents()
        {
            DataTable table = studentDal.GetStudents(tbxKeyword.Text.Trim());
            table.Columns["ExamCode"].ColumnName = "考号";
            table.Columns["Name"].ColumnName = "姓名";
            table.Columns["StudentCode"].ColumnName = "学号";
            table.Columns["ClassName"].ColumnName = "班级";
            table.Columns["School"].ColumnName = "学校";
            dgvStudent.DataSource = table;
        }

        /// <summary>Hands the current row's student to OnSaveStudented, then closes.</summary>
        private void PickStudent()
        {
            var row = dgvStudent.CurrentRow == null ? null : dgvStudent.CurrentRow.DataBoundItem as DataRowView;
            if (row == null)
            {
                MessageBox.Show("请先选择学生", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (OnSaveStudented != null)
            {
                OnSaveStudented(row["考号"].ToString(), row["姓名"].ToString());
            }
            Close();
        }

        private void FormStudent_Load(object sender, EventArgs e)
        {
            // Mono ignores Close on this window while the modal viewer is the active form, so the
            // viewer's FormClosing leaves it open (and disabled in the next viewer): it goes with the
            // form that opened it.
            var viewer = ActiveForm;
            if (viewer != null && viewer != this) viewer.FormClosed += (s, a) => Dispose();
            LoadStudents();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            LoadStudents();
        }

        private void tbxKeyword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                LoadStudents();
                e.SuppressKeyPress = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            PickStudent();
        }

        private void dgvStudent_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                PickStudent();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            tbxKeyword = new TextBox();
            btnSearch = new Button();
            dgvStudent = new DataGridView();
            btnOK = new Button();
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)dgvStudent).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 16);
            label1.Name = "label1";
            label1.Text = "考号/姓名";
            // 
            // tbxKeyword
            // 
            tbxKeyword.Location = new Point(95, 12);
            tbxKeyword.Name = "tbxKeyword";
            tbxKeyword.Size = new Size(200, 26);
            tbxKeyword.KeyDown += tbxKeyword_KeyDown;
            // 
            // btnSearch
            // 
            btnSearch.Location = new Point(305, 10);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(80, 30);
            btnSearch.Text = "查询";
            btnSearch.Click += btnSearch_Click;
            // 
            // dgvStudent
            // 
            dgvStudent.AllowUserToAddRows = false;
            dgvStudent.AllowUserToDeleteRows = false;
            dgvStudent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvStudent.Location = new Point(12, 50);
            dgvStudent.MultiSelect = false;
            dgvStudent.Name = "dgvStudent";
            dgvStudent.ReadOnly = true;
            dgvStudent.RowHeadersVisible = false;
            dgvStudent.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvStudent.Size = new Size(560, 330);
            dgvStudent.CellDoubleClick += dgvStudent_CellDoubleClick;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new Point(396, 392);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(80, 30);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Location = new Point(492, 392);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 30);
            btnCancel.Text = "取消";
            btnCancel.Click += btnCancel_Click;
            // 
            // FormStudent
            // 
            ClientSize = new Size(584, 434);
            Controls.Add(label1);
            Controls.Add(tbxKeyword);
            Controls.Add(btnSearch);
            Controls.Add(dgvStudent);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            Name = "FormStudent";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "查找学生";
            TopMost = true;
            Load += FormStudent_Load;
            ((System.ComponentModel.ISupportInitialize)dgvStudent).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
