using System.Data;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    public class DataGridViewEx : DataGridView
    {
        public string Id { get; set; }
        public DataTable VirtualModeDataTable { get; set; }
    }
}
