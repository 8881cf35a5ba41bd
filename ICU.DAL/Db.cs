/*
 * Runs parameterized SQL text against SQL Server: RunSQLCommands executes a statement and reports
 * success as a bool, while RunSQLGet fills and returns a DataTable. Each call opens and disposes
 * its own connection, so the calls share only the connection string.
 */
using System.Data;
using System.Data.SqlClient;

namespace ICU.DAL {

    public static class Db {
        /// <summary>
        /// Read once when the class is first used; the fallback string applies when no "ICU"
        /// connection string is configured.
        /// </summary>
        private static string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ICU"]?.ConnectionString ?? "Data Source=mssql.example;Initial Catalog=app_db;User ID=app_user;Password=<PASSWORD>;";

        public static bool RunSQLCommands(string sql, params SqlParameter[] parameters) {
            using(SqlConnection con = new SqlConnection(ConStr)) {
                using(SqlCommand cmd = new SqlCommand(sql, con)) {
                    try {
                        cmd.CommandType = CommandType.Text;
                        foreach(SqlParameter param in parameters) {
                            cmd.Parameters.Add(param);
                        }
                        con.Open();
                        cmd.ExecuteNonQuery();
                    } catch(SqlException) {
                        // Only SqlException becomes false; other exception types still propagate
                        // to the caller.
                        return false;
                    }
                    return true;
                }
            }
        }

        public static DataTable RunSQLGet(string sql, params SqlParameter[] parameters) {
            DataTable dt = new DataTable();
            using(SqlConnection con = new SqlConnection(ConStr)) {
                using(SqlCommand cmd = new SqlCommand(sql, con)) {
                    cmd.CommandType = CommandType.Text;
                    foreach(SqlParameter param in parameters) {
                        cmd.Parameters.Add(param);
                    }
                    con.Open();
                    using(SqlDataAdapter adapt = new SqlDataAdapter(cmd)) {
                        // Unlike RunSQLCommands, SQL errors here propagate rather than returning
                        // an empty table.
                        adapt.Fill(dt);
                    }
                }
            }
            return dt;
        }
    }
}
