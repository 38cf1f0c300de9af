using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Scan.DataAccess;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>
    /// Uploads the subjective crop images to the server as soon as it is shown: for each row (columns
    /// 考号, 图片 = ';'-joined crop file names, SavePath = their folder, templatePath when SavePath is
    /// empty) every listed file, with a progress bar and a result message.
    /// </summary>
    public class FormUploadImage : Form
    {
        private readonly ServerDal serverDal;
        private readonly DataTable data;
        private readonly string templatePath;

        private ProgressBar progressBar;
        private Label lblMsg;
        private Button btnClose;
        private bool uploading;

        public FormUploadImage(Token token, DataTable data, string templatePath)
        {
            serverDal = new ServerDal(token);
            this.data = data;
            this.templatePath = templatePath ?? "";
            InitializeComponent();
            // ShowProgress sets Value to at most the row count, so it never passes this Maximum.
            // With no rows, Maximum stays 0.
            progressBar.Maximum = data.Rows.Count;
        }

        private void FormUploadImage_Shown(object sender, EventArgs e)
        {
            lblMsg.Text = string.Format("正在上传主观题图片 0/{0} ... ...", data.Rows.Count);
            uploading = true;
            // The upload runs on a pool thread and touches no control. Every UI change goes back
            // through BeginInvoke.
            Task.Run(() => Upload());
        }

        /// <summary>Uploads the listed files row by row, counting missing files and failed uploads.</summary>
        private void Upload()
        {
            int uploaded = 0, missing = 0, failed = 0;
            string firstError = "";
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];
                string folder = row["SavePath"].ToString();
                // A row with an empty SavePath takes its files from the template folder.
                if (folder.Length == 0) folder = templatePath;
                // RemoveEmptyEntries skips stray separators: "a.png;;b.png;" gives two names. A
                // row with no names uploads nothing but still advances the bar.
                foreach (string name in row["图片"].ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string file = Path.Combine(folder, name);
                    // A missing file is only counted. It never reaches the server and never counts
                    // as a failure.
                    if (!File.Exists(file))
                    {
                        missing++;
                        continue;
                    }
                    try
                    {
                        // Only the file-name part of the listed name is sent, even when the name
                        // holds a folder.
                        serverDal.UploadImage(row["考号"].ToString(), Path.GetFileName(name), File.ReadAllBytes(file));
                        uploaded++;
                    }
                    catch (Exception ex)
                    {
                        // The post-increment makes this true only for the first failure, so only
                        // that message is kept.
                        if (failed++ == 0) firstError = ex.Message;
                    }
                }
                // This copies the loop counter into a local. The queued lambda then shows this
                // row's count, not whatever i holds when it runs.
                int done = i + 1;
                BeginInvoke(new Action(() => ShowProgress(done)));
            }
            // BeginInvoke calls run in the order they are posted, so the result text replaces the
            // last progress text.
            BeginInvoke(new Action(() => ShowResult(uploaded, missing, failed, firstError)));
        }

        private void ShowProgress(int done)
        {
            progressBar.Value = done;
            lblMsg.Text = string.Format("正在上传主观题图片 {0}/{1} ... ...", done, data.Rows.Count);
        }

        private void ShowResult(int uploaded, int missing, int failed, string firstError)
        {
            // Clearing the flag lets FormClosing allow the close again.
            uploading = false;
            lblMsg.Text = string.Format("上传完成：图片 {0} 张，缺少文件 {1} 个，失败 {2} 个", uploaded, missing, failed);
            if (failed > 0)
            {
                lblMsg.Text += "（" + firstError + "）";
            }
            btnClose.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormUploadImage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window stays until the upload has finished.
            e.Cancel = uploading;
        }

        private void InitializeComponent()
        {
            progressBar = new ProgressBar();
            lblMsg = new Label();
            btnClose = new Button();
            SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.Location = new Point(20, 20);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(420, 25);
            // 
            // lblMsg
            // 
            lblMsg.Location = new Point(20, 55);
            lblMsg.Name = "lblMsg";
            lblMsg.Size = new Size(420, 50);
            // 
            // btnClose
            // 
            btnClose.Enabled = false;
            btnClose.Location = new Point(360, 110);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(80, 30);
            btnClose.Text = "关闭";
            btnClose.Click += btnClose_Click;
            // 
            // FormUploadImage
            // 
            ClientSize = new Size(460, 155);
            Controls.Add(progressBar);
            Controls.Add(lblMsg);
            Controls.Add(btnClose);
            Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormUploadImage";
            StartPosition = FormStartPosition.CenterParent;
            Text = "上传主观题";
            Shown += FormUploadImage_Shown;
            FormClosing += FormUploadImage_FormClosing;
            ResumeLayout(false);
        }
    }
}
