using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using Newtonsoft.Json;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>
    /// Exchange with the exam server (stood in for by the scan_server database, connection string
    /// "Server"); local rows go to the client's database (connection string "Scan").
    /// </summary>
    public class ServerDal
    {
        private readonly Token token;

        public ServerDal(Token token)
        {
            this.token = token;
        }

        /// <summary>
        /// Copies the subject's local answer key to the server (replacing the server's rows).
        /// Returns the rows written, 0 when the subject has no local answer.
        /// </summary>
        public int SaveAnswer()
        {
            DataTable answers;
            using (var local = Open("Scan"))
            {
                answers = Query(local, "SELECT timu, `Key` FROM answer WHERE SubjectId=@p0 ORDER BY timu", token.SubjectId);
            }
            if (answers.Rows.Count == 0) return 0;
            using (var server = Open("Server"))
            using (var tran = server.BeginTransaction())
            {
                Execute(server, tran, "DELETE FROM answer_key WHERE SubjectId=@p0", token.SubjectId);
                foreach (DataRow row in answers.Rows)
                {
                    Execute(server, tran, "INSERT INTO answer_key (SubjectId, timu, `Key`) VALUES (@p0, @p1, @p2)",
                            token.SubjectId, row["timu"], row["Key"]);
                }
                tran.Commit();
            }
            return answers.Rows.Count;
        }

        /// <summary>
        /// Loads the subject's scan records from the server into the local result table.
        /// errorFlag: 0 all records, 1 only errors (Flag &lt; 0), 2 only normal ones (Flag = 0).
        /// downloadImg: also write the page images to local files (else Path stays "").
        /// </summary>
        public void GetScanInfo(int errorFlag, bool downloadImg)
        {
            string where = errorFlag == 1 ? " AND Flag<0" : errorFlag == 2 ? " AND Flag=0" : "";
            using (var server = Open("Server"))
            {
                DataTable records = Query(server, "SELECT Id, ExamCode, AB, Answers, Flag, ResultMsg FROM scan_record " +
                                                  "WHERE ProjectId=@p0 AND SubjectId=@p1" + where + " ORDER BY Id",
                                          token.ProjectId, token.SubjectId);
                if (records.Rows.Count == 0) return;

                Template template = new TemplateDal(token).GetModel();
                if (template == null || string.IsNullOrEmpty(template.Context))
                {
                    throw new InvalidOperationException("当前科目没有模板，无法加载服务端数据");
                }
                new EnterDal(token).InitTable(JsonConvert.DeserializeObject<Paper>(template.Context));

                foreach (DataRow record in records.Rows)
                {
                    string prefix = "scan_" + record["Id"];
                    string files = "";
                    if (downloadImg)
                    {
                        DataTable images = Query(server, "SELECT PageIndex, FileName, Image FROM scan_image WHERE RecordId=@p0 ORDER BY PageIndex",
                                                 record["Id"]);
                        files = WriteImages(images, prefix, template.Path);
                    }
                    string answers = record["Answers"].ToString();
                    SaveLocal(prefix, record["ExamCode"].ToString(), record["AB"].ToString(), files, Convert.ToInt32(record["Flag"]),
                              record["ResultMsg"].ToString(), answers.Length == 0 ? new string[0] : answers.Split(','));
                }
            }
        }

        /// <summary>Copies the subject's special students (absent and other marks) from the server into the local store.</summary>
        public void LoadError()
        {
            DataTable specials;
            using (var server = Open("Server"))
            {
                specials = Query(server, "SELECT ExamCode, Flag FROM special_student WHERE ProjectId=@p0 AND SubjectId=@p1",
                                 token.ProjectId, token.SubjectId);
            }
            using (var local = Open("Scan"))
            using (var tran = local.BeginTransaction())
            {
                Execute(local, tran, "DELETE FROM special_student WHERE SubjectId=@p0", token.SubjectId);
                foreach (DataRow row in specials.Rows)
                {
                    Execute(local, tran, "INSERT INTO special_student (SubjectId, ExamCode, Flag) VALUES (@p0, @p1, @p2)",
                            token.SubjectId, row["ExamCode"], row["Flag"]);
                }
                tran.Commit();
            }
        }

        /// <summary>The subject's error sheet records on the server (Id, ExamCode, AB, ResultMsg, CreateTime), without images.</summary>
        public DataTable GetError2()
        {
            using (var server = Open("Server"))
            {
                return Query(server, "SELECT Id, ExamCode, AB, ResultMsg, CreateTime FROM error_record " +
                                     "WHERE ProjectId=@p0 AND SubjectId=@p1 ORDER BY Id",
                             token.ProjectId, token.SubjectId);
            }
        }

        /// <summary>
        /// Writes the page images of an error record (a row of GetError2) to local files and adds it to
        /// the local result table as an error row (Flag -2 with the server's message, or -1 when it has no
        /// image; EnterEndFix leaves both, while it resets -3/-4/-5 after each entry). The files go to
        /// Picture_Server under templatePath, or under the program folder when templatePath is "".
        /// </summary>
        public void LoadErrorData(DataRow row, string templatePath)
        {
            DataTable images;
            using (var server = Open("Server"))
            {
                images = Query(server, "SELECT PageIndex, FileName, Image FROM error_image WHERE RecordId=@p0 ORDER BY PageIndex",
                               row["Id"]);
            }
            string files = WriteImages(images, "error_" + row["Id"], templatePath);
            string msg = row["ResultMsg"].ToString();
            SaveLocal("error_" + row["Id"], row["ExamCode"].ToString(), row["AB"].ToString(), files, files.Length == 0 ? -1 : -2,
                      msg.Length == 0 ? "服务端异常卷" : msg, new string[0]);
        }

        /// <summary>
        /// Copies the project's students from the server into the local student table (replacing the
        /// project's rows), records the client version on the server and refreshes token.Students.
        /// </summary>
        public void LoadStudent(string clientVersion)
        {
            DataTable students;
            using (var server = Open("Server"))
            {
                students = Query(server, "SELECT ExamCode, Name, StudentCode, ClassName, Grade, School, WenLi, RoomNo, SeatNo, mySubjects " +
                                         "FROM student WHERE ProjectId=@p0", token.ProjectId);
                Execute(server, null, "INSERT INTO client_version (UserName, ProjectId, Version) VALUES (@p0, @p1, @p2)",
                        token.Name ?? "", token.ProjectId, clientVersion ?? "");
            }
            using (var local = Open("Scan"))
            using (var tran = local.BeginTransaction())
            {
                Execute(local, tran, "DELETE FROM student WHERE ProjectId=@p0", token.ProjectId);
                foreach (DataRow row in students.Rows)
                {
                    Execute(local, tran, "INSERT INTO student (ProjectId, ExamCode, Name, StudentCode, ClassName, Grade, School, WenLi, RoomNo, SeatNo, mySubjects) " +
                                         "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                            token.ProjectId, row["ExamCode"], row["Name"], row["StudentCode"], row["ClassName"], row["Grade"],
                            row["School"], row["WenLi"], row["RoomNo"], row["SeatNo"], row["mySubjects"]);
                }
                tran.Commit();
            }
            if (token.Students == null) token.Students = new Dictionary<string, string>();
            token.Students.Clear();
            foreach (DataRow row in new StudentDal(token).GetStudents("").Rows)
            {
                token.Students[row["ExamCode"].ToString()] = row["Name"].ToString();
            }
        }

        /// <summary>
        /// Uploads one row of objective results (columns 考号, AB卷, obj_N) of a subject to the server,
        /// replacing the earlier upload of that exam code.
        /// </summary>
        public void UploadObjective(int subjectId, DataRow row)
        {
            var answers = row.Table.Columns.Cast<DataColumn>()
                             .Where(c => c.ColumnName.StartsWith("obj_"))
                             .OrderBy(c => int.Parse(c.ColumnName.Substring(4)))
                             .Select(c => row[c].ToString());
            using (var server = Open("Server"))
            {
                Execute(server, null, "INSERT INTO result_objective (SubjectId, ExamCode, AB, Answers) VALUES (@p0, @p1, @p2, @p3) " +
                                      "ON DUPLICATE KEY UPDATE AB=VALUES(AB), Answers=VALUES(Answers), UploadTime=NOW()",
                        subjectId, row["考号"].ToString(), row["AB卷"].ToString(), string.Join(",", answers));
            }
        }

        /// <summary>Uploads one subjective crop image of an exam code of the token's subject, replacing an earlier one of the same name.</summary>
        public void UploadImage(string examCode, string fileName, byte[] image)
        {
            using (var server = Open("Server"))
            {
                Execute(server, null, "INSERT INTO result_image (SubjectId, ExamCode, FileName, Image) VALUES (@p0, @p1, @p2, @p3) " +
                                      "ON DUPLICATE KEY UPDATE Image=VALUES(Image), UploadTime=NOW()",
                        token.SubjectId, examCode, fileName, image);
            }
        }

        /// <summary>
        /// Inserts a sheet brought from the server into the local table enter_&lt;SubjectId&gt;. Earlier
        /// rows of the same exam code without files or with this record's files (named prefix_PageIndex)
        /// are replaced, whether or not the images come this time. answers[i] goes to obj_(i+1) when the
        /// table has that column.
        /// </summary>
        private void SaveLocal(string prefix, string examCode, string ab, string files, int flag, string msg, string[] answers)
        {
            string table = "enter_" + token.SubjectId;
            using (var local = Open("Scan"))
            {
                DataColumnCollection columns = Query(local, "SELECT * FROM " + table + " LIMIT 0").Columns;
                object name = Query(local, "SELECT Name FROM student WHERE ProjectId=@p0 AND ExamCode=@p1", token.ProjectId, examCode)
                                  .Rows.Cast<DataRow>().Select(r => r["Name"]).FirstOrDefault() ?? "";
                Execute(local, null, "DELETE FROM " + table + " WHERE ExamCode=@p0 AND (Path='' OR Path LIKE @p1)", examCode,
                        "%" + prefix.Replace("_", "\\_") + "\\_%");

                var names = new List<string> { "ExamCode", "Name", "AB", "Path", "Flag", "ResultMsg" };
                var values = new List<object> { examCode, name, ab, files, flag, msg };
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!columns.Contains("obj_" + (i + 1))) continue;
                    names.Add("obj_" + (i + 1));
                    values.Add(answers[i]);
                }
                string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table, string.Join(", ", names.Select(n => "`" + n + "`")),
                                           string.Join(", ", names.Select((n, i) => "@p" + i)));
                Execute(local, null, sql, values.ToArray());
            }
        }

        /// <summary>Writes page images (PageIndex, FileName, Image) as files prefix_PageIndex.ext; returns them ';'-joined.</summary>
        private string WriteImages(DataTable images, string prefix, string basePath)
        {
            string dir = Path.Combine(string.IsNullOrEmpty(basePath) ? Application.StartupPath : basePath, "Picture_Server",
                                      string.Format("{0}_{1}_{2}", token.Name, token.ProjectId, token.SubjectId));
            var files = new List<string>();
            foreach (DataRow row in images.Rows)
            {
                if (row["Image"] == DBNull.Value) continue;
                string ext = Path.GetExtension(row["FileName"].ToString());
                string file = Path.Combine(dir, prefix + "_" + row["PageIndex"] + (ext.Length == 0 ? ".jpg" : ext));
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(file, (byte[])row["Image"]);
                files.Add(file);
            }
            return string.Join(";", files);
        }

        private static MySqlConnection Open(string name)
        {
            var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings[name].ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>Runs a query whose values are named @p0, @p1, ... in order.</summary>
        private static DataTable Query(MySqlConnection conn, string sql, params object[] values)
        {
            using (var cmd = Command(conn, null, sql, values))
            using (var adapter = new MySqlDataAdapter(cmd))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        private static int Execute(MySqlConnection conn, MySqlTransaction tran, string sql, params object[] values)
        {
            using (var cmd = Command(conn, tran, sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private static MySqlCommand Command(MySqlConnection conn, MySqlTransaction tran, string sql, object[] values)
        {
            var cmd = new MySqlCommand(sql, conn, tran);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
