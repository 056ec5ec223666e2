// Stand-in for SQL Server: see SqlConnection.cs.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : IDisposable
    {
        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public string CommandText { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public int ExecuteNonQuery()
        {
            return Run(command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs the statement as SQL Server would: catalog statements on the stand-in's catalog,
        /// the rest as SQLite text, with each table-valued parameter loaded into a temporary table.
        /// </summary>
        internal T Run<T>(Func<SqliteCommand, T> execute)
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                // The stand-in holds no stored procedures.
                throw new Exception($"Could not find stored procedure '{CommandText}'.");
            }
            var tables = Parameters.Items.Where(p => p.SqlDbType == SqlDbType.Structured).ToList();
            var text = TSql.Translate(CommandText, tables.Select(p => p.ParameterName));
            if (TSql.RunCatalogStatement(this, text))
            {
                // A catalog statement returns default(T) here, so ExecuteNonQuery gives 0, while
                // SqlClient returns -1 for statements other than INSERT, UPDATE and DELETE.
                return default(T);
            }
            try
            {
                foreach (var table in tables)
                {
                    TSql.LoadTableParameter(this, table);
                }
                using (var command = NewCommand(text))
                {
                    foreach (var parameter in Parameters.Items.Except(tables))
                    {
                        // SqlClient takes parameter names with or without the leading "@".
                        command.Parameters.AddWithValue("@" + parameter.ParameterName.TrimStart('@'), parameter.Value ?? DBNull.Value);
                    }
                    return execute(command);
                }
            }
            finally
            {
                foreach (var table in tables)
                {
                    TSql.DropTableParameter(this, table);
                }
            }
        }

        internal SqliteCommand NewCommand(string text)
        {
            var command = Connection.Inner.CreateCommand();
            command.Transaction = Transaction?.Inner;
            command.CommandText = text;
            return command;
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlParameter
    {
        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public string ParameterName { get; }
        public SqlDbType SqlDbType { get; }
        public object Value { get; set; }
        /// <summary>The table type of a Structured parameter, as "schema.name".</summary>
        public string TypeName { get; set; }
    }

    public sealed class SqlParameterCollection
    {
        internal readonly List<SqlParameter> Items = new List<SqlParameter>();

        public SqlParameter Add(SqlParameter parameter)
        {
            Items.Add(parameter);
            return parameter;
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            // The type is fixed as Variant here, unlike SqlClient, whose AddWithValue infers the
            // SqlDbType from the value.
            return Add(new SqlParameter(parameterName, SqlDbType.Variant) { Value = value });
        }
    }

    public sealed class SqlDataAdapter : IDisposable
    {
        private readonly SqlCommand _command;

        public SqlDataAdapter(SqlCommand command)
        {
            _command = command;
        }

        /// <summary>
        /// Adds one table a result set, named Table, Table1, ..., with columns of the CLR types
        /// SqlClient gives the SQL Server types. Returns the number of rows read.
        /// </summary>
        public int Fill(DataSet dataSet)
        {
            return _command.Run(command =>
            {
                var rows = 0;
                using (var reader = command.ExecuteReader())
                {
                    do
                    {
                        var table = dataSet.Tables.Add(dataSet.Tables.Count == 0 ? "Table" : "Table" + dataSet.Tables.Count);
                        var types = Enumerable.Range(0, reader.FieldCount).Select(reader.GetDataTypeName).ToList();
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            table.Columns.Add(reader.GetName(i), TSql.ClrType(types[i]));
                        }
                        while (reader.Read())
                        {
                            table.Rows.Add(types.Select((type, i) => TSql.FromStore(reader.GetValue(i), type)).ToArray());
                            rows++;
                        }
                    } while (reader.NextResult());
                }
                return rows;
            });
        }

        public void Dispose()
        {
        }
    }
}
