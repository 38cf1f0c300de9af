/*
 * Reads the single settings row of client_parameter through the "Scan" connection and turns
 * AutoStudentInfo into a bool.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>The client's settings.</summary>
    public class ParameterDal
    {
        private readonly Token token;

        public ParameterDal(Token token)
        {
            this.token = token;
        }

        /// <summary>
        /// 客户端设置（client_parameter 的 Id 1 行）
        /// </summary>
        public Parameter GetParameter()
        {
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Scan"].ConnectionString))
            using (var cmd = new MySqlCommand("SELECT AutoStudentInfo FROM client_parameter WHERE Id = 1", conn))
            {
                conn.Open();
                var value = cmd.ExecuteScalar();
                // A missing row or NULL reads as false; any nonzero value reads as true, e.g. 2
                // gives true.
                return new Parameter { AutoStudentInfo = value != null && value != DBNull.Value && Convert.ToInt32(value) != 0 };
            }
        }
    }
}
