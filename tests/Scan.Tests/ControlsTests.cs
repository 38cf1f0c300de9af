/*
 * Exercises the WinForms controls on real forms and the scan queue directly. The pager test drives
 * one GridViewPager through a paging callback whose rows come from the mutable total and deleted
 * counts, so later steps depend on the page and selection that earlier steps leave. The worker
 * tests feed ScanBackgroundWorker timestamps and file names and read back whole sheets, first on
 * one thread and then while a DoWork loop drains it. The LoadingControl test runs a passing and a
 * throwing action and closes the fault's form from a timer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Scan.Core.Control;
using Scan.UI.Control;
using Xunit;

public class ControlsTests
{
    /// <summary>
    /// Builds rows with consecutive Ids starting at from; a count of 0 still gives a table with all
    /// three columns.
    /// </summary>
    private static DataTable Rows(int from, int count)
    {
        var table = new DataTable();
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("文件");
        table.Columns.Add("姓名");
        for (var i = from; i < from + count; i++) table.Rows.Add(i, "f" + i + ".tif", "n" + i);
        return table;
    }

    [Fact]
    public void PagerFetchesPagesAndNamesColumnsAfterItself()
    {
        var total = 45;
        var deleted = 0;
        var asked = new List<int>();
        using (var form = new Form())
        {
            var pager = new GridViewPager { Name = "dgvError", Dock = DockStyle.Fill, PageSize = 20 };
            // With total 45 and page size 20, page 1 gives Ids 1-20 and page 3 gives Ids 41-45;
            // deleted shifts the first Id, so after two deletions page 1 starts at Id 3.
            pager.EventPaging += (int pageIndex, int pageSize, out int totalCount) =>
            {
                asked.Add(pageIndex);
                totalCount = total;
                var from = (pageIndex - 1) * pageSize + 1 + deleted;
                // Math.Max covers a page past the end: with total 12, page 2 starts at Id 21 and
                // 12 - 21 + 1 is -8, so no rows come back.
                return Rows(from, Math.Max(0, Math.Min(pageSize, total - from + 1)));
            };
            object doubleClickSender = null;
            pager.CellMouseDoubleClick += (sender, e) => doubleClickSender = sender;
            form.Controls.Add(pager);
            // Showing the form gives the grid a handle and binding context, which the bound rows,
            // the selection and the cell rectangles below rely on.
            form.Show();
            // Finds a pager button by its caption inside the pager's single FlowLayoutPanel;
            // Single throws if there are two panels or two buttons with that text.
            Func<string, Button> button = text => pager.Controls.OfType<FlowLayoutPanel>().Single()
                .Controls.OfType<Button>().Single(x => x.Text == text);

            pager.LoadingData();
            var grid = pager.GridView;
            Assert.Same(pager, grid.Parent);
            Assert.Equal(20, grid.Rows.Count);
            Assert.Equal("f1.tif", grid.Rows[0].Cells["dgvError文件"].Value);
            Assert.Equal(new[] { "dgvErrorId", "dgvError文件", "dgvError姓名" },
                grid.Columns.Cast<DataGridViewColumn>().Select(x => x.Name));
            // A reload of the same page (the entry screen's timer) keeps the selection.
            grid.ClearSelection();
            grid.Rows[3].Selected = true;
            pager.LoadingData();
            Assert.Equal(new[] { 3 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index));
            // Ids 1 and 2 deleted while ids 1, 2 and 5 were selected: only id 5 stays selected, moved up.
            grid.ClearSelection();
            // Rows 0, 1 and 4 hold Ids 1, 2 and 5; with two deleted, page 1 becomes Ids 3-22, so
            // Id 5 sits at index 2.
            grid.Rows[0].Selected = grid.Rows[1].Selected = grid.Rows[4].Selected = true;
            deleted = 2;
            pager.LoadingData();
            Assert.Equal(new[] { 2 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index));
            deleted = 0;

            button("下一页").PerformClick();
            button("末页").PerformClick();
            Assert.Equal(5, grid.Rows.Count);
            Assert.Equal(41, grid.Rows[0].Cells["dgvErrorId"].Value);
            button("上一页").PerformClick();
            // One fetch per load or click: three loads of page 1, then next (2), last (3, the
            // ceiling of 45 / 20) and previous (2).
            Assert.Equal(new[] { 1, 1, 1, 2, 3, 2 }, asked);

            // Rows deleted elsewhere: the current page (2) is past the end and clamps to the last.
            total = 12;
            asked.Clear();
            pager.LoadingData();
            // The pager asks for page 2, learns from totalCount that 12 rows fit on one page, and
            // asks again for page 1.
            Assert.Equal(new[] { 2, 1 }, asked);
            Assert.Equal(1, pager.PageIndex);
            Assert.Equal(12, grid.Rows.Count);

            var args = new DataGridViewCellMouseEventArgs(0, 0, 1, 1,
                new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0));
            // Raises the grid's protected double click handler directly; the pager's event must
            // pass the grid through as sender.
            typeof(DataGridView).GetMethod("OnCellMouseDoubleClick",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { args });
            Assert.Same(grid, doubleClickSender);

            // A right click on a selected row keeps all selected rows for the context menu.
            grid.ClearSelection();
            grid.Rows[1].Selected = grid.Rows[2].Selected = true;
            // Row 2 is already selected, so a right press two pixels inside its column 1 cell must
            // not shrink the selection to that row.
            var cell = grid.GetCellDisplayRectangle(1, 2, false);
            typeof(DataGridView).GetMethod("OnMouseDown",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
            Assert.Equal(new[] { 1, 2 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index).OrderBy(x => x));
        }
    }

    [Fact]
    public void GridSizesItsColumnsAgainAfterABinding()
    {
        using (var form = new Form())
        {
            // AllCells sizing would fit the column to the short text AB; the test expects the
            // minimum width of 100 to hold after DataSource is set.
            var grid = new DataGridViewEx { AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
            var column = new DataGridViewTextBoxColumn();
            grid.Columns.Add(column);
            // Set after the column is added, as in FormAnswer's designer code.
            column.DataPropertyName = "Answer";
            column.HeaderText = "答案";
            column.MinimumWidth = 100;
            form.Controls.Add(grid);
            form.Show();
            var table = new DataTable();
            table.Columns.Add("Answer");
            table.Rows.Add("AB");
            grid.DataSource = table;
            Assert.True(column.Width >= 100);
        }
    }

    [Fact]
    public void ScanWorkerHandsOutWholeSheetsInScanTimeOrder()
    {
        // GetPaperFiles returns null until DoWorkCount files, here two, are queued.
        var worker = new ScanBackgroundWorker { DoWorkCount = 2 };
        var t = new DateTime(2026, 1, 1, 8, 0, 0);
        worker.Add(t.AddSeconds(2), "c");
        Assert.Null(worker.GetPaperFiles());
        worker.Add(t, "a");
        worker.Add(t.AddSeconds(1), "b");
        // Sorted by time the queue is a, b, b2, c; b and b2 share a time and come out in the order
        // they were added.
        worker.Add(t.AddSeconds(1), "b2");
        Assert.Equal(new[] { "a", "b" }, worker.GetPaperFiles());
        Assert.Equal(new[] { "b2", "c" }, worker.GetPaperFiles());
        Assert.False(worker.HasFile);
        worker.Add(t.AddSeconds(3), "d");
        Assert.Null(worker.GetPaperFiles());
        Assert.True(worker.HasFile);
    }

    [Fact]
    public void ScanWorkerTakesFilesAddedFromAnotherThread()
    {
        var worker = new ScanBackgroundWorker { DoWorkCount = 2, WorkerSupportsCancellation = true };
        var sheets = new List<string[]>();
        worker.DoWork += (sender, e) =>
        {
            // Keeps draining after CancelAsync until HasFile is false, so files added just before
            // cancelling are not lost.
            while (!worker.CancellationPending || worker.HasFile)
            {
                var files = worker.GetPaperFiles();
                if (files != null) sheets.Add(files);
            }
        };
        var done = new System.Threading.ManualResetEventSlim();
        worker.RunWorkerCompleted += (sender, e) => done.Set();
        worker.RunWorkerAsync();
        var t = DateTime.Now;
        // 100 files added from the test thread while DoWork takes them must give 50 two-file
        // sheets in the same order.
        for (var i = 0; i < 100; i++) worker.Add(t.AddMilliseconds(i), "p" + i);
        worker.CancelAsync();
        // The 10 second limit keeps a stuck loop from hanging the test.
        Assert.True(done.Wait(10000));
        Assert.Equal(50, sheets.Count);
        Assert.Equal(Enumerable.Range(0, 100).Select(i => "p" + i), sheets.SelectMany(x => x));
    }

    [Fact]
    public void LoadingControlRunsTheWorkAndReportsAFault()
    {
        var ran = 0;
        // Run returns only after the action has run, so ran is 1 at once; AsynResult is the task
        // that ran it.
        var ok = new LoadingControl(() => ran++);
        ok.Run("正在运行");
        Assert.Equal(1, ran);
        Assert.True(ok.AsynResult.IsCompleted && !ok.AsynResult.IsFaulted);

        // The fault's message box is closed by a timer running in its modal loop.
        var timer = new Timer { Interval = 200 };
        var boxes = 0;
        // A WinForms timer ticks only through a message loop on this thread, which the modal fault
        // form supplies while Run blocks; each tick closes and counts every open form that is not
        // a LoadingControl.
        timer.Tick += (sender, e) =>
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(x => !(x is LoadingControl)).ToArray())
            {
                boxes++;
                box.Close();
            }
        };
        timer.Start();
        var failed = new LoadingControl(() => throw new InvalidOperationException("连接失败"));
        failed.Run("正在运行");
        timer.Stop();
        Assert.True(failed.AsynResult.IsFaulted);
        // The task's exception wraps the thrown one, so the message is read from InnerException.
        Assert.Equal("连接失败", failed.AsynResult.Exception.InnerException.Message);
        Assert.Equal(1, boxes);
    }
}
