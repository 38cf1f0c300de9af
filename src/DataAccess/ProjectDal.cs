/*
 * Fills a table with the Id and Name of every project from the database behind the "Server"
 * connection string, ordered by Id.
 */
using System.Configuration;
using System.Data;
using MySqlConnector;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Projects of the exam server, for the login window.</summary>
    public class ProjectDal
    {
        private readonly Token token;

        public ProjectDal(Token token)
        {
            this.token = token;
        }

        /// <summary>The server's projects: Id, Name.</summary>
        public DataTable GetProjects()
        {
            var data = new DataTable();
            // Given only a connection string, the adapter opens and closes its own connection
            // during Fill.
            using (var adapter = new MySqlDataAdapter("SELECT Id, Name FROM project ORDER BY Id",
                       ConfigurationManager.ConnectionStrings["Server"].ConnectionString))
            {
                adapter.Fill(data);
            }
            return data;
        }
    }
}
