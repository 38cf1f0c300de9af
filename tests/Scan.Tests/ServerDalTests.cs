/*
 * Tests ServerDal, which moves students, special students, error and scan records, and answer keys
 * between the server database (the "Server" connection) and the local one ("Scan"). Also tested
 * are the forms that upload results and images and the form that picks a student. Every row used
 * belongs to project 911 or to subjects 9101-9199. Clean deletes those rows and the local entry
 * tables of 9101 and 9102 before and after each test, and images written to disk go under the
 * per-test dir.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using Scan.DataAccess;
using Scan.Model;
using Scan.UI;
using Xunit;

namespace Scan.Tests
{
    /// <summary>Runs alone: its windows would show up in other tests' Application.OpenForms.</summary>
    [CollectionDefinition("ServerDal", DisableParallelization = true)]
    public class ServerDalCollection
    {
    }

    /// <summary>ServerDal against scan_server and the local store (ProjectId 911, SubjectId 9101-9199).</summary>
    [Collection("ServerDal")]
    public class ServerDalTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, which
        /// Dispose removes.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ServerDalTests_" + Guid.NewGuid().ToString("N"));

        public ServerDalTests()
        {
            Clean();
        }

        public void Dispose()
        {
            Clean();
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        private static void Clean()
        {
            // Image rows are deleted through a join on their records before the records
            // themselves, since the join needs those records still present.
            Sql("Server", "DELETE FROM student WHERE ProjectId=911; DELETE FROM special_student WHERE ProjectId=911; " +
                          "DELETE i FROM error_image i JOIN error_record r ON r.Id=i.RecordId WHERE r.ProjectId=911; DELETE FROM error_record WHERE ProjectId=911; " +
                          "DELETE i FROM scan_image i JOIN scan_record r ON r.Id=i.RecordId WHERE r.ProjectId=911; DELETE FROM scan_record WHERE ProjectId=911; " +
                          "DELETE FROM answer_key WHERE SubjectId BETWEEN 9101 AND 9199; DELETE FROM result_objective WHERE SubjectId BETWEEN 9101 AND 9199; " +
                          "DELETE FROM result_image WHERE SubjectId BETWEEN 9101 AND 9199; DELETE FROM client_version WHERE ProjectId=911;");
            // Dropping enter_9101 and enter_9102 lets each test start without a local entry table
            // for those subjects.
            Sql("Scan", "DELETE FROM student WHERE ProjectId=911; DELETE FROM special_student WHERE SubjectId BETWEEN 9101 AND 9199; " +
                        "DELETE FROM answer WHERE SubjectId BETWEEN 9101 AND 9199; DELETE FROM template WHERE SubjectId BETWEEN 9101 AND 9199; " +
                        "DROP TABLE IF EXISTS enter_9101; DROP TABLE IF EXISTS enter_9102;");
        }

        private static Token Token(int subjectId)
        {
            // Name, project and subject show up in the local image folder, as tester_911_9102 in
            // the scan test.
            return new Token { Name = "tester", ProjectId = 911, ProjectName = "服务端测试", SubjectId = subjectId, SubjectName = "数学" };
        }

        private static DataTable Sql(string db, string sql, params object[] values)
        {
            // Fill opens and closes the connection itself and also runs plain statements,
            // returning an empty table when nothing is selected; one string may hold several
            // statements.
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings[db].ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            using (var adapter = new MySqlDataAdapter(cmd))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        private static void WaitFor(Func<bool> done)
        {
            // Pumps messages for up to 500 rounds of 10 ms, about 5 s, so the forms' work can
            // complete, and then the condition must hold.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void StudentsSpecialsAndErrorRecordsComeIntoTheLocalStore()
        {
            byte[] page = { 1, 2, 3, 4 };
            // For 9101, 0001 has an error message and 0002 an empty one. The 9103 rows belong to
            // another subject and must not come over.
            Sql("Server", "INSERT INTO student (ProjectId, ExamCode, Name, ClassName) VALUES (911, '0001', '张三', '一班'), (911, '0002', '李四', '二班'); " +
                          "INSERT INTO special_student (ProjectId, SubjectId, ExamCode, Flag) VALUES (911, 9101, '0002', 1), (911, 9103, '0001', 1); " +
                          "INSERT INTO error_record (ProjectId, SubjectId, ExamCode, ResultMsg) VALUES (911, 9101, '0001', '定位点缺失'), (911, 9101, '0002', ''), (911, 9103, '0001', '');");
            // Only 0001's error record gets an image, made of the four bytes above.
            Sql("Server", "INSERT INTO error_image (RecordId, PageIndex, FileName, Image) " +
                          "SELECT Id, 1, 'A1.png', @p0 FROM error_record WHERE SubjectId=9101 AND ExamCode='0001'", page);
            // A stale local student and a stale special row, which loading must replace.
            Sql("Scan", "INSERT INTO student (ProjectId, ExamCode, Name) VALUES (911, '9999', '旧学生'); " +
                        "INSERT INTO special_student (SubjectId, ExamCode, Flag) VALUES (9101, '9999', 1)");
            var token = Token(9101);
            var dal = new ServerDal(token);
            // InitTable creates enter_9101 from the template; this is the table the error sheets
            // load into.
            new EnterDal(token).InitTable(SheetFactory.Template());

            dal.LoadStudent("1.0.0");
            dal.LoadError();
            DataTable errors = dal.GetError2();
            foreach (DataRow row in errors.Rows)
            {
                dal.LoadErrorData(row, dir);
            }
            // The first row is loaded a second time, yet the local table must still hold one row
            // per exam code.
            dal.LoadErrorData(errors.Rows[0], dir);
            // The next entry's end fix must leave the server's error sheets in the error grid.
            new EnterDal(token).EnterEndFix();

            // The server list replaces the local students: 9999 is gone, and the token's Students
            // map holds the two loaded ones.
            Assert.Equal("0001,0002", string.Join(",", Sql("Scan", "SELECT ExamCode FROM student WHERE ProjectId=911 ORDER BY ExamCode").Rows.Cast<DataRow>().Select(r => r[0])));
            Assert.Equal("张三", token.Students["0001"]);
            Assert.Equal(2, token.Students.Count);
            // LoadStudent records on the server the version string it was given.
            Assert.Equal("1.0.0", Sql("Server", "SELECT Version FROM client_version WHERE ProjectId=911").Rows[0][0]);
            // Only 9101's server special comes over; both the local 9999 row and 9103's row are
            // absent.
            Assert.Equal("0002:1", string.Join(",", Sql("Scan", "SELECT CONCAT(ExamCode, ':', Flag) FROM special_student WHERE SubjectId BETWEEN 9101 AND 9199").Rows.Cast<DataRow>().Select(r => r[0])));
            Assert.Equal(2, errors.Rows.Count);

            DataTable local = Sql("Scan", "SELECT ExamCode, Name, Path, Flag, ResultMsg FROM enter_9101 ORDER BY ExamCode");
            Assert.Equal(2, local.Rows.Count);
            // 0001 comes with Flag -2, its server message, and its image written as a .png file
            // with the same bytes.
            Assert.Equal(new object[] { "0001", "张三", -2, "定位点缺失" }, new[] { local.Rows[0][0], local.Rows[0][1], local.Rows[0][3], local.Rows[0][4] });
            Assert.Equal(page, File.ReadAllBytes(local.Rows[0]["Path"].ToString()));
            Assert.EndsWith(".png", local.Rows[0]["Path"].ToString());
            // 0002 had no image, so it gets an empty Path, Flag -1 and a message filled in
            // locally, since the server's message was empty.
            Assert.Equal(new object[] { "李四", "", -1, "服务端异常卷" }, new[] { local.Rows[1][1], local.Rows[1][2], local.Rows[1][3], local.Rows[1][4] });
        }

        [Fact]
        public void ScanRecordsOfTheSubjectComeIntoTheLocalTableWithAndWithoutImages()
        {
            // The template of 9102 names dir as its Path, and downloaded images are saved under
            // it.
            Sql("Scan", "INSERT INTO template (SubjectId, Context, Path) VALUES (9102, @p0, @p1); " +
                        "INSERT INTO student (ProjectId, ExamCode, Name) VALUES (911, '0001', '张三')",
                Newtonsoft.Json.JsonConvert.SerializeObject(SheetFactory.Template()), dir);
            // 0001 has Flag 0 and five answers, while 0002 has Flag -2 with an empty answer and a
            // '#' answer. The 9103 row must stay out.
            Sql("Server", "INSERT INTO scan_record (ProjectId, SubjectId, ExamCode, AB, Answers, Flag, ResultMsg) VALUES " +
                          "(911, 9102, '0001', 'A', 'A,B,C,D,AB', 0, ''), (911, 9102, '0002', '', 'A,,#', -2, '第3题未识别'), (911, 9103, '0003', '', 'A', 0, '')");
            Sql("Server", "INSERT INTO scan_image (RecordId, PageIndex, FileName, Image) SELECT Id, 1, 'A1.jpg', @p0 FROM scan_record WHERE ExamCode='0001' AND ProjectId=911",
                new byte[] { 7, 7 });
            var dal = new ServerDal(Token(9102));

            // With 2 and no images, only the Flag 0 row arrives. Its answers are split into the
            // obj columns, A into obj_1 and AB into obj_5, and its Path is empty.
            dal.GetScanInfo(2, false);
            DataTable local = Sql("Scan", "SELECT ExamCode, Name, Path, Flag, obj_1, obj_5 FROM enter_9102");
            Assert.Equal(new object[] { "0001", "张三", "", 0, "A", "AB" }, local.Rows.Cast<DataRow>().Single().ItemArray);

            // With 0 and images, both rows arrive, and 0001's image is saved under
            // Picture_Server/tester_911_9102 with a name starting scan_.
            dal.GetScanInfo(0, true);
            local = Sql("Scan", "SELECT ExamCode, Path, Flag, ResultMsg, obj_2, obj_3 FROM enter_9102 ORDER BY ExamCode");
            Assert.Equal(2, local.Rows.Count);
            Assert.StartsWith(Path.Combine(dir, "Picture_Server", "tester_911_9102", "scan_"), local.Rows[0]["Path"].ToString());
            Assert.Equal(new byte[] { 7, 7 }, File.ReadAllBytes(local.Rows[0]["Path"].ToString()));
            // 'A,,#' splits so that the empty second answer gives an empty obj_2 and '#' stays in
            // obj_3.
            Assert.Equal(new object[] { "0002", "", -2, "第3题未识别", "", "#" }, local.Rows[1].ItemArray);

            // Loading again without images replaces the rows that came with images, no duplicates.
            dal.GetScanInfo(0, false);
            Assert.Equal("0001:,0002:", string.Join(",", Sql("Scan", "SELECT CONCAT(ExamCode, ':', Path) FROM enter_9102 ORDER BY ExamCode").Rows.Cast<DataRow>().Select(r => r[0])));
        }

        [Fact]
        public void SaveAnswerReplacesTheServerKeyAndEmptySidesGiveEmptyResults()
        {
            Sql("Scan", "INSERT INTO answer (SubjectId, timu, `Key`) VALUES (9101, 1, 'A'), (9101, 2, 'BC'), (9102, 1, 'D')");
            Sql("Server", "INSERT INTO answer_key (SubjectId, timu, `Key`) VALUES (9101, 9, 'C')");

            // SaveAnswer returns the two keys sent for 9101. The old question 9 key on the server
            // is gone, and 9102's key is not sent.
            Assert.Equal(2, new ServerDal(Token(9101)).SaveAnswer());
            Assert.Equal("1A,2BC", string.Join(",", Sql("Server", "SELECT CONCAT(timu, `Key`) FROM answer_key WHERE SubjectId=9101 ORDER BY timu").Rows.Cast<DataRow>().Select(r => r[0])));

            // Subject 9105 has nothing on either side. It gives no keys and an empty error table
            // that still has its columns, and its loads neither throw nor write specials.
            var empty = new ServerDal(Token(9105));
            Assert.Equal(0, empty.SaveAnswer());
            DataTable errors = empty.GetError2();
            Assert.Empty(errors.Rows);
            Assert.True(errors.Columns.Contains("ExamCode"));
            empty.GetScanInfo(0, true);
            empty.LoadError();
            Assert.Empty(Sql("Scan", "SELECT * FROM special_student WHERE SubjectId=9105").Rows);
        }

        [Fact]
        public void UploadFormsPutResultsAndImagesOnTheServer()
        {
            var token = Token(9101);
            var objective = new DataTable();
            // The columns come in the order obj_10, obj_2, yet 0001's answers upload as "B,D".
            // They are ordered by question number, putting obj_2 before obj_10, rather than by
            // column order or text order.
            foreach (string c in new[] { "考号", "AB卷", "obj_10", "obj_2", "客观题" }) objective.Columns.Add(c);
            objective.Rows.Add("0001", "A", "D", "B", "BD");
            // For 0002, obj_2 is C and obj_10 is '#', giving "C,#", and the AB column is stored
            // next to the code.
            objective.Rows.Add("0002", "B", "#", "C", "C#");
            using (var form = new FormUpload(token, 9101, objective))
            {
                form.Show();
                WaitFor(() => form.Controls.Find("btnClose", true)[0].Enabled);
                Assert.StartsWith("上传完成", form.Controls.Find("lblMsg", true)[0].Text);
            }
            Assert.Equal("0001A:B,D;0002B:C,#", string.Join(";", Sql("Server", "SELECT CONCAT(ExamCode, AB, ':', Answers) FROM result_objective WHERE SubjectId=9101 ORDER BY ExamCode").Rows.Cast<DataRow>().Select(r => r[0])));

            Directory.CreateDirectory(dir);
            // Only the first of the two listed images exists on disk.
            File.WriteAllBytes(Path.Combine(dir, "0001_1.jpg"), new byte[] { 9, 8 });
            var subjective = new DataTable();
            foreach (string c in new[] { "考号", "AB卷", "图片", "SavePath", "sub_1" }) subjective.Columns.Add(c);
            // SavePath is empty, and the image is still found in the dir given to the form.
            subjective.Rows.Add("0001", "A", "0001_1.jpg;0001_2.jpg", "", "0001_1.jpg");
            using (var form = new FormUploadImage(token, subjective, dir))
            {
                form.Show();
                WaitFor(() => form.Controls.Find("btnClose", true)[0].Enabled);
                // The message counts one image uploaded, one file missing and none failed.
                Assert.Equal("上传完成：图片 1 张，缺少文件 1 个，失败 0 个", form.Controls.Find("lblMsg", true)[0].Text);
            }
            DataTable images = Sql("Server", "SELECT ExamCode, FileName, Image FROM result_image WHERE SubjectId=9101");
            Assert.Single(images.Rows);
            Assert.Equal(new byte[] { 9, 8 }, images.Rows[0]["Image"]);
        }

        [Fact]
        public void StudentWindowSearchesAndReportsThePickOnce()
        {
            Sql("Scan", "INSERT INTO student (ProjectId, ExamCode, Name) VALUES (911, '0001', '张三'), (911, '0002', '李四')");
            var token = Token(9101);
            FormStudent form = FormStudent.Instance(token);
            // While the window is open, Instance returns the same form.
            Assert.Same(form, FormStudent.Instance(token));
            string picked = null;
            form.OnSaveStudented += (code, name) => picked += code + name;
            // 查找学生 clicked again while the window is open: the pick is reported once.
            FormStudent.Instance(token).OnSaveStudented += (code, name) => picked += code + name;
            form.Show();
            // The keyword narrows the list to one student.
            form.Controls.Find("tbxKeyword", true)[0].Text = "李";
            ((Button)form.Controls.Find("btnSearch", true)[0]).PerformClick();
            var grid = (DataGridView)form.Controls.Find("dgvStudent", true)[0];
            Assert.Equal(1, grid.Rows.Count);
            grid.CurrentCell = grid.Rows[0].Cells[0];
            ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();

            // picked must hold one copy of the code and name, not two.
            Assert.Equal("0002李四", picked);
            // OK disposes the window, so Instance then builds a new one, which is closed here so
            // that it does not stay open.
            Assert.True(form.IsDisposed);
            Assert.NotSame(form, FormStudent.Instance(token));
            FormStudent.Instance(token).Close();
        }
    }
}
