/*
 * Gives tests a private database. Each instance opens a connection to a new temporary file, runs
 * the schema script on it, and exposes that connection and an optional transaction through
 * IDatabaseConnection; Query reads rows back for assertions, and Dispose closes the connection and
 * deletes the file.
 */
extern alias StandIn;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FireFormInterfaces;
using StandIn::System.Data.SqlClient;

namespace FireForm.Tests
{
    /// <summary>
    /// A new database file with the schema script run, batch by batch, as a host would run it.
    /// </summary>
    sealed class TestDatabase : IDisposable, IDatabaseConnection
    {
        /// <summary>
        /// A GUID file name gives each instance its own file, so tests do not see each other's
        /// tables or rows.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public TestDatabase()
        {
            SqlConnection = new SqlConnection("Data Source=" + _file);
            SqlConnection.Open();
            var script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Forms2026", "_1098_Schema.sql"));
            // GO separates batches but is not SQL itself, so the script is split on lines holding
            // only GO (Multiline anchors ^ and $ at each line). Blank pieces are skipped, and each
            // batch runs in order.
            foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
            {
                using (var command = new SqlCommand { Connection = SqlConnection, CommandText = batch })
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public SqlConnection SqlConnection { get; }
        /// <summary>
        /// This is null until a caller sets it; Query and anything reading Transaction then run
        /// inside it.
        /// </summary>
        public SqlTransaction SqlTransaction { get; set; }
        public object Connection => SqlConnection;
        public object Transaction => SqlTransaction;

        /// <summary>The rows of a plain query, typed as SqlClient types them.</summary>
        public DataTable Query(string sql)
        {
            using (var command = new SqlCommand { Connection = SqlConnection, Transaction = SqlTransaction, CommandText = sql })
            using (var adapter = new SqlDataAdapter(command))
            {
                var data = new DataSet();
                adapter.Fill(data);
                return data.Tables[0];
            }
        }

        public void Dispose()
        {
            // Closing the connection first releases the file before it is deleted.
            SqlConnection.Dispose();
            File.Delete(_file);
        }
    }
}
