// Stand-in for SQL Server: the System.Data.SqlClient members this project calls, storing the
// data in the SQLite database file that "Data Source=" names. See README.md.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public SqlConnection(string connectionString)
        {
            var settings = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = (string)settings["Data Source"] }.ToString());
        }

        public ConnectionState State => Inner.State;

        public void Open()
        {
            Inner.Open();
            TSql.CreateCatalog(this);
        }

        public SqlTransaction BeginTransaction()
        {
            return new SqlTransaction(Inner.BeginTransaction());
        }

        public void Dispose() => Inner.Dispose();
    }

    public sealed class SqlTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal SqlTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Rollback() => Inner.Rollback();
    }
}
