using System.Data;
using System.Linq;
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

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Mono moves the selection to the clicked row on a right click as well; Windows keeps
            // it, so a right click on a selected row keeps all selected rows for the context menu.
            var selected = e.Button == MouseButtons.Right ? SelectedRows.Cast<DataGridViewRow>().ToArray() : new DataGridViewRow[0];
            base.OnMouseDown(e);
            var row = HitTest(e.X, e.Y).RowIndex;
            if (!selected.Any(x => x.Index == row)) return;
            foreach (var item in selected) item.Selected = true;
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
