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
    }
}
