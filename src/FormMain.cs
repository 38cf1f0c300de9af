/*
 * Shows four buttons, each opening a new non-modal screen owned by this window and built from the
 * same token, plus a label showing the token's Name, ProjectName and SubjectName.
 */
using System;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Main window: opens the four screens for the signed-in Token.</summary>
    public class FormMain : Form
    {
        private readonly Token token;

        public FormMain(Token token)
        {
            // The token must be stored before InitializeComponent runs, because the label text
            // reads token.Name, ProjectName and SubjectName there.
            this.token = token;
            InitializeComponent();
        }

        private void btnDesigner_Click(object sender, EventArgs e)
        {
            // Show is not modal, so each click opens another separate instance.
            new FormDesigner(token).Show(this);
        }

        private void btnAnswer_Click(object sender, EventArgs e)
        {
            new FormAnswer(token).Show(this);
        }

        private void btnEnter_Click(object sender, EventArgs e)
        {
            new FormEnter(token).Show(this);
        }

        private void btnResult_Click(object sender, EventArgs e)
        {
            new FormResult(token).Show(this);
        }

        /// <summary>
        /// Buttons and handlers are paired by array position, so both arrays must keep the same
        /// order; x = 30 + i * 150 puts the fourth button at 480, ending at 610 inside the 640-wide
        /// client area.
        /// </summary>
        private void InitializeComponent()
        {
            var buttons = new[]
            {
                new Button { Name = "btnDesigner", Text = "模板制作" },
                new Button { Name = "btnAnswer", Text = "标准答案" },
                new Button { Name = "btnEnter", Text = "试卷录入" },
                new Button { Name = "btnResult", Text = "项目导出" }
            };
            var handlers = new EventHandler[] { btnDesigner_Click, btnAnswer_Click, btnEnter_Click, btnResult_Click };
            SuspendLayout();
            for (var i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new System.Drawing.Point(30 + i * 150, 60);
                buttons[i].Size = new System.Drawing.Size(130, 60);
                buttons[i].Click += handlers[i];
                Controls.Add(buttons[i]);
            }
            Controls.Add(new Label
            {
                Text = string.Format("用户：{0}    项目：{1}    科目：{2}", token.Name, token.ProjectName, token.SubjectName),
                Location = new System.Drawing.Point(30, 20),
                AutoSize = true
            });
            ClientSize = new System.Drawing.Size(640, 150);
            Font = new System.Drawing.Font("微软雅黑", 10.5F);
            StartPosition = FormStartPosition.CenterScreen;
            Name = "FormMain";
            Text = "答题卡扫描";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
