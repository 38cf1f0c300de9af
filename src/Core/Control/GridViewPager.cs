using System;
using System.Data;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    /// <summary>Paged grid: EventPaging fetches a page into the inner DataGridViewEx.</summary>
    public class GridViewPager : UserControl
    {
        public delegate DataTable EventPagingHandler(int pageIndex, int pageSize, out int totalCount);
        public delegate void CellMouseDoubleHandler(object sender, DataGridViewCellMouseEventArgs e);

        public event EventPagingHandler EventPaging;
        public new event CellMouseDoubleHandler CellMouseDoubleClick;

        public DataGridViewEx GridView { get; } = new DataGridViewEx();

        public void LoadingData()
        {
            throw new NotImplementedException();
        }
    }
}
