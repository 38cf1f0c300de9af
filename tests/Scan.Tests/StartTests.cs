/*
 * Two helpers wrap external state: Server runs SQL on the database named by the "Server"
 * connection string, and Find looks up a form control by name. The single test seeds a project and
 * subject, fills in and submits the login form, and then opens the main window with the token the
 * login produced. Both windows are real WinForms forms, so each Show is followed by
 * Application.DoEvents before its controls are read.
 */
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using Scan.UI;
using Xunit;

// The tests open WinForms windows and share one database: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scan.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The whole string goes to one ExecuteNonQuery, so several ';'-separated statements run as
        /// one batch on one connection.
        /// </summary>
        private static void Server(string sql)
        {
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Server"].ConnectionString))
            {
                conn.Open();
                new MySqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Find searches nested containers too; Single throws if the name matches no control or
        /// more than one.
        /// </summary>
        private static T Find<T>(System.Windows.Forms.Control form, string name) where T : System.Windows.Forms.Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void LoginBuildsTheTokenAndOpensTheMainWindow()
        {
            // Deleting ids 921 and 9201 before inserting them lets the test run again against the
            // same database without key clashes.
            Server("DELETE FROM subject WHERE ProjectId = 921; DELETE FROM project WHERE Id = 921; " +
                   "INSERT INTO project VALUES (921, '启动测试'); INSERT INTO subject VALUES (9201, 921, '物理');");
            using (var login = new FormLogin())
            {
                login.Show();
                Application.DoEvents();
                Find<TextBox>(login, "tbxName").Text = "tester";
                // SelectedValue is set by the seeded ids, so the combo boxes must already be bound
                // to the rows inserted above.
                Find<ComboBox>(login, "cbxProject").SelectedValue = 921;
                Find<ComboBox>(login, "cbxSubject").SelectedValue = 9201;
                Find<Button>(login, "btnOK").PerformClick();

                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.Equal(9201, login.Token.SubjectId);
                Assert.Equal("物理", login.Token.SubjectName);
                using (var main = new FormMain(login.Token))
                {
                    main.Show();
                    Application.DoEvents();
                    // Single requires the main window to have exactly one top-level Label, and
                    // that label must show the subject name.
                    Assert.Contains("物理", main.Controls.OfType<Label>().Single().Text);
                }
            }
        }
    }
}
