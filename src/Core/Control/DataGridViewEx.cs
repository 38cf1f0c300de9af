using System.Data;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    /// <summary>Double-buffered DataGridView.</summary>
    public class DataGridViewEx : DataGridView
    {
        public string Id { get; set; }
        public DataTable VirtualModeDataTable { get; set; }

        public DataGridViewEx()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// Sizes the columns again after a binding: Mono sizes them only when they are added (before
        /// the designer sets their header texts) and leaves them a few pixels wide.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (AutoSizeColumnsMode != DataGridViewAutoSizeColumnsMode.None) AutoResizeColumns();
        }
    }
}
