using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    /// <summary>"Please wait" box: Run shows it while the action runs; Msg updates its text.</summary>
    public class LoadingControl : Form
    {
        private readonly Action work;

        public LoadingControl(Action work)
        {
            this.work = work;
        }

        public Task AsynResult { get; private set; }

        public void Run(string message)
        {
            throw new NotImplementedException();
        }

        public void Msg(string message)
        {
            throw new NotImplementedException();
        }
    }
}
