/*
 * Reads, inserts, updates and deletes IForm1098 records in the [Forms2026].[1098] table, sending
 * each batch to SQL Server as one table-valued parameter @rows of the user-defined type
 * Forms2026.1098_tbl. Every generated statement, and the DataTable behind @rows, is built from
 * that table type's column list, which is read from the system catalog and cached once non-empty,
 * so a field is written or read only when the type has a column of the same name. SetConnection
 * must be called before any data method. SetEncryptionMethods can route the two TIN fields through
 * caller-supplied encrypt and decrypt functions. Select fills the passed objects in place by
 * matching returned Ids against a per-call Id map, while the write operations only report success
 * or failure through DatabaseOperationResult.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FireFormInterfaces;
using FireFormInterfaces.Forms2026;

namespace FireFormData.Forms2026
{
    /// <summary>
    /// The attributes tag the class with form type 1098 and year 2026. Between calls the instance
    /// keeps the connection, the transaction, the optional crypto functions and an Id lookup map,
    /// so SetConnection has to run before Select, Insert, Update or Delete.
    /// </summary>
    [FormType("1098")]
    [FormYear(2026)]
    [DataOperations]
    public class _1098_DatabaseOperations : IDatabaseOperations
    {
        /// <summary>
        /// Set by SetConnection and null until then, which CheckConnection turns into an exception.
        /// Commands open it when it is closed and leave it open afterwards.
        /// </summary>
        private SqlConnection? _connection;
        /// <summary>
        /// Optional; when non-null, every command built here, including the catalog lookup for
        /// column names, is enlisted in it.
        /// </summary>
        private SqlTransaction? _transaction;
        /// <summary>
        /// When set, TIN values are written encrypted into the __enc columns and the plain columns
        /// are blanked; when null, TINs are written as given.
        /// </summary>
        private Func<string, string>? _encrypt;
        /// <summary>
        /// When set, a TIN read back falls back to decrypting the __enc column whenever the plain
        /// column is null, empty or whitespace; when null, the plain column is used as it is.
        /// </summary>
        private Func<string, string>? _decrypt;

        // Optional encryption functions
        public void SetEncryptionMethods(Func<string, string>? encrypt, Func<string, string>? decrypt)
        {
            // The two functions are independent and either may be null, so writes can encrypt
            // while reads skip decryption, or the reverse. They are read each time a row is built
            // or mapped, so a later call changes how later operations behave.
            _encrypt = encrypt;
            _decrypt = decrypt;
        }

        /// <summary>
        /// Takes the raw connection and transaction from the wrapper and casts them to the SQL
        /// Server client types; a wrapper holding another provider's objects makes the cast throw
        /// InvalidCastException. A null transaction is allowed and leaves commands unenlisted.
        /// </summary>
        public void SetConnection(IDatabaseConnection connection)
        {
            _connection = (SqlConnection?)connection.Connection;
            _transaction = (SqlTransaction?)connection.Transaction;
        }

        public DatabaseOperationResult Select(List<object> dataItems)
        {
            // CheckConnection has to come first, because building the SQL on the next line may
            // query the catalog through _connection.
            CheckConnection();
            var sql = GetSelectSql();
            // The Id map must exist before ExecuteData looks each returned row up in it. Duplicate
            // Ids make ToDictionary throw ArgumentException here, before any SQL runs, and that
            // exception is not caught.
            FillDictionary(ChangeListType(dataItems));
            return ExecuteData(ChangeListType(dataItems), sql);
        }

        /// <summary>
        /// Inserts every IForm1098 item without building the Id map, since an insert reads nothing
        /// back. Below 1000 objects a single command carries the whole list; otherwise the items
        /// are split by ChunkBy(500) and one command runs per group, all on the same connection and
        /// transaction.
        /// </summary>
        public DatabaseOperationResult Insert(List<object> dataItems)
        {
            CheckConnection();
            var sql = GetInsertSql();

            // The threshold counts every passed object, including ones ChangeListType later drops.
            // Worked case: 999 objects take this branch as one INSERT ... SELECT FROM @rows, while
            // 1000 objects fall through to the grouped path.
            if (dataItems.Count < 1000)
            {
                return ExecuteSql(ChangeListType(dataItems), sql, _connection, _transaction);
            }

            // Groups run one after another in the loop below. A failed group does not stop later
            // groups from running, and results are inspected only after every group has finished.
            ConcurrentBag<DatabaseOperationResult> results = new ConcurrentBag<DatabaseOperationResult>();
            var groups = dataItems.ChunkBy(500);
            foreach (var group in groups)
            {
                // Each group is filtered and cast on its own, so non-IForm1098 objects inside a
                // group are dropped just as they are in the single-batch path.
                var result = ExecuteSql(ChangeListType(group), sql, _connection, _transaction);
                results.Add(result);
            }

            // The first failed result found in the bag is returned, carrying that group's
            // exception and SQL. ConcurrentBag keeps no insertion order, so when several groups
            // fail, which failure comes back is not fixed.
            foreach (var databaseOperationResult in results)
            {
                if (!databaseOperationResult.Success)
                {
                    return databaseOperationResult;
                }   
            }

            // With no failures, any one stored result is returned; they all hold the same content,
            // success true with no exception and empty SQL.
            results.TryTake(out var toreturn);
            return toreturn;
        }

        /// <summary>
        /// Overwrites the table-type columns of each existing row whose Id matches an item; Ids
        /// absent from the table are skipped by the inner join. It rebuilds the Id map as Select
        /// does, so duplicate Ids throw before the command is built.
        /// </summary>
        public DatabaseOperationResult Update(List<object> dataItems)
        {
            CheckConnection();
            var sql = GetUpdateSql();
            FillDictionary(ChangeListType(dataItems));
            return ExecuteSql(ChangeListType(dataItems), sql, _connection, _transaction);
        }
        
        public DatabaseOperationResult Delete(List<object> dataItems)
        {
            CheckConnection();
            var sql = GetDeleteSql();
            FillDictionary(ChangeListType(dataItems));
            return ExecuteSql(ChangeListType(dataItems), sql, _connection, _transaction);
        }

        private List<IForm1098> ChangeListType(List<object> objects)
        {
            var type = typeof(IForm1098);
            return objects.Where(q => type.IsAssignableFrom(q.GetType()))
                .Select(q => (IForm1098)q).ToList();
        }

        /// <summary>
        /// Applies the same IForm1098 filter as ChangeListType but returns the original objects
        /// uncast, so the result holds exactly the objects the data methods would act on.
        /// </summary>
        public List<object> ExtractOperableItems(List<object> objects)
        {
            var type = typeof(IForm1098);
            return objects.Where(q => type.IsAssignableFrom(q.GetType()))
                .ToList();
        }
        
        /// <summary>
        /// Every public data method runs this guard first. It checks only that SetConnection stored
        /// a connection, not that the connection is open, since the command helpers open it on
        /// demand.
        /// </summary>
        private void CheckConnection()
        {
            if (_connection == null)
            {
                throw new Exception("SetConnection must be called before other methods");
            }
        }

        /// <summary>
        /// Empties the current Id map before FillDictionary puts in the map for the next batch.
        /// </summary>
        private void ClearDictionaries()
        {
            _IdDataObjectDict.Clear();
        }

        /// <summary>
        /// Replaces the Id map with one built from the current batch, so lookups in ExecuteData see
        /// only the objects of the latest call. Example: items with Ids 7 and 9 give a map of 7 to
        /// the first item and 9 to the second; a returned row with Id 8 would not be found.
        /// </summary>
        private void FillDictionary(List<IForm1098> dataItems)
        {
            ClearDictionaries();
            _IdDataObjectDict = dataItems.ToDictionary(x => x.Id, x=> x);
        }

        #region Data Operations
        private DatabaseOperationResult ExecuteData(List<IForm1098> dataItems, string sql)
        {
            // Only the Closed state triggers Open; nothing here closes the connection again, so it
            // stays open for later commands.
            if (_connection.State == ConnectionState.Closed)
            {
                _connection.Open();
            }

            using (var command = new SqlCommand())
            {
                // SqlClient rejects a command run on a connection that has a pending local
                // transaction unless the command is enlisted in it, so the stored transaction is
                // attached whenever one exists.
                if (_transaction != null)
                {
                    command.Transaction = _transaction;
                }
                command.Connection = _connection;
                command.CommandType = CommandType.Text;
                command.CommandText = sql;
                var dataTable = GetDataIntoTableValue(dataItems);
                // The name must match @rows in the generated SQL, and TypeName must name the
                // user-defined table type whose columns shaped the DataTable.
                var sqlparm = new SqlParameter("@rows", SqlDbType.Structured);
                sqlparm.Value = dataTable;
                sqlparm.TypeName = "Forms2026.1098_tbl";
                command.Parameters.Add(sqlparm);
                try
                {
                    using (var sda = new SqlDataAdapter(command))
                    {
                        DataSet ds = new DataSet();
                        // Only the first result table is used, which is the one produced by the
                        // single SELECT statement.
                        sda.Fill(ds);
                        var data = ds.Tables[0];
                        foreach (DataRow row in data.Rows)
                        {
                            var dataObject = FindDataObjectUsingDataRow(row);
                            // Every returned row comes from the join with @rows, so an unknown Id
                            // means the map and the parameter disagree. Throwing here sends
                            // control to the catch below, which reports failure.
                            if (dataObject == null)
                            {
                                throw new Exception("Value not found when mapping results");
                            }

                            // The object's fields are overwritten in place, so the caller sees the
                            // loaded values through its own references.
                            FillObjectFromDataRow(row, dataObject);
                        }
                    }

                    // Success is returned even when the join produced no rows.
                    return new DatabaseOperationResult(true, null, "");
                }
                catch (Exception e)
                {
                    // The exception is not rethrown; it travels in the result together with the
                    // SQL text.
                    return new DatabaseOperationResult(false, e, sql);
                }
            }
        }

        /// <summary>
        /// Reads Id as a boxed long, so the cast throws InvalidCastException if the table's Id
        /// column does not come back as a 64-bit integer or is NULL. Returns null when the Id is
        /// not in the current map.
        /// </summary>
        private IForm1098? FindDataObjectUsingDataRow(DataRow row)
        {
            long id = (long)row["Id"];
            if (_IdDataObjectDict.ContainsKey(id))
            {
                return _IdDataObjectDict[id];
            }
            return null;
        }

        /// <summary>
        /// Copies a returned row into the object, field by field, but only for fields whose name is
        /// a column of the table type. These are the same columns GetSelectSql selected. For the
        /// string and nullable types used here, Field&lt;T&gt; maps a NULL column to null.
        /// </summary>
        private void FillObjectFromDataRow(DataRow row, IForm1098? dataObject)
        {
            // The same cached list as the SELECT builder uses, so every column read below was also
            // selected, and no query runs after the first call.
            var columnNames = GetTableParameterColumnNames("Forms2026", "1098_tbl");
            HashSet<string> columnNamesHash = new HashSet<string>();
            foreach (var columnName in columnNames)
            {
                columnNamesHash.Add(columnName);
            }
            // Id is written back from the row and equals the map key used to find this object.
            dataObject.Id = (long)row["Id"];
            #region Assignment of Fields
            // TIN read rule when decrypt is set: a non-blank plain value wins, otherwise the __enc
            // column is decrypted. Example: a row written with encryption holds an empty
            // LENDERS_TIN_ and encrypt(v) in LENDERS_TIN__enc, so this yields decrypt(encrypt(v));
            // a row written without it holds v and an empty __enc, and v is used directly.
            if (columnNamesHash.Contains("LENDERS_TIN_"))
            {
                if (_decrypt != null)
                {
                    if (!string.IsNullOrWhiteSpace(row.Field<string>("LENDERS_TIN_")))
                    {
                        dataObject.LENDERS_TIN_ = row.Field<string>("LENDERS_TIN_");
                    }
                    else
                    {
                        // This branch is also reached when both columns are blank; the decrypt
                        // function then receives the null or empty __enc value, and its return
                        // becomes the property value.
                        dataObject.LENDERS_TIN_ = _decrypt(row.Field<string>("LENDERS_TIN__enc"));
                    }
                }
                else
                {
                    dataObject.LENDERS_TIN_ = row.Field<string>("LENDERS_TIN_");
                }
            }
            // The remaining text fields are copied straight across, and a NULL column sets the
            // property to null.
            if (columnNamesHash.Contains("LENDERS_firstname_"))
            {
                dataObject.LENDERS_firstname_ = row.Field<string>("LENDERS_firstname_");
            }
            if (columnNamesHash.Contains("LENDERS_lastname_"))
            {
                dataObject.LENDERS_lastname_ = row.Field<string>("LENDERS_lastname_");
            }
            if (columnNamesHash.Contains("LENDERS_name1_"))
            {
                dataObject.LENDERS_name1_ = row.Field<string>("LENDERS_name1_");
            }
            if (columnNamesHash.Contains("LENDERS_street_address1_"))
            {
                dataObject.LENDERS_street_address1_ = row.Field<string>("LENDERS_street_address1_");
            }
            if (columnNamesHash.Contains("LENDERS_street_address2_"))
            {
                dataObject.LENDERS_street_address2_ = row.Field<string>("LENDERS_street_address2_");
            }
            if (columnNamesHash.Contains("LENDERS_city_"))
            {
                dataObject.LENDERS_city_ = row.Field<string>("LENDERS_city_");
            }
            if (columnNamesHash.Contains("LENDERS_state_"))
            {
                dataObject.LENDERS_state_ = row.Field<string>("LENDERS_state_");
            }
            if (columnNamesHash.Contains("LENDERS_postal_code_"))
            {
                dataObject.LENDERS_postal_code_ = row.Field<string>("LENDERS_postal_code_");
            }
            if (columnNamesHash.Contains("LENDERS_country_"))
            {
                dataObject.LENDERS_country_ = row.Field<string>("LENDERS_country_");
            }
            if (columnNamesHash.Contains("LENDERS_telephone_number_"))
            {
                dataObject.LENDERS_telephone_number_ = row.Field<string>("LENDERS_telephone_number_");
            }
            if (columnNamesHash.Contains("LENDERS_email_"))
            {
                dataObject.LENDERS_email_ = row.Field<string>("LENDERS_email_");
            }
            if (columnNamesHash.Contains("LENDERS_contact_name_"))
            {
                dataObject.LENDERS_contact_name_ = row.Field<string>("LENDERS_contact_name_");
            }
            // The borrower TIN pair follows the same plain-then-decrypt rule as LENDERS_TIN_.
            if (columnNamesHash.Contains("BORROWERS_TIN_"))
            {
                if (_decrypt != null)
                {
                    if (!string.IsNullOrWhiteSpace(row.Field<string>("BORROWERS_TIN_")))
                    {
                        dataObject.BORROWERS_TIN_ = row.Field<string>("BORROWERS_TIN_");
                    }
                    else
                    {
                        dataObject.BORROWERS_TIN_ = _decrypt(row.Field<string>("BORROWERS_TIN__enc"));
                    }
                }
                else
                {
                    dataObject.BORROWERS_TIN_ = row.Field<string>("BORROWERS_TIN_");
                }
            }
            if (columnNamesHash.Contains("BORROWERS_name1_"))
            {
                dataObject.BORROWERS_name1_ = row.Field<string>("BORROWERS_name1_");
            }
            if (columnNamesHash.Contains("BORROWERS_middle_"))
            {
                dataObject.BORROWERS_middle_ = row.Field<string>("BORROWERS_middle_");
            }
            if (columnNamesHash.Contains("BORROWERS_name2_"))
            {
                dataObject.BORROWERS_name2_ = row.Field<string>("BORROWERS_name2_");
            }
            if (columnNamesHash.Contains("BORROWERS_suffix_"))
            {
                dataObject.BORROWERS_suffix_ = row.Field<string>("BORROWERS_suffix_");
            }
            if (columnNamesHash.Contains("BORROWERS_businessname_"))
            {
                dataObject.BORROWERS_businessname_ = row.Field<string>("BORROWERS_businessname_");
            }
            if (columnNamesHash.Contains("BORROWERS_address1_"))
            {
                dataObject.BORROWERS_address1_ = row.Field<string>("BORROWERS_address1_");
            }
            if (columnNamesHash.Contains("BORROWERS_address2_"))
            {
                dataObject.BORROWERS_address2_ = row.Field<string>("BORROWERS_address2_");
            }
            if (columnNamesHash.Contains("BORROWERS_city_"))
            {
                dataObject.BORROWERS_city_ = row.Field<string>("BORROWERS_city_");
            }
            if (columnNamesHash.Contains("BORROWERS_state_"))
            {
                dataObject.BORROWERS_state_ = row.Field<string>("BORROWERS_state_");
            }
            if (columnNamesHash.Contains("BORROWERS_country_"))
            {
                dataObject.BORROWERS_country_ = row.Field<string>("BORROWERS_country_");
            }
            if (columnNamesHash.Contains("BORROWERS_ZIP_"))
            {
                dataObject.BORROWERS_ZIP_ = row.Field<string>("BORROWERS_ZIP_");
            }
            if (columnNamesHash.Contains("Borrowers_phone_"))
            {
                dataObject.Borrowers_phone_ = row.Field<string>("Borrowers_phone_");
            }
            if (columnNamesHash.Contains("Borrowers_email_"))
            {
                dataObject.Borrowers_email_ = row.Field<string>("Borrowers_email_");
            }
            // Money amounts are read as decimal?, so the column must surface as decimal in the
            // DataTable or Field throws InvalidCastException; NULL gives null.
            if (columnNamesHash.Contains("Mortgage_interest_"))
            {
                dataObject.Mortgage_interest_ = row.Field<decimal?>("Mortgage_interest_");
            }
            if (columnNamesHash.Contains("Outstanding_mortgage_"))
            {
                dataObject.Outstanding_mortgage_ = row.Field<decimal?>("Outstanding_mortgage_");
            }
            // Dates come back as DateTime?, with NULL mapping to null.
            if (columnNamesHash.Contains("Mortgage_origination_date_"))
            {
                dataObject.Mortgage_origination_date_ = row.Field<DateTime?>("Mortgage_origination_date_");
            }
            if (columnNamesHash.Contains("Refund_overpaid_interest_"))
            {
                dataObject.Refund_overpaid_interest_ = row.Field<decimal?>("Refund_overpaid_interest_");
            }
            if (columnNamesHash.Contains("Mortgage_insurance_premiums_"))
            {
                dataObject.Mortgage_insurance_premiums_ = row.Field<decimal?>("Mortgage_insurance_premiums_");
            }
            if (columnNamesHash.Contains("Points_paid_"))
            {
                dataObject.Points_paid_ = row.Field<decimal?>("Points_paid_");
            }
            // This flag, like CORRECTED_ and VOID_, is read as bool?, which matches a bit column.
            if (columnNamesHash.Contains("address_securing_property_"))
            {
                dataObject.address_securing_property_ = row.Field<bool?>("address_securing_property_");
            }
            if (columnNamesHash.Contains("Description_property1_"))
            {
                dataObject.Description_property1_ = row.Field<string>("Description_property1_");
            }
            // The count is read as int?, so the column must surface as a 32-bit integer.
            if (columnNamesHash.Contains("Number_properties_"))
            {
                dataObject.Number_properties_ = row.Field<int?>("Number_properties_");
            }
            // Property and column names are matched exactly as written, so a column renamed in the
            // table type stops being read here without any error.
            if (columnNamesHash.Contains("Other1_a"))
            {
                dataObject.Other1_a = row.Field<string>("Other1_a");
            }
            if (columnNamesHash.Contains("Mortgage_acquisition_date_"))
            {
                dataObject.Mortgage_acquisition_date_ = row.Field<DateTime?>("Mortgage_acquisition_date_");
            }
            if (columnNamesHash.Contains("Account_number_"))
            {
                dataObject.Account_number_ = row.Field<string>("Account_number_");
            }
            if (columnNamesHash.Contains("CORRECTED_"))
            {
                dataObject.CORRECTED_ = row.Field<bool?>("CORRECTED_");
            }
            if (columnNamesHash.Contains("VOID_"))
            {
                dataObject.VOID_ = row.Field<bool?>("VOID_");
            }
            #endregion
        }
        #endregion
        
        #region Sql Methods
        private DatabaseOperationResult ExecuteSql(List<IForm1098> dataItems, string sql, SqlConnection connection, SqlTransaction? transaction)
        {
            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
            }

            using (var command = new SqlCommand())
            {
                if (transaction != null)
                {
                    // Same enlistment rule as in ExecuteData: a pending transaction on the
                    // connection requires the command to carry it.
                    command.Transaction = transaction;
                }
                command.Connection = connection;
                command.CommandType = CommandType.Text;
                command.CommandText = sql;
                var dataTable = GetDataIntoTableValue(dataItems);
                var sqlparm = new SqlParameter("@rows", SqlDbType.Structured);
                sqlparm.Value = dataTable;
                // The type name must match the one GetTableParameterColumnNames was asked about,
                // or the DataTable columns will not line up with the server type.
                sqlparm.TypeName = "Forms2026.1098_tbl";
                command.Parameters.Add(sqlparm);
                try
                {
                    // The affected-row count is discarded, so an UPDATE or DELETE that matched no
                    // Id still reports success.
                    command.ExecuteNonQuery();
                    return new DatabaseOperationResult(true, null, "");
                }
                catch (Exception e)
                {
                    return new DatabaseOperationResult(false, e, sql);
                }
            }
        }

        private DataTable GetDataIntoTableValue(List<IForm1098> dataItems)
        {
            var table = new DataTable();
            var columnNames = GetTableParameterColumnNames("Forms2026", "1098_tbl");
            HashSet<string> columnNamesHash = new HashSet<string>();
            foreach (var columnName in columnNames)
            {
                // Columns.Add with only a name creates a string-typed column; the values assigned
                // below are stored in that column type.
                table.Columns.Add(columnName);
            columnNamesHash.Add(columnName);
            }
            foreach (var dataItem in dataItems)
            {
                var row = table.NewRow();
                // Id is always written, so the table type must contain an Id column, or this
                // indexer throws ArgumentException.
                row["Id"] = dataItem.Id;
                #region Prepare Insertion
                if (columnNamesHash.Contains("Other1_a"))
                {
                    row["Other1_a"] = dataItem.Other1_a;
                }
                
                if (columnNamesHash.Contains("LENDERS_email_"))
                {
                    row["LENDERS_email_"] = dataItem.LENDERS_email_;
                }
                
                if (columnNamesHash.Contains("Borrowers_phone_"))
                {
                    row["Borrowers_phone_"] = dataItem.Borrowers_phone_;
                }
                
                if (columnNamesHash.Contains("Borrowers_email_"))
                {
                    row["Borrowers_email_"] = dataItem.Borrowers_email_;
                }
                
                if (columnNamesHash.Contains("LENDERS_country_"))
                {
                    row["LENDERS_country_"] = dataItem.LENDERS_country_;
                }
                
                if (columnNamesHash.Contains("LENDERS_state_"))
                {
                    row["LENDERS_state_"] = dataItem.LENDERS_state_;
                }
                
                if (columnNamesHash.Contains("LENDERS_street_address2_"))
                {
                    row["LENDERS_street_address2_"] = dataItem.LENDERS_street_address2_;
                }
                
                if (columnNamesHash.Contains("LENDERS_street_address1_"))
                {
                    row["LENDERS_street_address1_"] = dataItem.LENDERS_street_address1_;
                }
                
                if (columnNamesHash.Contains("Mortgage_origination_date_"))
                {
                    row["Mortgage_origination_date_"] = dataItem.Mortgage_origination_date_;
                }
                
                if (columnNamesHash.Contains("Mortgage_acquisition_date_"))
                {
                    // Nullable numbers, dates and flags are written as DBNull.Value when they hold
                    // no value, which gives NULL in the parameter row.
                    if (dataItem.Mortgage_acquisition_date_ != null)
                    {
                        row["Mortgage_acquisition_date_"] = dataItem.Mortgage_acquisition_date_;
                    }
                    else
                    {
                        row["Mortgage_acquisition_date_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("Description_property1_"))
                {
                    row["Description_property1_"] = dataItem.Description_property1_;
                }
                
                if (columnNamesHash.Contains("Points_paid_"))
                {
                    if (dataItem.Points_paid_ != null)
                    {
                        row["Points_paid_"] = dataItem.Points_paid_;
                    }
                    else
                    {
                        row["Points_paid_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("LENDERS_telephone_number_"))
                {
                    row["LENDERS_telephone_number_"] = dataItem.LENDERS_telephone_number_;
                }
                
                if (columnNamesHash.Contains("LENDERS_postal_code_"))
                {
                    row["LENDERS_postal_code_"] = dataItem.LENDERS_postal_code_;
                }
                
                if (columnNamesHash.Contains("Account_number_"))
                {
                    row["Account_number_"] = dataItem.Account_number_;
                }
                
                if (columnNamesHash.Contains("Number_properties_"))
                {
                    if (dataItem.Number_properties_ != null)
                    {
                        row["Number_properties_"] = dataItem.Number_properties_;
                    }
                    else
                    {
                        row["Number_properties_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("BORROWERS_address1_"))
                {
                    row["BORROWERS_address1_"] = dataItem.BORROWERS_address1_;
                }
                
                if (columnNamesHash.Contains("address_securing_property_"))
                {
                    row["address_securing_property_"] = dataItem.address_securing_property_;
                }
                
                if (columnNamesHash.Contains("Refund_overpaid_interest_"))
                {
                    if (dataItem.Refund_overpaid_interest_ != null)
                    {
                        row["Refund_overpaid_interest_"] = dataItem.Refund_overpaid_interest_;
                    }
                    else
                    {
                        row["Refund_overpaid_interest_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("Mortgage_insurance_premiums_"))
                {
                    if (dataItem.Mortgage_insurance_premiums_ != null)
                    {
                        row["Mortgage_insurance_premiums_"] = dataItem.Mortgage_insurance_premiums_;
                    }
                    else
                    {
                        row["Mortgage_insurance_premiums_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("Outstanding_mortgage_"))
                {
                    row["Outstanding_mortgage_"] = dataItem.Outstanding_mortgage_;
                }
                
                if (columnNamesHash.Contains("Mortgage_interest_"))
                {
                    if (dataItem.Mortgage_interest_ != null)
                    {
                        row["Mortgage_interest_"] = dataItem.Mortgage_interest_;
                    }
                    else
                    {
                        row["Mortgage_interest_"] = DBNull.Value;
                    }
                }
                
                // TIN write rule: with encrypt set, the plain column gets an empty string and the
                // __enc column gets the encrypted text; without it, the plain value goes in and
                // __enc is empty. The read path relies on this, since an empty plain column sends
                // it to decrypt. BORROWERS_TIN__enc is assigned without a column check, so the
                // table type must contain it.
                if (columnNamesHash.Contains("BORROWERS_TIN_"))
                {
                    if (_encrypt != null)
                    {
                        row["BORROWERS_TIN_"] = string.Empty;
                        row["BORROWERS_TIN__enc"] = _encrypt(dataItem.BORROWERS_TIN_);
                    }
                    else
                    {
                        row["BORROWERS_TIN_"] = dataItem.BORROWERS_TIN_;
                        row["BORROWERS_TIN__enc"] = string.Empty;
                    }
                }
                
                if (columnNamesHash.Contains("BORROWERS_ZIP_"))
                {
                    row["BORROWERS_ZIP_"] = dataItem.BORROWERS_ZIP_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_country_"))
                {
                    row["BORROWERS_country_"] = dataItem.BORROWERS_country_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_state_"))
                {
                    row["BORROWERS_state_"] = dataItem.BORROWERS_state_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_city_"))
                {
                    row["BORROWERS_city_"] = dataItem.BORROWERS_city_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_address2_"))
                {
                    row["BORROWERS_address2_"] = dataItem.BORROWERS_address2_;
                }
                
                if (columnNamesHash.Contains("LENDERS_name1_"))
                {
                    row["LENDERS_name1_"] = dataItem.LENDERS_name1_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_name1_"))
                {
                    row["BORROWERS_name1_"] = dataItem.BORROWERS_name1_;
                }
                
                // Same write rule as BORROWERS_TIN_ for the lender pair; LENDERS_TIN__enc must
                // also exist in the table type.
                if (columnNamesHash.Contains("LENDERS_TIN_"))
                {
                    if (_encrypt != null)
                    {
                        row["LENDERS_TIN_"] = string.Empty;
                        row["LENDERS_TIN__enc"] = _encrypt(dataItem.LENDERS_TIN_);
                    }
                    else
                    {
                        row["LENDERS_TIN_"] = dataItem.LENDERS_TIN_;
                        row["LENDERS_TIN__enc"] = string.Empty;
                    }
                }
                
                if (columnNamesHash.Contains("LENDERS_city_"))
                {
                    row["LENDERS_city_"] = dataItem.LENDERS_city_;
                }
                
                if (columnNamesHash.Contains("CORRECTED_"))
                {
                    if (dataItem.CORRECTED_ != null)
                    {
                        row["CORRECTED_"] = dataItem.CORRECTED_;
                    }
                    else
                    {
                        row["CORRECTED_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("VOID_"))
                {
                    if (dataItem.VOID_ != null)
                    {
                        row["VOID_"] = dataItem.VOID_;
                    }
                    else
                    {
                        row["VOID_"] = DBNull.Value;
                    }
                }
                
                if (columnNamesHash.Contains("BORROWERS_name2_"))
                {
                    row["BORROWERS_name2_"] = dataItem.BORROWERS_name2_;
                }
                
                if (columnNamesHash.Contains("LENDERS_lastname_"))
                {
                    row["LENDERS_lastname_"] = dataItem.LENDERS_lastname_;
                }
                
                if (columnNamesHash.Contains("LENDERS_firstname_"))
                {
                    row["LENDERS_firstname_"] = dataItem.LENDERS_firstname_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_businessname_"))
                {
                    row["BORROWERS_businessname_"] = dataItem.BORROWERS_businessname_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_middle_"))
                {
                    row["BORROWERS_middle_"] = dataItem.BORROWERS_middle_;
                }
                
                if (columnNamesHash.Contains("BORROWERS_suffix_"))
                {
                    row["BORROWERS_suffix_"] = dataItem.BORROWERS_suffix_;
                }
                
                if (columnNamesHash.Contains("LENDERS_contact_name_"))
                {
                    row["LENDERS_contact_name_"] = dataItem.LENDERS_contact_name_;
                }
                #endregion
                table.Rows.Add(row);
            }
            // An empty item list gives a table with columns but no rows, so the joined statements
            // touch nothing and the insert adds nothing.
            return table;
        }

        private string GetInsertSql()
        {
            var columnNames = GetTableParameterColumnNames("Forms2026", "1098_tbl");
            HashSet<string> columnNamesHash = new HashSet<string>();
            foreach (var columnName in columnNames)
            {
            columnNamesHash.Add(columnName);
            }
            #region Prepare Sql
            
            var sql1 = @"INSERT INTO [Forms2026].[1098] (";
            var sql2 = ") SELECT ";
            sql1 += "[Id], ";
            sql2 += "[Id], ";
            // Each appended name carries a trailing comma and space, which is removed once after
            // the last column.
            if (columnNamesHash.Contains("Other1_a"))
            {
                sql1 += "[Other1_a], ";
                sql2 += "[Other1_a], ";
            }
            if (columnNamesHash.Contains("LENDERS_email_"))
            {
                sql1 += "[LENDERS_email_], ";
                sql2 += "[LENDERS_email_], ";
            }
            if (columnNamesHash.Contains("Borrowers_phone_"))
            {
                sql1 += "[Borrowers_phone_], ";
                sql2 += "[Borrowers_phone_], ";
            }
            if (columnNamesHash.Contains("Borrowers_email_"))
            {
                sql1 += "[Borrowers_email_], ";
                sql2 += "[Borrowers_email_], ";
            }
            if (columnNamesHash.Contains("LENDERS_country_"))
            {
                sql1 += "[LENDERS_country_], ";
                sql2 += "[LENDERS_country_], ";
            }
            if (columnNamesHash.Contains("LENDERS_state_"))
            {
                sql1 += "[LENDERS_state_], ";
                sql2 += "[LENDERS_state_], ";
            }
            if (columnNamesHash.Contains("LENDERS_street_address2_"))
            {
                sql1 += "[LENDERS_street_address2_], ";
                sql2 += "[LENDERS_street_address2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_street_address1_"))
            {
                sql1 += "[LENDERS_street_address1_], ";
                sql2 += "[LENDERS_street_address1_], ";
            }
            if (columnNamesHash.Contains("Mortgage_origination_date_"))
            {
                sql1 += "[Mortgage_origination_date_], ";
                sql2 += "[Mortgage_origination_date_], ";
            }
            if (columnNamesHash.Contains("Mortgage_acquisition_date_"))
            {
                sql1 += "[Mortgage_acquisition_date_], ";
                sql2 += "[Mortgage_acquisition_date_], ";
            }
            if (columnNamesHash.Contains("Description_property1_"))
            {
                sql1 += "[Description_property1_], ";
                sql2 += "[Description_property1_], ";
            }
            if (columnNamesHash.Contains("Points_paid_"))
            {
                sql1 += "[Points_paid_], ";
                sql2 += "[Points_paid_], ";
            }
            if (columnNamesHash.Contains("LENDERS_telephone_number_"))
            {
                sql1 += "[LENDERS_telephone_number_], ";
                sql2 += "[LENDERS_telephone_number_], ";
            }
            if (columnNamesHash.Contains("LENDERS_postal_code_"))
            {
                sql1 += "[LENDERS_postal_code_], ";
                sql2 += "[LENDERS_postal_code_], ";
            }
            if (columnNamesHash.Contains("Account_number_"))
            {
                sql1 += "[Account_number_], ";
                sql2 += "[Account_number_], ";
            }
            if (columnNamesHash.Contains("Number_properties_"))
            {
                sql1 += "[Number_properties_], ";
                sql2 += "[Number_properties_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_address1_"))
            {
                sql1 += "[BORROWERS_address1_], ";
                sql2 += "[BORROWERS_address1_], ";
            }
            if (columnNamesHash.Contains("address_securing_property_"))
            {
                sql1 += "[address_securing_property_], ";
                sql2 += "[address_securing_property_], ";
            }
            if (columnNamesHash.Contains("Refund_overpaid_interest_"))
            {
                sql1 += "[Refund_overpaid_interest_], ";
                sql2 += "[Refund_overpaid_interest_], ";
            }
            if (columnNamesHash.Contains("Mortgage_insurance_premiums_"))
            {
                sql1 += "[Mortgage_insurance_premiums_], ";
                sql2 += "[Mortgage_insurance_premiums_], ";
            }
            if (columnNamesHash.Contains("Outstanding_mortgage_"))
            {
                sql1 += "[Outstanding_mortgage_], ";
                sql2 += "[Outstanding_mortgage_], ";
            }
            if (columnNamesHash.Contains("Mortgage_interest_"))
            {
                sql1 += "[Mortgage_interest_], ";
                sql2 += "[Mortgage_interest_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_TIN_"))
            {
                // The __enc column is added whenever the plain TIN column exists, matching what
                // GetDataIntoTableValue writes for every row.
                sql1 += "[BORROWERS_TIN_], ";
                sql2 += "[BORROWERS_TIN_], ";
                sql1 += "[BORROWERS_TIN__enc], ";
                sql2 += "[BORROWERS_TIN__enc], ";
            }
            if (columnNamesHash.Contains("BORROWERS_ZIP_"))
            {
                sql1 += "[BORROWERS_ZIP_], ";
                sql2 += "[BORROWERS_ZIP_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_country_"))
            {
                sql1 += "[BORROWERS_country_], ";
                sql2 += "[BORROWERS_country_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_state_"))
            {
                sql1 += "[BORROWERS_state_], ";
                sql2 += "[BORROWERS_state_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_city_"))
            {
                sql1 += "[BORROWERS_city_], ";
                sql2 += "[BORROWERS_city_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_address2_"))
            {
                sql1 += "[BORROWERS_address2_], ";
                sql2 += "[BORROWERS_address2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_name1_"))
            {
                sql1 += "[LENDERS_name1_], ";
                sql2 += "[LENDERS_name1_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_name1_"))
            {
                sql1 += "[BORROWERS_name1_], ";
                sql2 += "[BORROWERS_name1_], ";
            }
            if (columnNamesHash.Contains("LENDERS_TIN_"))
            {
                sql1 += "[LENDERS_TIN_], ";
                sql2 += "[LENDERS_TIN_], ";
                sql1 += "[LENDERS_TIN__enc], ";
                sql2 += "[LENDERS_TIN__enc], ";
            }
            if (columnNamesHash.Contains("LENDERS_city_"))
            {
                sql1 += "[LENDERS_city_], ";
                sql2 += "[LENDERS_city_], ";
            }
            if (columnNamesHash.Contains("CORRECTED_"))
            {
                sql1 += "[CORRECTED_], ";
                sql2 += "[CORRECTED_], ";
            }
            if (columnNamesHash.Contains("VOID_"))
            {
                sql1 += "[VOID_], ";
                sql2 += "[VOID_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_name2_"))
            {
                sql1 += "[BORROWERS_name2_], ";
                sql2 += "[BORROWERS_name2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_lastname_"))
            {
                sql1 += "[LENDERS_lastname_], ";
                sql2 += "[LENDERS_lastname_], ";
            }
            if (columnNamesHash.Contains("LENDERS_firstname_"))
            {
                sql1 += "[LENDERS_firstname_], ";
                sql2 += "[LENDERS_firstname_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_businessname_"))
            {
                sql1 += "[BORROWERS_businessname_], ";
                sql2 += "[BORROWERS_businessname_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_middle_"))
            {
                sql1 += "[BORROWERS_middle_], ";
                sql2 += "[BORROWERS_middle_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_suffix_"))
            {
                sql1 += "[BORROWERS_suffix_], ";
                sql2 += "[BORROWERS_suffix_], ";
            }
            if (columnNamesHash.Contains("LENDERS_contact_name_"))
            {
                sql1 += "[LENDERS_contact_name_], ";
                sql2 += "[LENDERS_contact_name_], ";
            }
            // Example: if the table type held only Id and VOID_, the result is INSERT INTO
            // [Forms2026].[1098] ([Id], [VOID_]) SELECT [Id], [VOID_] FROM @rows. Because Id is
            // always added, there is always a separator to cut.
            sql1 = sql1.Substring(0, sql1.Length - 2);
            sql2 = sql2.Substring(0, sql2.Length - 2);
            var sql = sql1 + sql2 + @" FROM @rows";
            #endregion
            return sql;
        }

        string GetUpdateSql()
        {
            var columnNames = GetTableParameterColumnNames("Forms2026", "1098_tbl");
            HashSet<string> columnNamesHash = new HashSet<string>();
            foreach (var columnName in columnNames)
            {
            columnNamesHash.Add(columnName);
            }
            #region Prepare Sql
            var sql1 = @"UPDATE a SET ";
            var sql2 = @" FROM [Forms2026].[1098] a INNER JOIN @rows b ";
            var sql3 = @"ON a.[Id] = b.Id";
            if (columnNamesHash.Contains("Other1_a"))
            {
                sql1 += "a.[Other1_a] = b.[Other1_a], ";
            }
            if (columnNamesHash.Contains("LENDERS_email_"))
            {
                sql1 += "a.[LENDERS_email_] = b.[LENDERS_email_], ";
            }
            if (columnNamesHash.Contains("Borrowers_phone_"))
            {
                sql1 += "a.[Borrowers_phone_] = b.[Borrowers_phone_], ";
            }
            if (columnNamesHash.Contains("Borrowers_email_"))
            {
                sql1 += "a.[Borrowers_email_] = b.[Borrowers_email_], ";
            }
            if (columnNamesHash.Contains("LENDERS_country_"))
            {
                sql1 += "a.[LENDERS_country_] = b.[LENDERS_country_], ";
            }
            if (columnNamesHash.Contains("LENDERS_state_"))
            {
                sql1 += "a.[LENDERS_state_] = b.[LENDERS_state_], ";
            }
            if (columnNamesHash.Contains("LENDERS_street_address2_"))
            {
                sql1 += "a.[LENDERS_street_address2_] = b.[LENDERS_street_address2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_street_address1_"))
            {
                sql1 += "a.[LENDERS_street_address1_] = b.[LENDERS_street_address1_], ";
            }
            if (columnNamesHash.Contains("Mortgage_origination_date_"))
            {
                sql1 += "a.[Mortgage_origination_date_] = b.[Mortgage_origination_date_], ";
            }
            if (columnNamesHash.Contains("Mortgage_acquisition_date_"))
            {
                sql1 += "a.[Mortgage_acquisition_date_] = b.[Mortgage_acquisition_date_], ";
            }
            if (columnNamesHash.Contains("Description_property1_"))
            {
                sql1 += "a.[Description_property1_] = b.[Description_property1_], ";
            }
            if (columnNamesHash.Contains("Points_paid_"))
            {
                sql1 += "a.[Points_paid_] = b.[Points_paid_], ";
            }
            if (columnNamesHash.Contains("LENDERS_telephone_number_"))
            {
                sql1 += "a.[LENDERS_telephone_number_] = b.[LENDERS_telephone_number_], ";
            }
            if (columnNamesHash.Contains("LENDERS_postal_code_"))
            {
                sql1 += "a.[LENDERS_postal_code_] = b.[LENDERS_postal_code_], ";
            }
            if (columnNamesHash.Contains("Account_number_"))
            {
                sql1 += "a.[Account_number_] = b.[Account_number_], ";
            }
            if (columnNamesHash.Contains("Number_properties_"))
            {
                sql1 += "a.[Number_properties_] = b.[Number_properties_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_address1_"))
            {
                sql1 += "a.[BORROWERS_address1_] = b.[BORROWERS_address1_], ";
            }
            if (columnNamesHash.Contains("address_securing_property_"))
            {
                sql1 += "a.[address_securing_property_] = b.[address_securing_property_], ";
            }
            if (columnNamesHash.Contains("Refund_overpaid_interest_"))
            {
                sql1 += "a.[Refund_overpaid_interest_] = b.[Refund_overpaid_interest_], ";
            }
            if (columnNamesHash.Contains("Mortgage_insurance_premiums_"))
            {
                sql1 += "a.[Mortgage_insurance_premiums_] = b.[Mortgage_insurance_premiums_], ";
            }
            if (columnNamesHash.Contains("Outstanding_mortgage_"))
            {
                sql1 += "a.[Outstanding_mortgage_] = b.[Outstanding_mortgage_], ";
            }
            if (columnNamesHash.Contains("Mortgage_interest_"))
            {
                sql1 += "a.[Mortgage_interest_] = b.[Mortgage_interest_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_TIN_"))
            {
                // Both halves of a TIN pair are set together, so a row switches between plain and
                // encrypted storage in one statement.
                sql1 += "a.[BORROWERS_TIN_] = b.[BORROWERS_TIN_], ";
                sql1 += "a.[BORROWERS_TIN__enc] = b.[BORROWERS_TIN__enc], ";
            }
            if (columnNamesHash.Contains("BORROWERS_ZIP_"))
            {
                sql1 += "a.[BORROWERS_ZIP_] = b.[BORROWERS_ZIP_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_country_"))
            {
                sql1 += "a.[BORROWERS_country_] = b.[BORROWERS_country_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_state_"))
            {
                sql1 += "a.[BORROWERS_state_] = b.[BORROWERS_state_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_city_"))
            {
                sql1 += "a.[BORROWERS_city_] = b.[BORROWERS_city_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_address2_"))
            {
                sql1 += "a.[BORROWERS_address2_] = b.[BORROWERS_address2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_name1_"))
            {
                sql1 += "a.[LENDERS_name1_] = b.[LENDERS_name1_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_name1_"))
            {
                sql1 += "a.[BORROWERS_name1_] = b.[BORROWERS_name1_], ";
            }
            if (columnNamesHash.Contains("LENDERS_TIN_"))
            {
                sql1 += "a.[LENDERS_TIN_] = b.[LENDERS_TIN_], ";
                sql1 += "a.[LENDERS_TIN__enc] = b.[LENDERS_TIN__enc], ";
            }
            if (columnNamesHash.Contains("LENDERS_city_"))
            {
                sql1 += "a.[LENDERS_city_] = b.[LENDERS_city_], ";
            }
            if (columnNamesHash.Contains("CORRECTED_"))
            {
                sql1 += "a.[CORRECTED_] = b.[CORRECTED_], ";
            }
            if (columnNamesHash.Contains("VOID_"))
            {
                sql1 += "a.[VOID_] = b.[VOID_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_name2_"))
            {
                sql1 += "a.[BORROWERS_name2_] = b.[BORROWERS_name2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_lastname_"))
            {
                sql1 += "a.[LENDERS_lastname_] = b.[LENDERS_lastname_], ";
            }
            if (columnNamesHash.Contains("LENDERS_firstname_"))
            {
                sql1 += "a.[LENDERS_firstname_] = b.[LENDERS_firstname_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_businessname_"))
            {
                sql1 += "a.[BORROWERS_businessname_] = b.[BORROWERS_businessname_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_middle_"))
            {
                sql1 += "a.[BORROWERS_middle_] = b.[BORROWERS_middle_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_suffix_"))
            {
                sql1 += "a.[BORROWERS_suffix_] = b.[BORROWERS_suffix_], ";
            }
            if (columnNamesHash.Contains("LENDERS_contact_name_"))
            {
                sql1 += "a.[LENDERS_contact_name_] = b.[LENDERS_contact_name_], ";
            }
            // Example: with only VOID_ besides Id, the result is UPDATE a SET a.[VOID_] =
            // b.[VOID_] FROM [Forms2026].[1098] a INNER JOIN @rows b ON a.[Id] = b.Id.
            sql1 = sql1.Substring(0, sql1.Length - 2);
            var sql = sql1 + sql2 + sql3;
            #endregion
            return sql;
        }

        string GetSelectSql()
        {
            var columnNames = GetTableParameterColumnNames("Forms2026", "1098_tbl");
            HashSet<string> columnNamesHash = new HashSet<string>();
            foreach (var columnName in columnNames)
            {
            columnNamesHash.Add(columnName);
            }
            #region Prepare Sql
            // Id is selected unconditionally because FindDataObjectUsingDataRow reads it from
            // every row.
            var sql1 = @"SELECT a.[Id], ";
            var sql2 = @" FROM [Forms2026].[1098] a INNER JOIN @rows b ";
            var sql3 = @"ON a.[Id] = b.Id";
            if (columnNamesHash.Contains("Other1_a"))
            {
                sql1 += "a.[Other1_a], ";
            }
            if (columnNamesHash.Contains("LENDERS_email_"))
            {
                sql1 += "a.[LENDERS_email_], ";
            }
            if (columnNamesHash.Contains("Borrowers_phone_"))
            {
                sql1 += "a.[Borrowers_phone_], ";
            }
            if (columnNamesHash.Contains("Borrowers_email_"))
            {
                sql1 += "a.[Borrowers_email_], ";
            }
            if (columnNamesHash.Contains("LENDERS_country_"))
            {
                sql1 += "a.[LENDERS_country_], ";
            }
            if (columnNamesHash.Contains("LENDERS_state_"))
            {
                sql1 += "a.[LENDERS_state_], ";
            }
            if (columnNamesHash.Contains("LENDERS_street_address2_"))
            {
                sql1 += "a.[LENDERS_street_address2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_street_address1_"))
            {
                sql1 += "a.[LENDERS_street_address1_], ";
            }
            if (columnNamesHash.Contains("Mortgage_origination_date_"))
            {
                sql1 += "a.[Mortgage_origination_date_], ";
            }
            if (columnNamesHash.Contains("Mortgage_acquisition_date_"))
            {
                sql1 += "a.[Mortgage_acquisition_date_], ";
            }
            if (columnNamesHash.Contains("Description_property1_"))
            {
                sql1 += "a.[Description_property1_], ";
            }
            if (columnNamesHash.Contains("Points_paid_"))
            {
                sql1 += "a.[Points_paid_], ";
            }
            if (columnNamesHash.Contains("LENDERS_telephone_number_"))
            {
                sql1 += "a.[LENDERS_telephone_number_], ";
            }
            if (columnNamesHash.Contains("LENDERS_postal_code_"))
            {
                sql1 += "a.[LENDERS_postal_code_], ";
            }
            if (columnNamesHash.Contains("Account_number_"))
            {
                sql1 += "a.[Account_number_], ";
            }
            if (columnNamesHash.Contains("Number_properties_"))
            {
                sql1 += "a.[Number_properties_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_address1_"))
            {
                sql1 += "a.[BORROWERS_address1_], ";
            }
            if (columnNamesHash.Contains("address_securing_property_"))
            {
                sql1 += "a.[address_securing_property_], ";
            }
            if (columnNamesHash.Contains("Refund_overpaid_interest_"))
            {
                sql1 += "a.[Refund_overpaid_interest_], ";
            }
            if (columnNamesHash.Contains("Mortgage_insurance_premiums_"))
            {
                sql1 += "a.[Mortgage_insurance_premiums_], ";
            }
            if (columnNamesHash.Contains("Outstanding_mortgage_"))
            {
                sql1 += "a.[Outstanding_mortgage_], ";
            }
            if (columnNamesHash.Contains("Mortgage_interest_"))
            {
                sql1 += "a.[Mortgage_interest_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_TIN_"))
            {
                sql1 += "a.[BORROWERS_TIN_], ";
                sql1 += "a.[BORROWERS_TIN__enc], ";
            }
            if (columnNamesHash.Contains("BORROWERS_ZIP_"))
            {
                sql1 += "a.[BORROWERS_ZIP_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_country_"))
            {
                sql1 += "a.[BORROWERS_country_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_state_"))
            {
                sql1 += "a.[BORROWERS_state_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_city_"))
            {
                sql1 += "a.[BORROWERS_city_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_address2_"))
            {
                sql1 += "a.[BORROWERS_address2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_name1_"))
            {
                sql1 += "a.[LENDERS_name1_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_name1_"))
            {
                sql1 += "a.[BORROWERS_name1_], ";
            }
            if (columnNamesHash.Contains("LENDERS_TIN_"))
            {
                sql1 += "a.[LENDERS_TIN_], ";
                sql1 += "a.[LENDERS_TIN__enc], ";
            }
            if (columnNamesHash.Contains("LENDERS_city_"))
            {
                sql1 += "a.[LENDERS_city_], ";
            }
            if (columnNamesHash.Contains("CORRECTED_"))
            {
                sql1 += "a.[CORRECTED_], ";
            }
            if (columnNamesHash.Contains("VOID_"))
            {
                sql1 += "a.[VOID_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_name2_"))
            {
                sql1 += "a.[BORROWERS_name2_], ";
            }
            if (columnNamesHash.Contains("LENDERS_lastname_"))
            {
                sql1 += "a.[LENDERS_lastname_], ";
            }
            if (columnNamesHash.Contains("LENDERS_firstname_"))
            {
                sql1 += "a.[LENDERS_firstname_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_businessname_"))
            {
                sql1 += "a.[BORROWERS_businessname_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_middle_"))
            {
                sql1 += "a.[BORROWERS_middle_], ";
            }
            if (columnNamesHash.Contains("BORROWERS_suffix_"))
            {
                sql1 += "a.[BORROWERS_suffix_], ";
            }
            if (columnNamesHash.Contains("LENDERS_contact_name_"))
            {
                sql1 += "a.[LENDERS_contact_name_], ";
            }
            // Cuts the separator after the last selected column before the FROM and ON parts are
            // appended.
            sql1 = sql1.Substring(0, sql1.Length - 2);
            var sql = sql1 + sql2 + sql3;
            #endregion
            return sql;
        }

        string GetDeleteSql()
        {
            var  sql1 = @"DELETE a ";
            var  sql2 = @"FROM [Forms2026].[1098] a INNER JOIN @rows b ";
            var  sql3 = @"ON a.[Id] = b.Id";
            return sql1 + sql2 + sql3;
        }

        /// <summary>
        /// Static, so the first non-empty list fetched by any instance is reused by every instance
        /// of this class for the rest of the process, whatever schema and type names later calls
        /// pass.
        /// </summary>
        private static List<string> _tableColumnNames = new List<string>();
        /// <summary>
        /// Returns the column names of the user-defined table type schemaName.tableTypeName in
        /// column_id order by querying sys.table_types, sys.columns and sys.schemas on the stored
        /// connection and transaction. Every caller here passes Forms2026 and 1098_tbl. An empty
        /// result is returned but not cached, so the next call queries again. Called before
        /// SetConnection, it throws NullReferenceException.
        /// </summary>
        public List<string> GetTableParameterColumnNames(string schemaName, string tableTypeName)
        {
            if (_tableColumnNames.Count > 0)
                return _tableColumnNames;
            if (_connection.State == ConnectionState.Closed)
            {
                _connection.Open();
            }
            List<string> toReturn = new List<string>();
            // The names are bound as parameters, and ordering by column_id gives the declared
            // column order of the type, which GetDataIntoTableValue relies on.
            var sql = @"SELECT c.name AS ColumnName
                FROM sys.table_types tt
                	INNER JOIN sys.columns c ON c.object_id = tt.type_table_object_id
                	INNER JOIN sys.schemas s ON tt.schema_id=s.schema_id
                WHERE tt.name=@tableTypeName
                	AND s.name=@schemaName
                	ORDER BY tt.name, c.column_id";
            using (var sqlCommand = new SqlCommand())
            {
                // Enlisted for the same reason as the data commands, because this lookup runs on
                // the connection that may hold the caller's transaction.
                if (_transaction != null)
                {
                    sqlCommand.Transaction = _transaction;
                }
                sqlCommand.Connection = _connection;
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sql;
                sqlCommand.Parameters.AddWithValue("tableTypeName", tableTypeName);
                sqlCommand.Parameters.AddWithValue("schemaName", schemaName);
                using (var sda = new SqlDataAdapter(sqlCommand))
                {
                    DataSet ds = new DataSet();
                    sda.Fill(ds);
                    var data = ds.Tables[0];
                    foreach (DataRow row in data.Rows)
                    {
                        toReturn.Add(row["ColumnName"].ToString());
                    }
                }
            }
            // The cache is set only after the whole list is read, so an exception during the query
            // leaves it as it was.
            _tableColumnNames = toReturn;
            return toReturn;
        }
        #endregion

        private delegate void SetSqlParameters(SqlParameterCollection parameters, IForm1098 data);
        /// <summary>
        /// Maps Id to object for the current batch. FillDictionary rebuilds it on each Select,
        /// Update and Delete, and FindDataObjectUsingDataRow reads it. It holds the caller's own
        /// object references, so filling a found entry updates the caller's item.
        /// </summary>
        private Dictionary<long, IForm1098> _IdDataObjectDict = new Dictionary<long, IForm1098>();
        private Dictionary<Guid, IForm1098> _ObjectIdDataObjectDict = new Dictionary<Guid, IForm1098>();
    }
}
