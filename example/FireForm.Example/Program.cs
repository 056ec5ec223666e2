/*
 * Runs a host's whole cycle for Form 1098. It recreates a database from a schema script, builds
 * and validates three sample forms, and hands the valid ones to a data operations object created
 * from the type named by Form1098's DataOperationClassAttribute. That object gets the open
 * connection and the Encrypt and Decrypt delegates before it inserts, updates, reads back by Id
 * and deletes, and Report prints each outcome. Then each IPrint class in the FireFormPDF assembly
 * tagged for 1098 and 2026 writes the valid forms to a PDF named by its template and prints them
 * physically. SqlConnection and SqlCommand come from the assembly aliased StandIn.
 */
extern alias StandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using FireFormData.Forms2026;
using FireFormInterfaces;
using FireFormPDF;
using StandIn::System.Data.SqlClient;

namespace FireForm.Example
{
    /// <summary>
    /// Does the host application's part for each job: validate, store, change, read back and
    /// delete Form 1098s, then print them to PDF files and on the default printer.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Passes the open SqlConnection to the operations as a plain object; Transaction is always
        /// null, so no transaction goes with it.
        /// </summary>
        class HostConnection : IDatabaseConnection
        {
            public object Connection { get; set; }
            public object Transaction => null;
        }

        static void Main(string[] args)
        {
            // GetFullPath matters for a bare file name: Path.GetDirectoryName("forms.db") is an
            // empty string, which Directory.CreateDirectory rejects, whereas the full path yields
            // the current directory.
            var database = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "forms1098.db"));
            var output = Path.GetDirectoryName(database);
            Directory.CreateDirectory(output);
            // Each run starts on a new database.
            File.Delete(database);

            using (var connection = new SqlConnection("Data Source=" + database))
            {
                connection.Open();
                var script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Forms2026", "_1098_Schema.sql"));
                // Multiline lets ^ and $ match at each line, so the split falls on lines holding
                // only GO; a script ending in GO leaves a blank last piece, which the Where drops.
                foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
                {
                    using (var command = new SqlCommand { Connection = connection, CommandText = batch })
                    {
                        command.ExecuteNonQuery();
                    }
                }
                Console.WriteLine("Database: " + database);

                // Values derive from the id: id 2 gets borrower TIN 222-45-6789 and Box 1 1002;
                // the third ZIP has four digits, unlike the others.
                var forms = new List<Form1098> { Sample(1, "Jane", "Doe", "61602"), Sample(2, "John", "Roe", "60601"), Sample(3, "Ann", "Poe", "6060") };
                foreach (var form in forms)
                {
                    var result = form.Validate();
                    Console.WriteLine($"Form {result.Id}: {(result.IsValid ? "valid" : "invalid")} {result.Errors}");
                }
                // The Cast is needed because the operations and print calls take List<object>.
                var valid = forms.Where(f => f.Validate().IsValid).Cast<object>().ToList();

                var operationsClass = typeof(Form1098).GetCustomAttribute<DataOperationClassAttribute>().DataOperationClass;
                var operations = (IDatabaseOperations)Activator.CreateInstance(operationsClass);
                operations.SetConnection(new HostConnection { Connection = connection });
                operations.SetEncryptionMethods(Encrypt, Decrypt);
                Report("Insert", operations.Insert(valid));
                // forms[1] is id 2: its Box 1 goes from 1002 to 2500.75 after the insert, so only
                // the Update sends the new amount.
                forms[1].Mortgage_interest_ = 2500.75m;
                Report("Update", operations.Update(new List<object> { forms[1] }));

                // New objects carrying only the Id, so any other field printed below was not
                // copied from the originals.
                var read = valid.Select(f => new Form1098 { Id = ((Form1098)f).Id }).ToList();
                Report("Select", operations.Select(read.Cast<object>().ToList()));
                foreach (var form in read)
                {
                    Console.WriteLine($"  {form.Id}: {form.BORROWERS_combined_name_}, TIN {form.BORROWERS_TIN_}, Box 1 {form.Mortgage_interest_:0.00}, {form.BORROWERS_city_state_country_zip_}");
                }
                Report("Delete", operations.Delete(new List<object> { read[0] }));

                // Each IPrint type in the assembly holding Generate that carries both tags runs in
                // turn; if none does, nothing is written or printed.
                foreach (var printClass in typeof(Generate).Assembly.GetTypes().Where(IsPrintFor1098In2026))
                {
                    var print = Activator.CreateInstance(printClass);
                    var file = Path.Combine(output, printClass.GetCustomAttribute<PrintAttribute>().Template);
                    // The caller owns the returned stream and disposes it after copying it to the
                    // file named by the class's PrintAttribute template.
                    using (var pdf = ((IPrint)print).PrintToPDF(valid, new PrintParameters { FormKind = PrintParameters.FormKindEnum.Filer }))
                    using (var stream = File.Create(file))
                    {
                        pdf.CopyTo(stream);
                    }
                    Console.WriteLine("Wrote " + file);
                    ((IPhysicalPrint)print).Print(valid, new PrintParameters { PrintType = PrintParameters.PrintTypeEnum.Physical });
                    Console.WriteLine($"Printed {printClass.Name} on the default printer");
                }
            }
        }

        /// <summary>
        /// The ?. makes a type lacking either attribute compare as null and be skipped; the short
        /// FormYear widens to int to compare with 2026.
        /// </summary>
        static bool IsPrintFor1098In2026(Type type)
        {
            return typeof(IPrint).IsAssignableFrom(type)
                && type.GetCustomAttribute<FormTypeAttribute>()?.FormType == "1098"
                && type.GetCustomAttribute<FormYearAttribute>()?.FormYear == 2026;
        }

        static Form1098 Sample(long id, string first, string last, string zip)
        {
            return new Form1098
            {
                Id = id,
                LENDERS_TIN_ = "12-3456789",
                LENDERS_name1_ = "First Lending Co",
                LENDERS_street_address1_ = "100 Main St",
                LENDERS_city_ = "Springfield",
                LENDERS_state_ = "IL",
                LENDERS_postal_code_ = "62701",
                LENDERS_telephone_number_ = "217-555-0143",
                BORROWERS_TIN_ = $"{id}{id}{id}-45-6789",
                BORROWERS_name1_ = first,
                BORROWERS_name2_ = last,
                BORROWERS_address1_ = id + " Oak Ave",
                BORROWERS_city_ = "Peoria",
                BORROWERS_state_ = "IL",
                BORROWERS_country_ = "US",
                BORROWERS_ZIP_ = zip,
                Mortgage_interest_ = 1000m + id,
                Outstanding_mortgage_ = 150000m,
                Mortgage_origination_date_ = new DateTime(2020, 5, 1),
                address_securing_property_ = true,
                Account_number_ = "LN-" + id,
            };
        }

        // A reversible stand-in for the host's own encryption: Base64 of the reversed text.
        static string Encrypt(string text) => text == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(new string(text.Reverse().ToArray())));

        /// <summary>
        /// Reverses Encrypt: "ab" becomes "YmE=" and decodes back to "ab"; null and empty return as
        /// given, as Encrypt maps both to themselves.
        /// </summary>
        static string Decrypt(string text) => string.IsNullOrEmpty(text) ? text : new string(Encoding.UTF8.GetString(Convert.FromBase64String(text)).Reverse().ToArray());

        static void Report(string operation, DatabaseOperationResult result)
        {
            Console.WriteLine($"{operation}: {(result.Success ? "done" : "failed: " + result.Exception.Message)}");
        }
    }
}
