/*
 * Reads the student roster of the token's project from the database named by the "Scan" connection
 * string. The roster is filtered by a substring of exam code or name and sorted by exam code. Each
 * call opens its own connection and returns a new DataTable.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Student data.</summary>
    public class StudentDal
    {
        private readonly Token token;

        public StudentDal(Token token)
        {
            this.token = token;
        }

        /// <summary>
        /// Local students of the token's project (ExamCode, Name, StudentCode, ClassName, School) whose
        /// exam code or name contains keyword; "" gives all.
        /// </summary>
        public DataTable GetStudents(string keyword)
        {
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Scan"].ConnectionString))
            using (var cmd = new MySqlCommand("SELECT ExamCode, Name, StudentCode, ClassName, School FROM student " +
                                              "WHERE ProjectId=@project AND (ExamCode LIKE @keyword OR Name LIKE @keyword) ORDER BY ExamCode", conn))
            using (var adapter = new MySqlDataAdapter(cmd))
            {
                cmd.Parameters.AddWithValue("@project", token.ProjectId);
                // Wrapping the keyword in % makes LIKE a substring match, so "12" becomes "%12%".
                // A null keyword is treated as "", which gives "%%" and matches every non-null
                // exam code or name.
                cmd.Parameters.AddWithValue("@keyword", "%" + (keyword ?? "") + "%");
                var table = new DataTable();
                // Fill opens and closes the connection itself, so no Open call is needed.
                adapter.Fill(table);
                return table;
            }
        }
    }
}
