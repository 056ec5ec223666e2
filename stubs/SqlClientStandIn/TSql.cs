// Stand-in for SQL Server: see SqlConnection.cs. The T-SQL this project sends, turned into
// SQLite, and SQL Server's catalog and value conversions.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        /// <summary>
        /// The part of SQL Server's catalog that the table types need. sys.columns here holds the
        /// columns of the table types, with their declared types.
        /// </summary>
        internal static void CreateCatalog(SqlConnection connection)
        {
            using (var command = connection.Inner.CreateCommand())
            {
                command.CommandText = @"CREATE TABLE IF NOT EXISTS ""sys.schemas"" (schema_id INTEGER PRIMARY KEY, name nvarchar(128) NOT NULL UNIQUE);
                    CREATE TABLE IF NOT EXISTS ""sys.table_types"" (type_table_object_id INTEGER PRIMARY KEY, name nvarchar(128) NOT NULL, schema_id int NOT NULL, UNIQUE (schema_id, name));
                    CREATE TABLE IF NOT EXISTS ""sys.columns"" (object_id int NOT NULL, column_id int NOT NULL, name nvarchar(128) NOT NULL, type_name nvarchar(128) NOT NULL);";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Quotes T-SQL names as SQLite names: [schema].[name] and sys.name become one name
        /// "schema.name", [name] becomes "name".
        /// </summary>
        internal static string Translate(string sql, IEnumerable<string> tableParameters)
        {
            sql = Regex.Replace(sql, @"--[^\n]*", "");
            sql = Regex.Replace(sql, @"\[([^\]]+)\]\.\[([^\]]+)\]", "\"$1.$2\"");
            sql = Regex.Replace(sql, @"\[([^\]]+)\]", "\"$1\"");
            sql = Regex.Replace(sql, @"(?<![""\w])sys\.(\w+)", "\"sys.$1\"");
            foreach (var parameter in tableParameters)
            {
                // A table-valued parameter is read from its temporary table.
                sql = Regex.Replace(sql, $@"(?<![""\w]){parameter}\b", TemporaryTable(parameter));
            }
            // UPDATE a SET a.x = ... FROM t a INNER JOIN s b ON ... → UPDATE t AS a SET x = ... FROM s AS b WHERE ...
            var update = Regex.Match(sql, @"^\s*UPDATE\s+(\w+)\s+SET\s+(.*?)\s+FROM\s+(\S+)\s+\1\s+INNER\s+JOIN\s+(\S+)\s+(\w+)\s+ON\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (update.Success)
            {
                var alias = update.Groups[1].Value;
                var assignments = Regex.Replace(update.Groups[2].Value, $@"(^|,\s*){alias}\.", "$1");
                return $"UPDATE {update.Groups[3].Value} AS {alias} SET {assignments} FROM {update.Groups[4].Value} AS {update.Groups[5].Value} WHERE {update.Groups[6].Value}";
            }
            // DELETE a FROM t a INNER JOIN ... → DELETE FROM t WHERE rowid IN (SELECT a.rowid FROM t a INNER JOIN ...)
            var delete = Regex.Match(sql, @"^\s*DELETE\s+(\w+)\s+FROM\s+(\S+)\s+\1\s+(INNER\s+JOIN\s+.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (delete.Success)
            {
                var alias = delete.Groups[1].Value;
                var table = delete.Groups[2].Value;
                return $"DELETE FROM {table} WHERE rowid IN (SELECT {alias}.rowid FROM {table} {alias} {delete.Groups[3].Value})";
            }
            return sql;
        }

        /// <summary>
        /// Runs CREATE SCHEMA and CREATE TYPE ... AS TABLE on the catalog; false for any other
        /// statement.
        /// </summary>
        internal static bool RunCatalogStatement(SqlCommand command, string sql)
        {
            var schema = Regex.Match(sql, @"^\s*CREATE\s+SCHEMA\s+""([^""]+)""\s*;?\s*$", RegexOptions.IgnoreCase);
            if (schema.Success)
            {
                Execute(command, @"INSERT INTO ""sys.schemas"" (name) VALUES (@name)", ("@name", schema.Groups[1].Value));
                return true;
            }
            var type = Regex.Match(sql, @"^\s*CREATE\s+TYPE\s+""([^"".]+)\.([^""]+)""\s+AS\s+TABLE\s*\((.*)\)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!type.Success)
            {
                return false;
            }
            var schemaId = Execute(command, @"SELECT schema_id FROM ""sys.schemas"" WHERE name = @name", ("@name", type.Groups[1].Value));
            if (schemaId == null)
            {
                throw new Exception($"Cannot find the schema \"{type.Groups[1].Value}\".");
            }
            Execute(command, @"INSERT INTO ""sys.table_types"" (name, schema_id) VALUES (@name, @schema)", ("@name", type.Groups[2].Value), ("@schema", schemaId));
            var objectId = Execute(command, "SELECT last_insert_rowid()");
            // Column definitions are split at the commas outside parentheses, as in decimal(18,2).
            var definitions = Regex.Split(type.Groups[3].Value, @",(?![^(]*\))");
            for (var i = 0; i < definitions.Length; i++)
            {
                var column = Regex.Match(definitions[i], @"^\s*""([^""]+)""\s+(\w+(\s*\([^)]*\))?)", RegexOptions.Singleline);
                Execute(command, @"INSERT INTO ""sys.columns"" (object_id, column_id, name, type_name) VALUES (@object, @id, @name, @type)",
                    ("@object", objectId), ("@id", i + 1), ("@name", column.Groups[1].Value), ("@type", Regex.Replace(column.Groups[2].Value, @"\s+", "").ToLowerInvariant()));
            }
            return true;
        }

        /// <summary>
        /// Fills the temporary table of a Structured parameter with its DataTable's rows, matched
        /// to the table type's columns by position and converted to their types.
        /// </summary>
        internal static void LoadTableParameter(SqlCommand command, SqlParameter parameter)
        {
            var name = parameter.TypeName.Split(new[] { '.' }, 2);
            var columns = new List<(string Name, string Type)>();
            using (var select = command.NewCommand(@"SELECT c.name, c.type_name FROM ""sys.columns"" c
                    INNER JOIN ""sys.table_types"" tt ON c.object_id = tt.type_table_object_id
                    INNER JOIN ""sys.schemas"" s ON tt.schema_id = s.schema_id
                    WHERE s.name = @schema AND tt.name = @name ORDER BY c.column_id"))
            {
                select.Parameters.AddWithValue("@schema", name[0]);
                select.Parameters.AddWithValue("@name", name[1]);
                using (var reader = select.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add((reader.GetString(0), reader.GetString(1)));
                    }
                }
            }
            if (columns.Count == 0)
            {
                throw new Exception($"Column, parameter, or variable {parameter.ParameterName}. : Cannot find data type {parameter.TypeName}.");
            }
            var table = TemporaryTable(parameter.ParameterName);
            DropTableParameter(command, parameter);
            Execute(command, $"CREATE TABLE {table} ({string.Join(", ", columns.Select(c => $"\"{c.Name}\" {c.Type}"))})");
            var rows = (DataTable)parameter.Value;
            using (var insert = command.NewCommand($"INSERT INTO {table} VALUES ({string.Join(", ", columns.Select((c, i) => "@p" + i))})"))
            {
                foreach (DataRow row in rows.Rows)
                {
                    insert.Parameters.Clear();
                    for (var i = 0; i < columns.Count; i++)
                    {
                        insert.Parameters.AddWithValue("@p" + i, ToStore(row[i], columns[i].Type));
                    }
                    insert.ExecuteNonQuery();
                }
            }
        }

        internal static void DropTableParameter(SqlCommand command, SqlParameter parameter)
        {
            Execute(command, $"DROP TABLE IF EXISTS {TemporaryTable(parameter.ParameterName)}");
        }

        /// <summary>
        /// The temporary table that holds a table-valued parameter's rows while its command runs.
        /// </summary>
        private static string TemporaryTable(string parameterName) => $"temp.\"{parameterName}\"";

        /// <summary>
        /// The CLR type that SqlClient returns for a column of this SQL Server type.
        /// </summary>
        internal static Type ClrType(string sqlType)
        {
            var type = sqlType.ToLowerInvariant();
            if (type == "int") return typeof(int);
            if (type == "bigint" || type == "integer") return typeof(long);
            if (type == "bit") return typeof(bool);
            if (type.StartsWith("decimal") || type.StartsWith("numeric")) return typeof(decimal);
            if (type.StartsWith("date")) return typeof(DateTime);
            return typeof(string);
        }

        /// <summary>
        /// Converts a value to the column's SQL Server type as SQL Server converts it, then to the
        /// form it is kept in SQLite.
        /// </summary>
        private static object ToStore(object value, string sqlType)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            var type = ClrType(sqlType);
            var text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (type == typeof(bool))
            {
                if (text.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                if (text.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                return decimal.Parse(text, CultureInfo.InvariantCulture) != 0 ? 1L : 0L;
            }
            if (type == typeof(int) || type == typeof(long)) return long.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(decimal)) return ToScale(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), sqlType).ToString(CultureInfo.InvariantCulture);
            if (type == typeof(DateTime))
            {
                var date = value is DateTime d ? d : DateTime.Parse(text, CultureInfo.InvariantCulture);
                return (sqlType == "date" ? date.Date : date).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A value read from SQLite, as SqlClient returns a column of this SQL Server type. Decimals
        /// were rounded to their scale on the way in; the scale itself is not kept.
        /// </summary>
        internal static object FromStore(object value, string sqlType)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            var type = ClrType(sqlType);
            if (type == typeof(bool)) return Convert.ToInt64(value) != 0;
            if (type == typeof(DateTime)) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds to the scale of decimal(p,s), as SQL Server does.
        /// </summary>
        private static decimal ToScale(decimal value, string sqlType)
        {
            var scale = Regex.Match(sqlType, @",\s*(\d+)\)");
            return Math.Round(value, scale.Success ? int.Parse(scale.Groups[1].Value) : 0, MidpointRounding.AwayFromZero);
        }

        private static object Execute(SqlCommand command, string sql, params (string Name, object Value)[] parameters)
        {
            using (var run = command.NewCommand(sql))
            {
                foreach (var parameter in parameters) run.Parameters.AddWithValue(parameter.Name, parameter.Value);
                return run.ExecuteScalar();
            }
        }
    }
}
