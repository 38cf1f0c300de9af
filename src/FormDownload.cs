/*
 * A dialog that picks which server scan records to load, and whether to download their images too.
 * The OK click copies the radio and check choices into ErrorFlag and DownloadImg, and then the
 * button's DialogResult closes the form. On cancel, both properties keep their defaults of 0 and
 * false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Which server scan records to load (ServerDal.GetScanInfo).</summary>
    public class FormDownload : Form
    {
        /// <summary>0 all records, 1 only errors, 2 only normal ones.</summary>
        public int ErrorFlag { get; set; }

        /// <summary>Also download the page images.</summary>
        public bool DownloadImg { get; set; }

        private Label lblSubject;
        private RadioButton rbAll;
        private RadioButton rbError;
        private RadioButton rbNormal;
        private CheckBox cbxImage;
        private Button btnOK;
        private Button btnCancel;

        public FormDownload(Token token)
        {
            InitializeComponent();
            // The token is used only for this caption.
            lblSubject.Text = string.Format("项目：{0}    科目：{1}", token.ProjectName, token.SubjectName);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If neither Error nor Normal is checked, the value is 0, meaning all records.
            ErrorFlag = rbError.Checked ? 1 : rbNormal.Checked ? 2 : 0;
            DownloadImg = cbxImage.Checked;
        }

        private void InitializeComponent()
        {
            lblSubject = new Label();
            rbAll = new RadioButton();
            rbError = new RadioButton();
            rbNormal = new RadioButton();
            cbxImage = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblSubject
            // 
            lblSubject.AutoSize = true;
            lblSubject.Location = new Point(20, 15);
            lblSubject.Name = "lblSubject";
            // 
            // rbAll
            // 
            rbAll.AutoSize = true;
            rbAll.Checked = true;
            rbAll.Location = new Point(20, 50);
            rbAll.Name = "rbAll";
            rbAll.Text = "全部记录";
            // 
            // rbError
            // 
            rbError.AutoSize = true;
            rbError.Location = new Point(20, 80);
            rbError.Name = "rbError";
            rbError.Text = "只加载异常记录";
            // 
            // rbNormal
            // 
            rbNormal.AutoSize = true;
            rbNormal.Location = new Point(20, 110);
            rbNormal.Name = "rbNormal";
            rbNormal.Text = "只加载正常记录";
            // 
            // cbxImage
            // 
            cbxImage.AutoSize = true;
            cbxImage.Location = new Point(20, 145);
            cbxImage.Name = "cbxImage";
            cbxImage.Text = "同时下载图片";
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(110, 185);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(80, 30);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(205, 185);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 30);
            btnCancel.Text = "取消";
            // 
            // FormDownload
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 230);
            Controls.Add(lblSubject);
            Controls.Add(rbAll);
            Controls.Add(rbError);
            Controls.Add(rbNormal);
            Controls.Add(cbxImage);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDownload";
            StartPosition = FormStartPosition.CenterParent;
            Text = "加载服务端数据";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
