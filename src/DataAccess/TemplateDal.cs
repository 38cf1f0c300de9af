/*
 * Reads and writes a subject's template row in the database named "Scan", and reads subject names
 * from the one named "Server". Page images are stored in the Image column as Base64 strings joined
 * by ';'. The layout JSON, the recognition parameters as JSON and the question counts are stored
 * in other columns. SaveImg and UpdateContext each upsert only their own columns, so either can
 * create the row first. GetTemplate and UpdateTemplate move a whole row by subject id for export
 * and import, and every query opens a new connection through Query, Scalar or Execute.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using MySqlConnector;
using Newtonsoft.Json;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Template storage of the token's subject (local database).</summary>
    public class TemplateDal
    {
        /// <summary>Template columns that export and import carry (Id and SubjectId excepted).</summary>
        private static readonly string[] TemplateColumns =
        {
            "Image", "Context", "Count", "Width", "Height", "Path", "Parameter", "ObjectiveCount", "SubjectiveCount"
        };

        private readonly Token token;

        public TemplateDal(Token token)
        {
            this.token = token;
        }

        /// <summary>
        /// 当前科目的模板；没有记录时返回空模板（Image 为 null，Context 为 ""）
        /// </summary>
        public Template GetModel()
        {
            var data = GetTemplate(token.SubjectId);
            // These values are what the caller gets when the subject has no row yet. Fields not
            // set here keep the defaults of Template.
            var template = new Template { SubjectId = token.SubjectId, Context = "", Path = "" };
            if (data.Rows.Count == 0) return template;
            var row = data.Rows[0];
            template.Id = Convert.ToInt32(row["Id"]);
            template.Image = row["Image"] == DBNull.Value ? null : row["Image"].ToString();
            template.Context = row["Context"] == DBNull.Value ? "" : row["Context"].ToString();
            // Count, Width and Height must be non-null, because Convert.ToInt32 throws on DBNull.
            // Path is different: DBNull.ToString() gives "".
            template.Count = Convert.ToInt32(row["Count"]);
            template.Size = new Size(Convert.ToInt32(row["Width"]), Convert.ToInt32(row["Height"]));
            template.Path = row["Path"].ToString();
            return template;
        }

        /// <summary>
        /// 模板的识别参数；未保存过时返回默认参数
        /// </summary>
        public Parameter GetTemplateParameter()
        {
            var value = Scalar("Scan", "SELECT Parameter FROM template WHERE SubjectId = @SubjectId",
                new MySqlParameter("@SubjectId", token.SubjectId));
            // A null value means there is no row, DBNull means the column is null, and "" means
            // the column is empty. All three fall back to default parameters.
            if (value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString())) return new Parameter();
            // The JSON text "null" deserializes to null, hence the second fallback.
            return JsonConvert.DeserializeObject<Parameter>(value.ToString()) ?? new Parameter();
        }

        /// <summary>
        /// 项目的科目列表（Id, Name），第一项为 Id 0 的“请选择科目”
        /// </summary>
        public DataTable SubjectInfoWithDefault()
        {
            var data = new DataTable();
            data.Columns.Add("Id", typeof(int));
            data.Columns.Add("Name", typeof(string));
            // The placeholder with Id 0 sits at index 0, which lets FormLogin reject "no subject
            // chosen" by checking SelectedIndex <= 0.
            data.Rows.Add(0, "请选择科目");
            // Subjects come from the "Server" database, unlike the template, which comes from
            // "Scan".
            var subjects = Query("Server", "SELECT Id, Name FROM subject WHERE ProjectId = @ProjectId ORDER BY Id",
                new MySqlParameter("@ProjectId", token.ProjectId));
            foreach (DataRow row in subjects.Rows)
            {
                data.Rows.Add(Convert.ToInt32(row["Id"]), row["Name"].ToString());
            }
            return data;
        }

        /// <summary>
        /// 替换第 pageIndex 页的图像（Base64），没有模板记录时新建
        /// </summary>
        public void SaveImg(int pageIndex, string base64)
        {
            var value = Scalar("Scan", "SELECT Image FROM template WHERE SubjectId = @SubjectId",
                new MySqlParameter("@SubjectId", token.SubjectId));
            var pages = value == null || value == DBNull.Value || value.ToString().Length == 0
                ? new List<string>()
                : value.ToString().Split(';').ToList();
            while (pages.Count <= pageIndex) pages.Add("");
            pages[pageIndex] = base64;
            // The update branch fires only when SubjectId collides on a unique key. GREATEST keeps
            // Count from shrinking: replacing page 0 of a 4-page template still sends Count 1, but
            // 4 is kept.
            Execute("INSERT INTO template (SubjectId, Image, `Count`) VALUES (@SubjectId, @Image, @Count) " +
                    "ON DUPLICATE KEY UPDATE Image = VALUES(Image), `Count` = GREATEST(`Count`, VALUES(`Count`))",
                new MySqlParameter("@SubjectId", token.SubjectId),
                new MySqlParameter("@Image", string.Join(";", pages)),
                new MySqlParameter("@Count", pages.Count));
        }

        /// <summary>
        /// 保存模板定义（Paper JSON）、识别参数和题目数量
        /// </summary>
        public void UpdateContext(string context, Parameter parameter, int objectiveCount, int subjectiveCount)
        {
            // Image and Count are left untouched, and a null parameter is stored as the JSON of a
            // default Parameter.
            Execute("INSERT INTO template (SubjectId, Context, Parameter, ObjectiveCount, SubjectiveCount) " +
                    "VALUES (@SubjectId, @Context, @Parameter, @ObjectiveCount, @SubjectiveCount) " +
                    "ON DUPLICATE KEY UPDATE Context = VALUES(Context), Parameter = VALUES(Parameter), " +
                    "ObjectiveCount = VALUES(ObjectiveCount), SubjectiveCount = VALUES(SubjectiveCount)",
                new MySqlParameter("@SubjectId", token.SubjectId),
                new MySqlParameter("@Context", context),
                new MySqlParameter("@Parameter", JsonConvert.SerializeObject(parameter ?? new Parameter())),
                new MySqlParameter("@ObjectiveCount", objectiveCount),
                new MySqlParameter("@SubjectiveCount", subjectiveCount));
        }

        /// <summary>
        /// 科目的模板记录（导出用）
        /// </summary>
        public DataTable GetTemplate(int subjectId)
        {
            // SELECT * also returns Id and SubjectId. UpdateTemplate ignores both, because it
            // works only from TemplateColumns.
            return Query("Scan", "SELECT * FROM template WHERE SubjectId = @SubjectId",
                new MySqlParameter("@SubjectId", subjectId));
        }

        /// <summary>
        /// 用表的第一行新建或更新科目的模板（导入用），成功返回 1；空值的列不改
        /// </summary>
        public int UpdateTemplate(int subjectId, DataTable data)
        {
            // Returns 0 on a null or empty table and writes nothing.
            if (data == null || data.Rows.Count == 0) return 0;
            var row = data.Rows[0];
            // Only whitelisted names reach the SQL text, so columns of the imported table outside
            // TemplateColumns, and null cells, are skipped and keep their stored values.
            var columns = TemplateColumns
                .Where(x => data.Columns.Contains(x) && row[x] != DBNull.Value && row[x] != null)
                .ToList();
            var parameters = new List<MySqlParameter> { new MySqlParameter("@SubjectId", subjectId) };
            parameters.AddRange(columns.Select(x => new MySqlParameter("@" + x, row[x])));
            // With Image and Context present, this builds "INSERT INTO template (SubjectId,
            // `Image`, `Context`) VALUES (@SubjectId, @Image, @Context)".
            var sql = "INSERT INTO template (SubjectId" + string.Concat(columns.Select(x => ", `" + x + "`")) +
                      ") VALUES (@SubjectId" + string.Concat(columns.Select(x => ", @" + x)) + ")";
            // With no usable columns, "SubjectId = SubjectId" is a no-op update, so an existing
            // row is left as it was instead of failing on the duplicate key.
            sql += columns.Count == 0
                ? " ON DUPLICATE KEY UPDATE SubjectId = SubjectId"
                : " ON DUPLICATE KEY UPDATE " + string.Join(", ", columns.Select(x => "`" + x + "` = VALUES(`" + x + "`)"));
            Execute(sql, parameters.ToArray());
            // Returns 1 whether the row was inserted, updated or left unchanged.
            return 1;
        }

        /// <summary>
        /// The name must exist in the configuration file, or the indexer returns null and this
        /// throws.
        /// </summary>
        private static string ConnectionString(string name)
        {
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }

        private static DataTable Query(string connection, string sql, params MySqlParameter[] parameters)
        {
            using (var conn = new MySqlConnection(ConnectionString(connection)))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                var data = new DataTable();
                new MySqlDataAdapter(cmd).Fill(data);
                return data;
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row. It returns null when there is
        /// no row and DBNull when that column is null.
        /// </summary>
        private static object Scalar(string connection, string sql, params MySqlParameter[] parameters)
        {
            using (var conn = new MySqlConnection(ConnectionString(connection)))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Every write goes to the "Scan" database.
        /// </summary>
        private static int Execute(string sql, params MySqlParameter[] parameters)
        {
            using (var conn = new MySqlConnection(ConnectionString("Scan")))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
