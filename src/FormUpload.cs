/*
 * A dialog that uploads each row of data for one subject through ServerDal.UploadObjective once it
 * is first shown. The loop runs on a thread-pool task and reports back to the UI thread with
 * BeginInvoke, after every row and then once with the totals. The uploading flag is set before the
 * task starts and cleared in ShowResult, and it blocks closing until then. The close button is
 * enabled only at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Scan.DataAccess;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>
    /// Uploads the objective results (rows with columns 考号, AB卷, obj_N) to the server as soon as it is
    /// shown, with a progress bar and a result message.
    /// </summary>
    public class FormUpload : Form
    {
        private readonly ServerDal serverDal;
        private readonly int subjectId;
        private readonly DataTable data;

        private ProgressBar progressBar;
        private Label lblMsg;
        private Button btnClose;
        private bool uploading;

        public FormUpload(Token token, int subjectId, DataTable data)
        {
            serverDal = new ServerDal(token);
            this.subjectId = subjectId;
            this.data = data;
            InitializeComponent();
            // One progress step per row, so the bar is full after the last ShowProgress.
            progressBar.Maximum = data.Rows.Count;
        }

        private void FormUpload_Shown(object sender, EventArgs e)
        {
            lblMsg.Text = string.Format("正在上传客观题 0/{0} ... ...", data.Rows.Count);
            uploading = true;
            Task.Run(() => Upload());
        }

        /// <summary>Uploads row by row; a failed row is counted and the rest go on.</summary>
        private void Upload()
        {
            int failed = 0;
            string firstError = "";
            for (int i = 0; i < data.Rows.Count; i++)
            {
                try
                {
                    serverDal.UploadObjective(subjectId, data.Rows[i]);
                }
                catch (Exception ex)
                {
                    // The post-increment tests the old count, so only the first failure's message
                    // is kept.
                    if (failed++ == 0) firstError = ex.Message;
                }
                // A new local on each pass lets every queued lambda show its own count instead of
                // the shared loop variable.
                int done = i + 1;
                BeginInvoke(new Action(() => ShowProgress(done)));
            }
            // This is queued after all progress calls, so the UI thread runs it last. For example,
            // 10 rows with 2 failures read 成功 8 条，失败 2 条.
            BeginInvoke(new Action(() => ShowResult(failed, firstError)));
        }

        private void ShowProgress(int done)
        {
            progressBar.Value = done;
            lblMsg.Text = string.Format("正在上传客观题 {0}/{1} ... ...", done, data.Rows.Count);
        }

        private void ShowResult(int failed, string firstError)
        {
            uploading = false;
            lblMsg.Text = failed == 0
                              ? string.Format("上传完成：共 {0} 条", data.Rows.Count)
                              : string.Format("上传结束：成功 {0} 条，失败 {1} 条（{2}）", data.Rows.Count - failed, failed, firstError);
            btnClose.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormUpload_FormClosing(object sender, FormClosingEventArgs e)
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
            // FormUpload
            // 
            ClientSize = new Size(460, 155);
            Controls.Add(progressBar);
            Controls.Add(lblMsg);
            Controls.Add(btnClose);
            Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormUpload";
            StartPosition = FormStartPosition.CenterParent;
            Text = "上传客观题";
            Shown += FormUpload_Shown;
            FormClosing += FormUpload_FormClosing;
            ResumeLayout(false);
        }
    }
}
