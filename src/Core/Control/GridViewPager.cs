using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Scan.Core.Control
{
    /// <summary>Paged grid: EventPaging fetches a page into the inner DataGridViewEx.</summary>
    public class GridViewPager : UserControl
    {
        public delegate DataTable EventPagingHandler(int pageIndex, int pageSize, out int totalCount);
        public delegate void CellMouseDoubleHandler(object sender, DataGridViewCellMouseEventArgs e);

        /// <summary>Fetches one page (pageIndex 1-based); may return null.</summary>
        public event EventPagingHandler EventPaging;
        /// <summary>Double click on a cell; sender is the inner grid.</summary>
        public event CellMouseDoubleHandler CellMouseDoubleClick;

        private FlowLayoutPanel bar;
        private Button btnFirst;
        private Button btnPrev;
        private Button btnNext;
        private Button btnLast;
        private Label lbPage;
        /// <summary>Page bound last, 0 before the first load.</summary>
        private int shownPage;

        public GridViewPager()
        {
            InitializeComponent();
        }

        public DataGridViewEx GridView { get; } = new DataGridViewEx();

        /// <summary>Current page, 1-based.</summary>
        public int PageIndex { get; private set; } = 1;

        public int PageSize { get; set; } = 20;

        public int PageCount { get; private set; } = 1;

        public int TotalCount { get; private set; }

        /// <summary>Reloads the current page through EventPaging (the last page when it is past the end).</summary>
        public void LoadingData()
        {
            GridView.Name = Name;
            if (EventPaging == null) return;
            int total;
            var data = EventPaging(PageIndex, PageSize, out total);
            var pages = Math.Max(1, (total + PageSize - 1) / PageSize);
            if (PageIndex > pages)
            {
                PageIndex = pages;
                data = EventPaging(PageIndex, PageSize, out total);
                pages = Math.Max(1, (total + PageSize - 1) / PageSize);
            }
            TotalCount = total;
            PageCount = pages;
            Bind(data, PageIndex == shownPage);
            shownPage = PageIndex;
            lbPage.Text = string.Format("第 {0}/{1} 页 共 {2} 条", PageIndex, PageCount, TotalCount);
            btnFirst.Enabled = btnPrev.Enabled = PageIndex > 1;
            btnNext.Enabled = btnLast.Enabled = PageIndex < PageCount;
        }

        /// <summary>Binds data; keep: the same page again, its scroll position and selection stay.</summary>
        private void Bind(DataTable data, bool keep)
        {
            // The entry screen's timer reloads the page every second while scanning.
            var first = keep ? GridView.FirstDisplayedScrollingRowIndex : 0;
            // Kept by the first column (the row's Id), not the position: after a delete the rows that
            // move up into the deleted rows' places are not selected.
            var selected = keep ? GridView.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Cells[0].Value).ToArray() : new object[0];
            if (data != null)
            {
                var names = data.Columns.Cast<DataColumn>().Select(x => GridView.Name + x.ColumnName).ToArray();
                var current = GridView.Columns.Cast<DataGridViewColumn>().Select(x => x.Name).ToArray();
                // Columns are rebuilt only when the table's columns change, so widths survive a reload.
                if (!names.SequenceEqual(current))
                {
                    GridView.DataSource = null;
                    GridView.Columns.Clear();
                    foreach (DataColumn column in data.Columns)
                    {
                        GridView.Columns.Add(new DataGridViewTextBoxColumn
                        {
                            Name = GridView.Name + column.ColumnName,
                            DataPropertyName = column.ColumnName,
                            HeaderText = column.ColumnName
                        });
                    }
                }
            }
            GridView.DataSource = data;
            if (selected.Length > 0)
            {
                GridView.ClearSelection();
                foreach (DataGridViewRow row in GridView.Rows) row.Selected = selected.Contains(row.Cells[0].Value);
            }
            if (first > 0 && first < GridView.Rows.Count) GridView.FirstDisplayedScrollingRowIndex = first;
        }

        private void GoTo(int pageIndex)
        {
            PageIndex = Math.Max(1, Math.Min(pageIndex, PageCount));
            LoadingData();
        }

        private void GridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            CellMouseDoubleClick?.Invoke(GridView, e);
        }

        private void GridView_MouseDown(object sender, MouseEventArgs e)
        {
            // The right click itself reaches the pager as a context-menu message from the inner
            // grid (Windows and Mono both pass it to the parent), so the pager's ContextMenuStrip
            // opens with the pager as its SourceControl. Here a right click on a row outside the
            // selection selects that row, so the menu acts on it.
            if (e.Button != MouseButtons.Right) return;
            var hit = GridView.HitTest(e.X, e.Y);
            if (hit.RowIndex >= 0 && !GridView.Rows[hit.RowIndex].Selected)
            {
                GridView.ClearSelection();
                GridView.Rows[hit.RowIndex].Selected = true;
            }
        }

        private void InitializeComponent()
        {
            bar = new FlowLayoutPanel();
            btnFirst = new Button();
            btnPrev = new Button();
            btnNext = new Button();
            btnLast = new Button();
            lbPage = new Label();
            bar.SuspendLayout();
            SuspendLayout();
            // 
            // GridView
            // 
            GridView.AllowUserToAddRows = false;
            GridView.AllowUserToDeleteRows = false;
            GridView.AutoGenerateColumns = false;
            GridView.BackgroundColor = Color.White;
            GridView.Dock = DockStyle.Fill;
            GridView.MultiSelect = true;
            GridView.ReadOnly = true;
            GridView.RowHeadersWidth = 30;
            GridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            GridView.CellMouseDoubleClick += GridView_CellMouseDoubleClick;
            GridView.MouseDown += GridView_MouseDown;
            // 
            // buttons
            // 
            btnFirst.Text = "首页";
            btnPrev.Text = "上一页";
            btnNext.Text = "下一页";
            btnLast.Text = "末页";
            foreach (var button in new[] { btnFirst, btnPrev, btnNext, btnLast })
            {
                button.AutoSize = true;
                button.Margin = new Padding(2);
                bar.Controls.Add(button);
            }
            btnFirst.Click += (sender, e) => GoTo(1);
            btnPrev.Click += (sender, e) => GoTo(PageIndex - 1);
            btnNext.Click += (sender, e) => GoTo(PageIndex + 1);
            btnLast.Click += (sender, e) => GoTo(PageCount);
            // 
            // lbPage
            // 
            lbPage.AutoSize = true;
            lbPage.Margin = new Padding(8, 8, 2, 2);
            lbPage.Text = "第 1/1 页 共 0 条";
            bar.Controls.Add(lbPage);
            // 
            // bar
            // 
            bar.Dock = DockStyle.Bottom;
            bar.Height = 34;
            bar.WrapContents = false;
            // 
            // GridViewPager
            // 
            Controls.Add(GridView);
            Controls.Add(bar);
            Name = "GridViewPager";
            Size = new Size(400, 250);
            bar.ResumeLayout(false);
            bar.PerformLayout();
            ResumeLayout(false);
        }
    }
}
