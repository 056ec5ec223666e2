/*
 * Tests _1098_DatabaseOperations against a fresh TestDatabase for each test: the constructor
 * points the operations at it and Dispose releases it. Forms are written with Insert, Update and
 * Delete, then checked by reading them back into new Form1098 objects with Select or by querying
 * [Forms2026].[1098] directly. Other tests cover batch failures, TIN encryption, the caller's
 * transaction and error reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FireFormData.Forms2026;
using FireFormInterfaces;
using Xunit;

namespace FireForm.Tests
{
    public class DatabaseOperationsTests : IDisposable
    {
        readonly TestDatabase _database = new TestDatabase();
        readonly _1098_DatabaseOperations _operations = new _1098_DatabaseOperations();

        public DatabaseOperationsTests()
        {
            // Every other call throws until SetConnection has run, as the last test checks.
            _operations.SetConnection(_database);
        }

        public void Dispose() => _database.Dispose();

        /// <summary>
        /// Fills the optional fields that SampleForms.Valid leaves out, including a zero decimal, a
        /// false flag and a date, so a round trip has values of several kinds to replace nulls
        /// with.
        /// </summary>
        static Form1098 Full(long id)
        {
            var form = SampleForms.Valid(id);
            form.LENDERS_firstname_ = "Al";
            form.LENDERS_lastname_ = "Stone";
            form.LENDERS_street_address2_ = "Suite 4";
            form.LENDERS_contact_name_ = "Loan Desk";
            form.BORROWERS_middle_ = "Q";
            form.BORROWERS_suffix_ = "Jr";
            form.BORROWERS_businessname_ = "Doe Trust";
            form.BORROWERS_address2_ = "Apt 2";
            form.Borrowers_phone_ = "309-555-0199";
            form.Borrowers_email_ = "jane@doe.org";
            form.Refund_overpaid_interest_ = 10.5m;
            form.Mortgage_insurance_premiums_ = 99.99m;
            form.Points_paid_ = 0m;
            form.Description_property1_ = "12 Elm St";
            form.Number_properties_ = 3;
            form.Other1_a = "Taxes 1200";
            form.Mortgage_acquisition_date_ = new DateTime(2026, 2, 28);
            form.address_securing_property_ = false;
            form.CORRECTED_ = true;
            form.VOID_ = false;
            return form;
        }

        /// <summary>
        /// Only properties declared on IForm1098 are compared, so these names decide what counts as
        /// stored.
        /// </summary>
        static readonly string[] Stored = typeof(FireFormInterfaces.Forms2026.IForm1098).GetProperties().Select(p => p.Name).ToArray();

        static void AssertSameStoredValues(Form1098 expected, Form1098 actual)
        {
            foreach (var name in Stored)
            {
                var property = typeof(Form1098).GetProperty(name);
                // The static object.Equals treats two nulls as equal and compares boxed values by
                // value, so 10.5m matches 10.5m and fields unset on both sides pass.
                Assert.True(Equals(property.GetValue(expected), property.GetValue(actual)), name + " " + property.GetValue(expected) + " " + property.GetValue(actual));
            }
        }

        [Fact]
        public void InsertedFormsAreSelectedBackIntoTheCallersObjects()
        {
            var full = Full(1);
            var sparse = new Form1098 { Id = 2, LENDERS_TIN_ = "11-1111111" };
            // The string is not a form, yet Insert still reports success.
            Assert.True(_operations.Insert(new List<object> { full, sparse, "not a form" }).Success);

            var readFull = new Form1098 { Id = 1 };
            // These pre-set values must be replaced with null by Select, since the sparse row
            // stores none, as the last two assertions check.
            var readSparse = new Form1098 { Id = 2, Mortgage_interest_ = 5m, BORROWERS_city_ = "Old" };
            var result = _operations.Select(new List<object> { readFull, readSparse });

            Assert.True(result.Success);
            AssertSameStoredValues(full, readFull);
            AssertSameStoredValues(sparse, readSparse);
            Assert.Null(readSparse.Mortgage_interest_);
            Assert.Null(readSparse.BORROWERS_city_);
        }

        [Fact]
        public void InsertOfAThousandOrMoreGoesInBatchesOf500()
        {
            var forms = Enumerable.Range(1, 1250).Select(i => (object)SampleForms.Valid(i)).ToList();
            Assert.True(_operations.Insert(forms).Success);
            Assert.Equal(1250L, _database.Query("SELECT COUNT(*) AS n FROM [Forms2026].[1098]").Rows[0]["n"]);

            // A batch that fails leaves the batches before and after it stored.
            var more = Enumerable.Range(2001, 1500).Select(i => (object)SampleForms.Valid(i)).ToList();
            ((Form1098)more[700]).Id = 2600;
            // Ids run from 2001 to 3500, and index 700 now repeats Id 2600, which index 599
            // already holds. Counted in 500s, the batches are 2001–2500, 2501–3000 and 3001–3500,
            // so only the middle one hits the duplicate and 1000 rows are added.
            var failed = _operations.Insert(more);
            Assert.False(failed.Success);
            Assert.StartsWith("INSERT INTO [Forms2026].[1098] ([Id], ", failed.Sql);
            Assert.Equal(1250L + 1000L, _database.Query("SELECT COUNT(*) AS n FROM [Forms2026].[1098]").Rows[0]["n"]);
            Assert.Equal(0L, _database.Query("SELECT COUNT(*) AS n FROM [Forms2026].[1098] WHERE Id BETWEEN 2501 AND 3000").Rows[0]["n"]);
        }

        [Fact]
        public void UpdateChangesAndDeleteRemovesOnlyTheGivenIds()
        {
            var forms = new List<object> { SampleForms.Valid(1), SampleForms.Valid(2), SampleForms.Valid(3) };
            _operations.Insert(forms);

            var changed = Full(2);
            // Full(2) sets every optional field of row 2, so comparing all stored values shows
            // that Update writes each of them.
            Assert.True(_operations.Update(new List<object> { changed }).Success);
            var read = new Form1098 { Id = 2 };
            _operations.Select(new List<object> { read });
            AssertSameStoredValues(changed, read);

            Assert.True(_operations.Delete(new List<object> { new Form1098 { Id = 1 }, new Form1098 { Id = 3 } }).Success);
            Assert.Equal(new[] { 2L }, _database.Query("SELECT Id FROM [Forms2026].[1098]").Rows.Cast<System.Data.DataRow>().Select(r => (long)r["Id"]));
        }

        [Fact]
        public void TinsAreStoredEncryptedAndReadBackDecrypted()
        {
            // Marks and reverses the text so the stored values can be predicted: "12-3456789"
            // becomes "enc:9876543-21", and decrypt drops the four-character prefix and reverses
            // the rest back.
            Func<string, string> encrypt = s => s == null ? null : "enc:" + new string(s.Reverse().ToArray());
            Func<string, string> decrypt = s => s == null ? null : new string(s.Substring(4).Reverse().ToArray());
            _operations.SetEncryptionMethods(encrypt, decrypt);
            _operations.Insert(new List<object> { SampleForms.Valid(1) });

            var row = _database.Query("SELECT * FROM [Forms2026].[1098]").Rows[0];
            // With encryption set, the plain TIN columns hold an empty string and the ciphertext
            // goes to the matching _enc columns.
            Assert.Equal("", row["LENDERS_TIN_"]);
            Assert.Equal("", row["BORROWERS_TIN_"]);
            Assert.Equal("enc:9876543-21", row["LENDERS_TIN__enc"]);
            Assert.Equal("enc:1234-56-789", row["BORROWERS_TIN__enc"]);

            var read = new Form1098 { Id = 1 };
            _operations.Select(new List<object> { read });
            Assert.Equal("12-3456789", read.LENDERS_TIN_);
            Assert.Equal("987-65-4321", read.BORROWERS_TIN_);
        }

        [Fact]
        public void WritesJoinTheCallersTransaction()
        {
            // The transaction is set before SetConnection runs again, so the operations take it
            // up; the rollback then leaves the table empty, which proves the insert ran inside it.
            _database.SqlTransaction = _database.SqlConnection.BeginTransaction();
            _operations.SetConnection(_database);
            Assert.True(_operations.Insert(new List<object> { SampleForms.Valid(1) }).Success);
            _database.SqlTransaction.Rollback();
            _database.SqlTransaction = null;
            Assert.Equal(0, _database.Query("SELECT Id FROM [Forms2026].[1098]").Rows.Count);
        }

        [Fact]
        public void CallsBeforeSetConnectionThrowAndFailedStatementsAreReported()
        {
            var unconnected = new _1098_DatabaseOperations();
            // Throws even for an empty list.
            Assert.Equal("SetConnection must be called before other methods", Assert.Throws<Exception>(() => unconnected.Select(new List<object>())).Message);

            _operations.Insert(new List<object> { SampleForms.Valid(1) });
            // A repeated Id fails; the result carries the exception and the failing statement
            // instead of throwing.
            var duplicate = _operations.Insert(new List<object> { SampleForms.Valid(1) });
            Assert.False(duplicate.Success);
            Assert.NotNull(duplicate.Exception);
            Assert.StartsWith("INSERT INTO [Forms2026].[1098]", duplicate.Sql);
        }
    }
}
