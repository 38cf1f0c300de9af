/*
 * Drives the WinForms screens without a mouse. Screen reaches private fields and handlers by
 * reflection, Pump runs the UI message loop until a condition holds, Subject stores the test
 * template and a server subject row, and Dialogs answers modal windows from a timer. The tests
 * pump messages before asserting so that work queued to the UI thread can complete. They share
 * LocalDb with the other "localdal" tests, so they do not run in parallel with those, and Dispose
 * cleans it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySqlConnector;
using Newtonsoft.Json;
using Scan.Core;
using Scan.Core.Control;
using Scan.DataAccess;
using Scan.Model;
using Scan.UI;
using Scan.UI.Control;
using TwainDotNet;
using Xunit;

/// <summary>The screens driven through their own handlers, as their buttons and events run them.</summary>
internal static class Screen
{
    /// <summary>
    /// Only non-public instance members are searched. A wrong name makes GetField or GetMethod
    /// return null, and the call then fails with a NullReferenceException.
    /// </summary>
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    public static T Get<T>(object form, string field) => (T)form.GetType().GetField(field, Private).GetValue(form);

    public static void Set(object form, string field, object value) => form.GetType().GetField(field, Private).SetValue(form, value);

    /// <summary>Runs a private handler with (null, EventArgs.Empty), or with the arguments given.</summary>
    public static void Call(object form, string method, params object[] args) =>
        form.GetType().GetMethod(method, Private).Invoke(form, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);

    /// <summary>Runs the UI thread's messages until done() or 15 s have passed.</summary>
    public static bool Pump(Func<bool> done)
    {
        // The 15 s cap means a condition that never holds fails the assert instead of hanging the
        // run.
        var watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 15000)
        {
            // DoEvents runs pending messages on this thread, which lets timers, queued Invoke
            // calls and the Dialogs timer fire; Sleep keeps the loop from spinning.
            Application.DoEvents();
            Thread.Sleep(10);
        }
        // The condition is checked once more so that one met on the last pass still counts.
        return done();
    }

    /// <summary>A subject of project 901 on the server, with the test template stored as 模板制作 saves it.</summary>
    public static Token Subject(int subjectId)
    {
        var token = LocalDb.Token(subjectId);
        var paper = SheetFactory.Template();
        var dal = new TemplateDal(token);
        // Page 0's image is a sheet with no code and no answers, saved as Base64 TIFF; the
        // template JSON then goes in with a default Parameter.
        dal.SaveImg(0, ImageTool.ImgToBase64String(SheetFactory.Sheet("", new string[0]), ImageFormat.Tiff));
        dal.UpdateContext(JsonConvert.SerializeObject(paper), new Parameter(), 5, 1);
        LocalDb.Run("INSERT INTO scan_server.subject VALUES (@0, 901, '测试科目')", subjectId);
        return token;
    }

    /// <summary>Answers the modal windows from their own loops: OK on the scanner settings; a box is counted and closed.</summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so it fires inside Pump, DoEvents or a modal
        /// dialog's own message loop, where an open dialog would otherwise block the test.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

        public int Boxes;

        public Dialogs()
        {
            timer.Tick += (sender, e) =>
            {
                // ToArray copies the list first because closing a form changes
                // Application.OpenForms; the loading window is left alone.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(x => x.Modal && !(x is LoadingControl)).ToArray())
                {
                    // The scanner settings dialog is accepted through its OK handler instead of
                    // being counted.
                    if (form is FormScanerSetting) Call(form, "btnOK_Click");
                    else
                    {
                        // Every other modal window counts as one message box shown.
                        Boxes++;
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Disposing stops the timer, so windows opened later are no longer answered.
        /// </summary>
        public void Dispose() => timer.Dispose();
    }
}

[Collection("localdal")]
public class ScreenTests : IDisposable
{
    public void Dispose() => LocalDb.Clean();

    /// <summary>
    /// Reads the Answer column straight from the grid's bound DataTable, one entry per question.
    /// </summary>
    private static string[] Answers(DataGridView grid) =>
        ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Select(x => x["Answer"].ToString()).ToArray();

    [Fact]
    public void AnswerKeyScreenKeepsAScannedSheetAndItsEditsWhenActivatedAgain()
    {
        LocalDb.Start();
        var token = Screen.Subject(9030);
        var folder = LocalDb.Sheets("answer", "key.png=0907");
        // Only question 1 has a stored key, C; the rest of the grid comes from reading the sheet
        // at the stored path.
        LocalDb.Run("INSERT INTO answer (SubjectId, timu, `Key`, Path) VALUES (9030, 1, 'C', @0)", Path.Combine(folder, "key.png"));
        using (var form = new FormAnswer(token))
        {
            form.Show();
            var grid = (DataGridView)form.Controls.Find("dgvQuestion", true)[0];
            Screen.Set(form, "savePath", folder + "/");
            Screen.Call(form, "FormAnswer_Activated");
            // The stored key's sheet, with its stored answer over the recognised one.
            Assert.True(Screen.Pump(() => grid.DataSource != null));
            Assert.Equal(new[] { "C", "B", "#", "D", "AB" }, Answers(grid));

            var parameter = Screen.Get<Parameter>(form, "parameter");
            // Calling the page handler with a fresh sheet takes the same path as a scanned page,
            // and Pump then waits for question 1 to show D.
            Screen.Call(form, "TransferImage", null, new TransferImageEventArgs(SheetFactory.Sheet("0907", new[] { "D", "C", "B", "A", "CD" }), false));
            Assert.True(Screen.Pump(() => Answers(grid)[0] == "D"));
            ((DataTable)grid.DataSource).Rows[1]["Answer"] = "A";
            // A dialog closed, or another window left: the form is activated again.
            Screen.Call(form, "FormAnswer_Activated");
            // Sleep and then DoEvents give any reload queued by the activation time to run before
            // the grid is checked. The edit, the scanned answers and the same Parameter object
            // must all survive it.
            Thread.Sleep(500);
            Application.DoEvents();
            Assert.Equal(new[] { "D", "A", "B", "A", "CD" }, Answers(grid));
            Assert.Same(parameter, Screen.Get<Parameter>(form, "parameter"));
        }
    }

    [Fact]
    public void AnswerKeyScreenWithoutTemplateSaysSoOnce()
    {
        LocalDb.Start();
        // This subject has no stored template.
        LocalDb.Run("INSERT INTO scan_server.subject VALUES (9034, 901, '测试科目')");
        using (var form = new FormAnswer(LocalDb.Token(9034)))
        using (var dialogs = new Screen.Dialogs())
        {
            form.Show();
            // Closing the message activates the form again.
            Screen.Call(form, "FormAnswer_Activated");
            // The first activation shows one message. Closing that message activates the form
            // again, and the second activation, given a second to show anything, must not add
            // another.
            Assert.True(Screen.Pump(() => dialogs.Boxes == 1));
            Screen.Call(form, "FormAnswer_Activated");
            Thread.Sleep(1000);
            Application.DoEvents();
            Assert.Equal(1, dialogs.Boxes);
        }
    }

    [Fact]
    public void ScannedSheetsAreEnteredAlsoWhenTheNextScanStartsWhileTheLastOnesAreEntered()
    {
        LocalDb.Start("1001:张三", "1002:李四");
        var token = Screen.Subject(9031);
        var feeder = LocalDb.Sheets("scan", "01.png=1001", "02.png=1002");
        // TWAIN_FEEDER names the folder holding the two sheets to scan.
        Environment.SetEnvironmentVariable("TWAIN_FEEDER", feeder);
        var locked = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        // Holds the table that entry reads, so the scan worker waits on its first sheet until released.
        Task.Run(() =>
        {
            // MySQL table locks belong to the connection. This separate session holds a WRITE
            // lock, so any other session's use of special_student blocks until UNLOCK, and
            // release.Wait(10000) caps the hold at 10 s.
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Scan"].ConnectionString))
            {
                conn.Open();
                new MySqlCommand("LOCK TABLES special_student WRITE", conn).ExecuteNonQuery();
                locked.Set();
                release.Wait(10000);
                new MySqlCommand("UNLOCK TABLES", conn).ExecuteNonQuery();
            }
        });
        using (var form = new FormEnter(token))
        using (new Screen.Dialogs())
        {
            form.Show();
            Screen.Call(form, "FormEnter_Activated");
            Screen.Set(form, "scanFilePath", feeder + "/scan/");
            Screen.Set(form, "saveFilePath", feeder + "/save/");
            Screen.Call(form, "tsBtnSelect_Click");
            var worker = Screen.Get<ScanBackgroundWorker>(form, "scanBackgroundWorker");
            var message = Screen.Get<ToolStripLabel>(form, "tslbMsg");
            // The scan starts only once the lock is held, so entry of the first sheet is sure to
            // wait.
            locked.Wait();

            Screen.Call(form, "tsBtnStartOrContinue_Click");
            // CancellationPending marks the worker as told to stop while entry is still blocked.
            Assert.True(Screen.Pump(() => worker.CancellationPending));
            // The scanner has fed both sheets; the run ends only when they are entered.
            Assert.DoesNotContain("完成耗时", message.Text);
            // The next scan starts while the first one's sheets are still entered.
            Screen.Call(form, "tsBtnStartOrContinue_Click");
            release.Set();
            // The worker enters the first scan's sheets and ends before the next scan's pages arrive.
            Assert.True(SpinWait.SpinUntil(() => LocalDb.Column(new EnterDal(token).GetNormalExport(9031), "ExamCode").Count == 2, 10000));
            Thread.Sleep(500);
            // After that, the message loop must still deliver the finish message.
            Assert.True(Screen.Pump(() => message.Text.Contains("完成耗时")));
        }
        int total;
        // Both entered sheets also appear in the error list under their exam codes.
        var error = new EnterDal(token).GetError(1, 10, out total, null);
        Assert.Equal(new[] { "1001", "1002" }, LocalDb.Column(new EnterDal(token).GetNormalExport(9031), "ExamCode"));
        Assert.Equal(new[] { "1001", "1002" }, LocalDb.Column(error, "考号"));
    }

    [Fact]
    public void ErrorExportThatFailsIsShownAndCanBeTriedAgain()
    {
        LocalDb.Start("1001:张三");
        var token = Screen.Subject(9032);
        // Two sheets with the same code, 1001, put one of them in the error list, as the single
        // grid row shows.
        var folder = LocalDb.Sheets("export", "01.png=1001", "02.png=1001");
        LocalDb.EnterFolder(token, folder);
        int total;
        File.Delete(new EnterDal(token).GetError(1, 10, out total, null).Rows[0]["文件"].ToString());
        using (var form = new FormEnter(token))
        using (var dialogs = new Screen.Dialogs())
        {
            form.Show();
            Screen.Call(form, "FormEnter_Activated");
            var export = Screen.Get<ToolStripButton>(form, "tsBtnExport");
            Assert.Equal(1, Screen.Get<GridViewPager>(form, "dgvError").GridView.Rows.Count);

            Screen.Call(form, "tsBtnExport_Click");
            // The button is disabled while the export runs; Pump waits for it to come back
            // together with exactly one message box.
            Assert.False(export.Enabled);
            // The zip fails on the missing file: a message on the screen, and the button back.
            Assert.True(Screen.Pump(() => export.Enabled && dialogs.Boxes == 1));
        }
    }

    [Fact]
    public void ServerErrorsOfNoListedStudentLoadNothing()
    {
        LocalDb.Start("1001:张三");
        var token = Screen.Subject(9033);
        // Only 1001 is listed on the token, and the server error belongs to 9999.
        token.Students.Add("1001", "张三");
        LocalDb.Run("INSERT INTO scan_server.error_record (ProjectId, SubjectId, ExamCode) VALUES (901, 9033, '9999')");
        using (var form = new FormEnter2(token))
        using (var dialogs = new Screen.Dialogs())
        {
            form.Show();
            Screen.Call(form, "FormEnter2_Activated");
            Screen.Call(form, "tsbtnError_Click");
            // After one round of messages, neither a message box nor a grid row may appear.
            Application.DoEvents();
            Assert.Equal(0, dialogs.Boxes);
            Assert.Equal(0, Screen.Get<GridViewPager>(form, "dgvError").GridView.Rows.Count);
        }
    }
}
