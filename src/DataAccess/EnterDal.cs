/*
 * Keeps the scan results of the token's subject in a MySQL table whose answer columns are built
 * from the paper template. Enter recognises the page images and checks the exam code. It then cuts
 * each subjective area to a png and inserts or updates one row. After entry, EnterEndFix
 * re-derives the -3/-4/-5 marks over the whole table, and EnterResave and DeleteRepeated call it
 * again after they change rows. The query methods page through normal rows (Flag >= 0) or error
 * rows (Flag < 0) and build exports. Most methods first call Columns, because an empty column list
 * is how they tell that the table does not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Emgu.CV;
using Emgu.CV.Structure;
using MySqlConnector;
using Newtonsoft.Json;
using Scan.Core;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>
    /// Entered (scanned and recognised) sheets of the token's subject, in the local database table
    /// enter_&lt;SubjectId&gt;. Flag: 0 normal, -1 unreadable, -2 recognition rule failed,
    /// -3 repeated exam code, -4 exam code not among the project's students, -5 special student.
    /// </summary>
    public class EnterDal
    {
        /// <summary>
        /// These texts go into ResultMsg with the matching Flag; CodeFlag and EnterEndFix write the
        /// same constants, so a row marked by either path reads the same.
        /// </summary>
        private const string MsgUnreadable = "图像无法识别";
        private const string MsgCode = "考号不完整";
        private const string MsgNotStudent = "考号不在考生名单中";
        private const string MsgSpecial = "特殊考生（缺考或违纪）";
        private const string MsgRepeated = "考号重复";

        /// <summary>
        /// Gives SubjectId (table name, special_student filter) and ProjectId (student filter) to
        /// every query.
        /// </summary>
        private readonly Token token;

        public EnterDal(Token token)
        {
            this.token = token;
        }

        private string Table
        {
            get { return TableOf(token.SubjectId); }
        }

        /// <summary>
        /// Built only from the integer id, e.g. subject 12 gives enter_12.
        /// </summary>
        private static string TableOf(int subjectId)
        {
            return "enter_" + subjectId;
        }

        #region 录入
        /// <summary>
        /// 按模板建立录入结果表：每道客观题 obj_N、选做题 cho_N、主观题 sub_N 一列
        /// </summary>
        public void InitTable(Paper paper)
        {
            // With IF NOT EXISTS, an existing table keeps its old columns even when the template
            // changed; CheckTableByPaper detects that, and Delete with an empty condition drops
            // the table so it can be rebuilt.
            var sql = new StringBuilder("CREATE TABLE IF NOT EXISTS `" + Table + "` (" +
                                        "id INT AUTO_INCREMENT PRIMARY KEY, " +
                                        "ExamCode VARCHAR(50) NOT NULL DEFAULT '', " +
                                        "Name VARCHAR(100) NOT NULL DEFAULT '', " +
                                        "AB VARCHAR(10) NOT NULL DEFAULT '', " +
                                        "Path VARCHAR(2000) NOT NULL DEFAULT '', " +
                                        "SavePath VARCHAR(500) NOT NULL DEFAULT '', " +
                                        "Flag INT NOT NULL DEFAULT 0, " +
                                        "ResultMsg VARCHAR(500) NOT NULL DEFAULT ''");
            // Only the "A" layout defines the columns; keys are sorted so the columns follow
            // question order, e.g. keys 3, 1, 2 give obj_1, obj_2, obj_3.
            foreach (var n in paper.AllObjectiveQuestion("A").Keys.OrderBy(x => x))
                sql.Append(", obj_" + n + " VARCHAR(20) NOT NULL DEFAULT ''");
            foreach (var n in paper.AllChooseQuestion("A").Keys.OrderBy(x => x))
                sql.Append(", cho_" + n + " VARCHAR(20) NOT NULL DEFAULT ''");
            foreach (var n in paper.AllSubjectQuestion("A").Keys.OrderBy(x => x))
                sql.Append(", sub_" + n + " VARCHAR(500) NOT NULL DEFAULT ''");
            // The ExamCode index serves the lookups by exam code in CodeFlag, EnterEndFix and
            // GetRepeats.
            sql.Append(", CreateTime DATETIME DEFAULT CURRENT_TIMESTAMP, KEY (ExamCode))");
            Execute(sql.ToString());
        }

        /// <summary>
        /// 结果表尚未建立，或其客观题、选做题列与模板一致时为 true
        /// </summary>
        public bool CheckTableByPaper(Paper paper, int subjectId)
        {
            // No columns means the table is missing; InitTable will create it to match, so the
            // answer is true.
            var columns = Columns(TableOf(subjectId));
            if (columns.Count == 0) return true;
            // sub_ columns are not compared. Example: the table has obj_1..obj_3 and the template
            // has objective 1..3 plus choose 4, so cho_4 is missing and the result is false.
            var have = new HashSet<string>(columns.Where(x => x.StartsWith("obj_") || x.StartsWith("cho_")));
            var want = paper.AllObjectiveQuestion("A").Keys.Select(x => "obj_" + x)
                .Concat(paper.AllChooseQuestion("A").Keys.Select(x => "cho_" + x));
            return have.SetEquals(want);
        }

        /// <summary>
        /// 识别一份试卷，裁切主观题图片到 saveFilePath，写入新记录（id 小于等于 0）或更新记录 id
        /// </summary>
        public void Enter(Paper paper, Parameter parameter, string[] files, string saveFilePath, int id)
        {
            // File i becomes grayscale page i; CropSubjects maps template pages to images by this
            // same order.
            var images = files.Select(x => new Image<Gray, byte>(x)).ToArray();
            // Choose results and subjective rectangles are later read back from paper, not from
            // result, so this call must come before the choose loop and CropSubjects.
            var result = Recognizer.Recognize(paper, parameter, images);
            var code = result.Code ?? "";
            var msg = result.ResultMsg ?? "";
            // A non-empty recognition message gives -2 and keeps that message. Otherwise CodeFlag
            // checks the code, e.g. a code already on a normal row with a smaller id gives -3 and
            // MsgRepeated.
            var flag = msg.Length == 0 ? CodeFlag(code, id, out msg) : -2;
            var values = new Dictionary<string, object>
            {
                { "ExamCode", code },
                { "Name", SearchStudentName(code) },
                { "AB", result.AB ?? "" },
                { "Path", string.Join(";", files) },
                { "SavePath", saveFilePath },
                { "Flag", flag },
                { "ResultMsg", msg }
            };
            // A question with no recognised answer is stored as "#".
            foreach (var question in result.ObjectQuestion.Values)
                values["obj_" + question.Index] = question.Result ?? "#";
            foreach (var question in paper.AllChooseQuestion("A").Values)
                values["cho_" + question.Index] = question.Result ?? "#";
            // The sub_N columns hold only file names; the folder is in SavePath.
            foreach (var crop in CropSubjects(paper, images, saveFilePath, code))
                values["sub_" + crop.Key] = crop.Value;
            // Save writes only keys that have a column, so questions missing from the table are
            // not stored.
            Save(id, values);
        }

        /// <summary>
        /// 记录无法识别的试卷（Flag -1）；同一文件已有记录时改为异常
        /// </summary>
        public void EnterError(string files)
        {
            // The update comes first, so entering the same file string again marks the existing
            // row and does not add a second one; Path must match exactly, including order and ';'
            // separators.
            var found = Execute("UPDATE `" + Table + "` SET Flag = -1, ResultMsg = @Msg WHERE Path = @Path",
                new MySqlParameter("@Msg", MsgUnreadable), new MySqlParameter("@Path", files));
            if (found > 0) return;
            Execute("INSERT INTO `" + Table + "` (Path, Flag, ResultMsg) VALUES (@Path, -1, @Msg)",
                new MySqlParameter("@Msg", MsgUnreadable), new MySqlParameter("@Path", files));
        }

        /// <summary>
        /// 录入结束后重新核对考号：先清除上次的 -3/-4/-5 标记，再依次标记
        /// 不在考生名单（-4，项目有考生时）、特殊考生（-5）、重复考号（-3，每个考号保留 id 最小的一条）
        /// </summary>
        public void EnterEndFix()
        {
            // Without a table there is nothing to check.
            if (Columns(Table).Count == 0) return;
            var t = "`" + Table + "`";
            // Resetting first makes the pass repeatable: a code that is now valid loses its old
            // mark. Later steps touch only Flag >= 0, so -1 and -2 rows keep their marks, and a
            // row marked -4 is not then marked -5 or -3.
            Execute("UPDATE " + t + " SET Flag = 0, ResultMsg = '' WHERE Flag IN (-3, -4, -5)");
            // When the project has no students, the first EXISTS fails and no row gets -4.
            Execute("UPDATE " + t + " SET Flag = -4, ResultMsg = @Msg WHERE Flag >= 0 AND ExamCode <> '' " +
                    "AND EXISTS (SELECT 1 FROM student WHERE ProjectId = @ProjectId) " +
                    "AND NOT EXISTS (SELECT 1 FROM student s WHERE s.ProjectId = @ProjectId AND s.ExamCode = " + t + ".ExamCode)",
                new MySqlParameter("@Msg", MsgNotStudent), new MySqlParameter("@ProjectId", token.ProjectId));
            Execute("UPDATE " + t + " SET Flag = -5, ResultMsg = @Msg WHERE Flag >= 0 AND ExamCode <> '' " +
                    "AND EXISTS (SELECT 1 FROM special_student sp WHERE sp.SubjectId = @SubjectId AND sp.ExamCode = " + t + ".ExamCode)",
                new MySqlParameter("@Msg", MsgSpecial), new MySqlParameter("@SubjectId", token.SubjectId));
            // Normal rows are grouped by code, and every row above the smallest id gets -3. E.g.
            // ids 4, 9 and 12 share a code, so 9 and 12 become -3 and 4 stays 0.
            Execute("UPDATE " + t + " e JOIN (SELECT ExamCode, MIN(id) AS firstId FROM " + t +
                    " WHERE Flag >= 0 AND ExamCode <> '' GROUP BY ExamCode HAVING COUNT(*) > 1) r ON e.ExamCode = r.ExamCode " +
                    "SET e.Flag = -3, e.ResultMsg = @Msg WHERE e.Flag >= 0 AND e.id > r.firstId",
                new MySqlParameter("@Msg", MsgRepeated));
        }

        /// <summary>
        /// 保存人工校对后的考号、AB 卷和客观题答案，重新裁切主观题，再按录入的规则核对考号
        /// </summary>
        public void EnterResave(int id, Result result, string filePath, string paths)
        {
            var code = result.Code ?? "";
            // An empty code, or one containing "#", is treated as incomplete and gets -2 with
            // MsgCode.
            var complete = code.Length > 0 && !code.Contains("#");
            var values = new Dictionary<string, object>
            {
                { "ExamCode", code },
                { "Name", SearchStudentName(code) },
                { "AB", result.AB ?? "" },
                { "Path", paths },
                { "Flag", complete ? 0 : -2 },
                { "ResultMsg", complete ? "" : MsgCode }
            };
            foreach (var question in result.ObjectQuestion.Values)
                values["obj_" + question.Index] = question.Result ?? "#";
            // The stored crops may be missing (unreadable sheet) or stale (the page was rotated
            // or painted in the viewer), so they are cut again against the stored template.
            var templateDal = new TemplateDal(token);
            // The crops are redone only when a template with subjective questions exists;
            // otherwise SavePath and the sub_ columns keep their stored values.
            var template = templateDal.GetModel();
            if (!string.IsNullOrEmpty(template.Context))
            {
                var paper = JsonConvert.DeserializeObject<Paper>(template.Context);
                if (paper.AllSubjectQuestion("A").Count > 0)
                {
                    var images = paths.Split(';').Select(x => new Image<Gray, byte>(x)).ToArray();
                    // The recognition result is discarded; the call only places the subjective
                    // areas in paper for CropSubjects.
                    Recognizer.Recognize(paper, templateDal.GetTemplateParameter(), images);
                    values["SavePath"] = filePath;
                    foreach (var crop in CropSubjects(paper, images, filePath, code))
                        values["sub_" + crop.Key] = crop.Value;
                }
            }
            // The row is updated first, then EnterEndFix re-flags the whole table, because the new
            // code may now clash with other rows or free them; the 0 set here can become -3, -4 or
            // -5.
            Save(id, values);
            EnterEndFix();
        }
        #endregion

        #region 删除
        /// <summary>
        /// 按条件删除记录；条件为空时删除整张结果表（下次录入按当前模板重建）
        /// </summary>
        public void Delete(string where)
        {
            // Dropping the table instead of emptying it lets the next InitTable create columns
            // from the current template.
            if (string.IsNullOrWhiteSpace(where))
            {
                Execute("DROP TABLE IF EXISTS `" + Table + "`");
                return;
            }
            // where is placed after WHERE as given.
            if (Columns(Table).Count == 0) return;
            Execute("DELETE FROM `" + Table + "` WHERE " + where);
        }

        /// <summary>
        /// 删除选中的记录（逗号分隔的 id）
        /// </summary>
        public void DeleteSelected(string ids)
        {
            if (string.IsNullOrWhiteSpace(ids) || Columns(Table).Count == 0) return;
            // ids is placed into the IN list as given, e.g. "3,7,9".
            Execute("DELETE FROM `" + Table + "` WHERE id IN (" + ids + ")");
        }

        /// <summary>
        /// 每个考号只保留 id 最小的一条（正常或重复标记的记录），再重新核对
        /// </summary>
        public void DeleteRepeated()
        {
            if (Columns(Table).Count == 0) return;
            var t = "`" + Table + "`";
            // Rows marked -3 take part, so earlier duplicates are removed too, while -4/-5 rows
            // are kept. E.g. a code on id 2 (0), id 5 (-3) and id 8 (-4): the group is 2 and 5,
            // the first id is 2, and 5 is deleted. EnterEndFix then re-flags the table.
            Execute("DELETE e FROM " + t + " e JOIN (SELECT ExamCode, MIN(id) AS firstId FROM " + t +
                    " WHERE (Flag >= 0 OR Flag = -3) AND ExamCode <> '' GROUP BY ExamCode HAVING COUNT(*) > 1) r " +
                    "ON e.ExamCode = r.ExamCode WHERE (e.Flag >= 0 OR e.Flag = -3) AND e.id > r.firstId");
            EnterEndFix();
        }
        #endregion

        #region 查询
        /// <summary>
        /// 正常记录的一页（pageIndex 从 1 开始）
        /// </summary>
        public DataTable GetNormal(int pageIndex, int pageSize, out int totalCount, string where)
        {
            return GetPage("Flag >= 0", pageIndex, pageSize, out totalCount, where);
        }

        /// <summary>
        /// 异常记录的一页（pageIndex 从 1 开始）
        /// </summary>
        public DataTable GetError(int pageIndex, int pageSize, out int totalCount, string where)
        {
            return GetPage("Flag < 0", pageIndex, pageSize, out totalCount, where);
        }

        /// <summary>
        /// 异常记录的文件（列“文件”）
        /// </summary>
        public DataTable GetErrorExport()
        {
            if (Columns(Table).Count == 0)
            {
                var empty = new DataTable();
                empty.Columns.Add("文件");
                return empty;
            }
            // Path holds all page files of a sheet joined with ';'.
            return Query("SELECT Path AS 文件 FROM `" + Table + "` WHERE Flag < 0 ORDER BY id");
        }

        /// <summary>
        /// 已录入的全部页文件；结果表不存在时为 null
        /// </summary>
        public List<string> GetCurrentFileString()
        {
            // null (no table) is kept apart from an empty list (a table with no files).
            if (Columns(Table).Count == 0) return null;
            // Each row's Path is split into pages, and empty pieces, such as rows whose Path is
            // '', are dropped.
            return Query("SELECT Path FROM `" + Table + "`").Rows.Cast<DataRow>()
                .SelectMany(x => x["Path"].ToString().Split(';'))
                .Where(x => x.Length > 0)
                .ToList();
        }

        /// <summary>
        /// 考号对应的学生姓名（当前项目的考生），没有时为空串
        /// </summary>
        public string SearchStudentName(string examCode)
        {
            // A missing student gives null from Scalar, which becomes an empty string.
            var value = Scalar("SELECT Name FROM student WHERE ProjectId = @ProjectId AND ExamCode = @ExamCode",
                new MySqlParameter("@ProjectId", token.ProjectId), new MySqlParameter("@ExamCode", examCode ?? ""));
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>
        /// 与记录 id 考号相同的记录（id 本身在前）：id, path, examCode, name
        /// </summary>
        public DataTable GetRepeats(string id, string examCode)
        {
            // An empty table with the same column names lets callers bind it without checking.
            if (Columns(Table).Count == 0) return RecordTable("id", "path", "examCode", "name");
            // (id = @Id) is 1 only for the given row, so DESC puts that row first and the rest
            // follow by id.
            return Query("SELECT id, Path AS path, ExamCode AS examCode, Name AS name FROM `" + Table +
                         "` WHERE ExamCode = @ExamCode ORDER BY (id = @Id) DESC, id",
                new MySqlParameter("@ExamCode", examCode ?? ""), new MySqlParameter("@Id", id));
        }

        /// <summary>
        /// 同一表格（type 0 正常，1 异常）中 id 之后的第一条记录：id, path, name；没有时为空表
        /// </summary>
        public DataTable GetDataNext(int id, int type)
        {
            if (Columns(Table).Count == 0) return RecordTable("id", "path", "name");
            // E.g. id 10 with type 1 returns the error row with the smallest id above 10.
            return Query("SELECT id, Path AS path, Name AS name FROM `" + Table + "` WHERE id > @Id AND " +
                         (type == 0 ? "Flag >= 0" : "Flag < 0") + " ORDER BY id LIMIT 1",
                new MySqlParameter("@Id", id));
        }

        /// <summary>
        /// 科目已有录入记录
        /// </summary>
        public bool IsEnter(int subjectId)
        {
            // Uses the given subject, not the token's, and checks that the table exists before
            // counting.
            if (Columns(TableOf(subjectId)).Count == 0) return false;
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM `" + TableOf(subjectId) + "`")) > 0;
        }
        #endregion

        #region 结果
        /// <summary>
        /// 每份正常试卷一行：ExamCode, AB, obj_N, sub_N, 客观题（按题号以逗号连接）, 图片（主观题图片以分号连接）, SavePath
        /// </summary>
        public DataTable GetNormalExport(int subjectId)
        {
            // Columns are read before the existence check; with no table, obj and sub are empty
            // too.
            var columns = Columns(TableOf(subjectId));
            var obj = Numbered(columns, "obj_");
            var sub = Numbered(columns, "sub_");
            if (columns.Count == 0) return RecordTable("ExamCode", "AB", "客观题", "图片", "SavePath");
            // The obj_ columns come first, then sub_, each in numeric order from Numbered.
            var data = Query("SELECT ExamCode, AB" + string.Concat(obj.Concat(sub).Select(x => ", " + x)) +
                             ", SavePath FROM `" + TableOf(subjectId) + "` WHERE Flag >= 0 ORDER BY id");
            // 客观题 and 图片 go before the last column, SavePath.
            data.Columns.Add("客观题", typeof(string)).SetOrdinal(data.Columns.Count - 2);
            // After each Add the new column is last, so Count - 2 puts it just before SavePath;
            // the order ends with 客观题, 图片, SavePath.
            data.Columns.Add("图片", typeof(string)).SetOrdinal(data.Columns.Count - 2);
            foreach (DataRow row in data.Rows)
            {
                // Empty answers show as "#", e.g. obj_1 "A", obj_2 "" and obj_3 "BD" give
                // "A,#,BD".
                row["客观题"] = string.Join(",", obj.Select(x => row[x].ToString().Length == 0 ? "#" : row[x].ToString()));
                // Questions without a crop are left out, so the list has no empty segments.
                row["图片"] = string.Join(";", sub.Select(x => row[x].ToString()).Where(x => x.Length > 0));
            }
            return data;
        }

        /// <summary>
        /// 缺考考生：项目中没有正常试卷或被标记缺考（special_student Flag 1）的考生
        /// </summary>
        public DataTable GetLoss()
        {
            var sql = "SELECT s.id, s.ExamCode, s.Name, s.StudentCode, s.ClassName, s.Grade, s.School, s.WenLi, " +
                      "s.RoomNo, s.SeatNo, s.mySubjects FROM student s WHERE s.ProjectId = @ProjectId";
            // Without a result table, every student of the project is listed.
            if (Columns(Table).Count > 0)
            {
                // A student counts here when no normal row has their code, or when special_student
                // marks them with Flag 1 for this subject even though a sheet exists.
                sql += " AND (NOT EXISTS (SELECT 1 FROM `" + Table + "` e WHERE e.ExamCode = s.ExamCode AND e.Flag >= 0) " +
                       "OR EXISTS (SELECT 1 FROM special_student sp WHERE sp.SubjectId = @SubjectId " +
                       "AND sp.ExamCode = s.ExamCode AND sp.Flag = 1))";
            }
            return Query(sql + " ORDER BY s.ExamCode",
                new MySqlParameter("@ProjectId", token.ProjectId), new MySqlParameter("@SubjectId", token.SubjectId));
        }
        #endregion

        #region 标准答案
        /// <summary>
        /// 科目的标准答案：Path, timu, Key
        /// </summary>
        public DataTable GetAnswer()
        {
            return Query("SELECT Path, timu, `Key` FROM answer WHERE SubjectId = @SubjectId ORDER BY timu",
                new MySqlParameter("@SubjectId", token.SubjectId));
        }

        /// <summary>
        /// 用识别结果替换科目的标准答案；有题目没有选项时不保存，返回 false
        /// </summary>
        public bool SaveAnswer(Result result, string path)
        {
            // Sorted by index, so the timu rows are inserted in order.
            var questions = result.ObjectQuestion.Values.OrderBy(x => x.Index).ToList();
            // If any question has no detected option, nothing is changed and the old key stays.
            if (questions.Count == 0 || questions.Any(x => x.OptionResult.Count == 0)) return false;
            // The delete and the inserts share one transaction; if anything fails before Commit,
            // disposing the transaction rolls it back and the old key remains.
            using (var conn = Open())
            using (var tran = conn.BeginTransaction())
            {
                using (var cmd = new MySqlCommand("DELETE FROM answer WHERE SubjectId = @SubjectId", conn, tran))
                {
                    cmd.Parameters.AddWithValue("@SubjectId", token.SubjectId);
                    cmd.ExecuteNonQuery();
                }
                foreach (var question in questions)
                {
                    using (var cmd = new MySqlCommand(
                               "INSERT INTO answer (SubjectId, timu, `Key`, Path) VALUES (@SubjectId, @Timu, @Key, @Path)", conn, tran))
                    {
                        cmd.Parameters.AddWithValue("@SubjectId", token.SubjectId);
                        cmd.Parameters.AddWithValue("@Timu", question.Index);
                        // The key is the selected option labels in ordinal order, e.g. options C
                        // and A give "AC".
                        cmd.Parameters.AddWithValue("@Key", string.Concat(question.OptionResult.Keys.OrderBy(x => x, StringComparer.Ordinal)));
                        cmd.Parameters.AddWithValue("@Path", path ?? "");
                        cmd.ExecuteNonQuery();
                    }
                }
                tran.Commit();
            }
            return true;
        }
        #endregion

        #region 私有
        /// <summary>
        /// 取结果表的一页，列：Id, 文件, 姓名, 考号, AB, 结果, obj_N
        /// </summary>
        private DataTable GetPage(string flag, int pageIndex, int pageSize, out int totalCount, string where)
        {
            var columns = Columns(Table);
            if (columns.Count == 0)
            {
                totalCount = 0;
                return RecordTable("Id", "文件", "姓名", "考号", "AB", "结果");
            }
            // where is wrapped in parentheses, so an OR inside it stays under the flag filter,
            // e.g. WHERE Flag < 0 AND (ExamCode='1' OR ExamCode='2').
            var filter = " WHERE " + flag + (string.IsNullOrWhiteSpace(where) ? "" : " AND (" + where + ")");
            // totalCount counts every matching row, not only the page.
            totalCount = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM `" + Table + "`" + filter));
            // LIMIT takes offset, count: pageIndex 3 and pageSize 20 skip 40 and take 20; a
            // pageIndex of 0 or below clamps the skip to 0.
            return Query("SELECT id AS Id, Path AS 文件, Name AS 姓名, ExamCode AS 考号, AB, ResultMsg AS 结果" +
                         string.Concat(Numbered(columns, "obj_").Select(x => ", " + x)) +
                         " FROM `" + Table + "`" + filter + " ORDER BY id LIMIT @Skip, @Take",
                new MySqlParameter("@Skip", Math.Max(0, (pageIndex - 1) * pageSize)),
                new MySqlParameter("@Take", pageSize));
        }

        /// <summary>
        /// 按 EnterEndFix 的规则核对一份试卷的考号（不在考生名单 -4、特殊考生 -5、已有更早的记录 -3）：
        /// 扫描时最后几份在结束核对之后才识别完，所以录入时先核对一次
        /// </summary>
        private int CodeFlag(string code, int id, out string msg)
        {
            // An empty code gets 0 and no message, as EnterEndFix also ignores empty codes.
            msg = "";
            if (code.Length == 0) return 0;
            // This is 1 only when the project has students and none of them has this code, so an
            // empty student list never gives -4.
            var notStudent = Scalar("SELECT EXISTS (SELECT 1 FROM student WHERE ProjectId = @ProjectId) " +
                                    "AND NOT EXISTS (SELECT 1 FROM student WHERE ProjectId = @ProjectId AND ExamCode = @ExamCode)",
                new MySqlParameter("@ProjectId", token.ProjectId), new MySqlParameter("@ExamCode", code));
            if (Convert.ToInt32(notStudent) == 1)
            {
                msg = MsgNotStudent;
                return -4;
            }
            // Any special_student row of the subject counts, whatever its Flag.
            if (Scalar("SELECT 1 FROM special_student WHERE SubjectId = @SubjectId AND ExamCode = @ExamCode LIMIT 1",
                    new MySqlParameter("@SubjectId", token.SubjectId), new MySqlParameter("@ExamCode", code)) != null)
            {
                msg = MsgSpecial;
                return -5;
            }
            // A new row (id <= 0) is -3 when any normal row has the code; an update is -3 only
            // when a smaller id has it, the same rule as EnterEndFix. E.g. updating id 7 when id 3
            // has the code gives -3; when only id 9 has it, the result is 0.
            if (Scalar("SELECT 1 FROM `" + Table + "` WHERE Flag >= 0 AND ExamCode = @ExamCode AND (@Id <= 0 OR id < @Id) LIMIT 1",
                    new MySqlParameter("@ExamCode", code), new MySqlParameter("@Id", id)) != null)
            {
                msg = MsgRepeated;
                return -3;
            }
            return 0;
        }

        /// <summary>
        /// 写入新记录（id 小于等于 0）或更新记录 id，只写表中存在的列
        /// </summary>
        private void Save(int id, Dictionary<string, object> values)
        {
            // Matching ignores case, so dictionary keys find columns whatever their case.
            var columns = new HashSet<string>(Columns(Table), StringComparer.OrdinalIgnoreCase);
            var names = values.Keys.Where(columns.Contains).ToList();
            // Parameters are numbered by position in names, so @p0, @p1 and so on line up with the
            // column list in both statements.
            var parameters = names.Select((x, i) => new MySqlParameter("@p" + i, values[x])).ToList();
            string sql;
            if (id > 0)
            {
                sql = "UPDATE `" + Table + "` SET " + string.Join(", ", names.Select((x, i) => "`" + x + "` = @p" + i)) +
                      " WHERE id = @Id";
                parameters.Add(new MySqlParameter("@Id", id));
            }
            else
            {
                sql = "INSERT INTO `" + Table + "` (" + string.Join(", ", names.Select(x => "`" + x + "`")) +
                      ") VALUES (" + string.Join(", ", names.Select((x, i) => "@p" + i)) + ")";
            }
            Execute(sql, parameters.ToArray());
        }

        /// <summary>
        /// 把每道主观题的区域（识别后已按定位偏移）裁成 png，文件名 考号_序号_题号.png；返回题号到文件名
        /// </summary>
        private static Dictionary<int, string> CropSubjects(Paper paper, Image<Gray, byte>[] images, string folder, string code)
        {
            var crops = new Dictionary<int, string>();
            var questions = paper.AllSubjectQuestion("A");
            if (questions.Count == 0) return crops;
            // The folder is created even if no area gets cut.
            Directory.CreateDirectory(folder);
            // The order of paper.Pages values is used as the image index; an area belongs to the
            // first page whose Graphs contain its name.
            var pages = paper.Pages.Values.ToList();
            var bitmaps = new Dictionary<int, Bitmap>();
            // A new key on each call gives new file names, so re-cutting a sheet writes new files
            // instead of overwriting, e.g. code_key_5.png for question 5.
            var key = Guid.NewGuid().ToString("N");
            try
            {
                foreach (var question in questions.Values.OrderBy(x => x.Index))
                {
                    var parts = new List<Bitmap>();
                    foreach (var graph in question.Rect.Values)
                    {
                        var pageIndex = pages.FindIndex(x => x.Graphs.ContainsKey(graph.Name));
                        // Areas on pages with no supplied image are skipped.
                        if (pageIndex < 0 || pageIndex >= images.Length) continue;
                        // Each page is converted to a Bitmap once and reused for all questions;
                        // the finally block disposes all of them.
                        if (!bitmaps.ContainsKey(pageIndex)) bitmaps[pageIndex] = images[pageIndex].ToBitmap();
                        var page = bitmaps[pageIndex];
                        // The area is clipped to the page, and an area fully outside the page is
                        // skipped.
                        var rect = Rectangle.Intersect(graph.Rectangle, new Rectangle(Point.Empty, page.Size));
                        if (rect.Width <= 0 || rect.Height <= 0) continue;
                        parts.Add(page.Clone(rect, page.PixelFormat));
                    }
                    if (parts.Count == 0) continue;
                    var name = string.Format("{0}_{1}_{2}.png", code, key, question.Index);
                    // Several areas of one question are stacked top to bottom into one picture.
                    using (var crop = new Bitmap(parts.Max(x => x.Width), parts.Sum(x => x.Height)))
                    {
                        using (var g = Graphics.FromImage(crop))
                        {
                            g.Clear(Color.White);
                            var y = 0;
                            foreach (var part in parts)
                            {
                                g.DrawImage(part, 0, y, part.Width, part.Height);
                                y += part.Height;
                                part.Dispose();
                            }
                        }
                        // Through a stream, so that MONO_IOMAP maps the form's backslash folder.
                        using (var stream = File.Create(Path.Combine(folder, name)))
                            crop.Save(stream, ImageFormat.Png);
                    }
                    // A question with no usable area gets no entry, so its sub_ column keeps its
                    // default on insert or its old value on update.
                    crops[question.Index] = name;
                }
            }
            finally
            {
                foreach (var bitmap in bitmaps.Values) bitmap.Dispose();
            }
            return crops;
        }

        /// <summary>
        /// 以 prefix 开头的列，按题号排序
        /// </summary>
        private static List<string> Numbered(List<string> columns, string prefix)
        {
            // The suffix is parsed as a number, so obj_10 sorts after obj_9 and not after obj_1; a
            // prefixed column without a numeric suffix throws.
            return columns.Where(x => x.StartsWith(prefix))
                .OrderBy(x => int.Parse(x.Substring(prefix.Length)))
                .ToList();
        }

        private static DataTable RecordTable(params string[] columns)
        {
            var data = new DataTable();
            foreach (var column in columns) data.Columns.Add(column);
            return data;
        }

        /// <summary>
        /// 表的列名（按表中顺序）；表不存在时为空
        /// </summary>
        private static List<string> Columns(string table)
        {
            // DATABASE() limits the search to the connection's schema; no rows means an empty
            // list, which callers treat as a missing table.
            return Query("SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() " +
                         "AND TABLE_NAME = @Table ORDER BY ORDINAL_POSITION", new MySqlParameter("@Table", table))
                .Rows.Cast<DataRow>().Select(x => x[0].ToString()).ToList();
        }

        private static MySqlConnection Open()
        {
            // The caller disposes the connection; each helper below opens its own, so separate
            // calls share no transaction.
            var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Scan"].ConnectionString);
            conn.Open();
            return conn;
        }

        private static DataTable Query(string sql, params MySqlParameter[] parameters)
        {
            using (var conn = Open())
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                var data = new DataTable();
                new MySqlDataAdapter(cmd).Fill(data);
                return data;
            }
        }

        private static object Scalar(string sql, params MySqlParameter[] parameters)
        {
            using (var conn = Open())
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteScalar();
            }
        }

        private static int Execute(string sql, params MySqlParameter[] parameters)
        {
            using (var conn = Open())
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
