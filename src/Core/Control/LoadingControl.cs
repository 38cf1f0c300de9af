using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;

namespace Scan.Core.Control
{
    /// <summary>"Please wait" box: Run shows it while the action runs; Msg updates its text.</summary>
    public class LoadingControl : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LoadingControl));
        private readonly Action work;
        private Label lbMsg;

        /// <summary>work runs on a task while Run shows the box; null for a modeless progress box.</summary>
        public LoadingControl(Action work)
        {
            this.work = work;
            InitializeComponent();
        }

        /// <summary>The task that ran the work (set by Run).</summary>
        public Task AsynResult { get; private set; }

        /// <summary>
        /// Shows the box modally with the message while the work runs, and returns when it ended. A
        /// fault is shown in a message box and logged.
        /// </summary>
        public void Run(string message)
        {
            Msg(message);
            ShowDialog();
            if (AsynResult == null || !AsynResult.IsFaulted) return;
            var ex = AsynResult.Exception.InnerException ?? AsynResult.Exception;
            log.Error(message, ex);
            MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Sets the text shown.</summary>
        public void Msg(string message)
        {
            lbMsg.Text = message;
        }

        private void LoadingControl_Shown(object sender, EventArgs e)
        {
            // Started only once the box has a handle, so the BeginInvoke that closes it has a target.
            if (!Modal) return;
            AsynResult = work == null ? Task.FromResult(0) : Task.Run(work);
            AsynResult.ContinueWith(t => BeginInvoke(new Action(Close)));
        }

        private void InitializeComponent()
        {
            lbMsg = new Label();
            SuspendLayout();
            // 
            // lbMsg
            // 
            lbMsg.Dock = DockStyle.Fill;
            lbMsg.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            lbMsg.Name = "lbMsg";
            lbMsg.Text = "请稍候 ... ...";
            lbMsg.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LoadingControl
            // 
            ClientSize = new Size(360, 80);
            ControlBox = false;
            Controls.Add(lbMsg);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoadingControl";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "请稍候";
            Shown += LoadingControl_Shown;
            ResumeLayout(false);
        }
    }
}
