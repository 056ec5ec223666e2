/*
 * Contracts between a host and a form library. A form exposes its Id and a Validate that returns a
 * ValidationResult. A data operations object takes the host's connection and optional encrypt and
 * decrypt delegates, then runs Select, Insert, Update or Delete over a list of forms and reports
 * each through a DatabaseOperationResult. A print class renders forms to a PDF stream or a
 * printer, and the lists are typed as object so one contract serves every form type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FireFormPDF;

namespace FireFormInterfaces
{
    public interface IId
    {
        long Id { get; set; }
    }

    public interface IFormValidation
    {
        ValidationResult Validate();
    }

    /// <summary>
    /// The outcome of one form's Validate call: its Id, whether it passed, and the error text.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(long id, bool isValid, string errors)
        {
            Id = id;
            IsValid = isValid;
            Errors = errors;
        }

        public long Id { get; }
        public bool IsValid { get; }
        public string Errors { get; }
    }

    public interface IFireFormPayer
    {
        string TinNumber { get; set; }
        string Name { get; set; }
        string StreetAddress { get; set; }
        string StreetAddress2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string PhoneNumber { get; set; }
        string Email { get; set; }
    }

    public interface IFireFormPayerContact
    {
        string Contact { get; set; }
    }

    public interface IFireFormPayerNames
    {
        string FirstName { get; set; }
        string LastName { get; set; }
    }

    public interface IFireFormRecipient
    {
        string TinNumber { get; set; }
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        string Suffix { get; set; }
        string StreetAddress1 { get; set; }
        string StreetAddress2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Country { get; set; }
        string PostalCode { get; set; }
        string PhoneNumber { get; set; }
        string Email { get; set; }
    }

    public interface IFireFormRecipientBusinessName
    {
        string BusinessName { get; set; }
    }

    /// <summary>
    /// The host's open connection and optional transaction, typed as object so that this
    /// contract does not depend on a database client.
    /// </summary>
    public interface IDatabaseConnection
    {
        object Connection { get; }
        object Transaction { get; }
    }

    public interface IDatabaseOperations
    {
        /// <summary>
        /// The delegates are annotated as nullable, so a host may pass null for either.
        /// </summary>
        void SetEncryptionMethods(Func<string, string>? encrypt, Func<string, string>? decrypt);
        void SetConnection(IDatabaseConnection connection);
        /// <summary>
        /// The example passes objects carrying only Id and then reads their other fields, so it
        /// relies on Select filling the given objects.
        /// </summary>
        DatabaseOperationResult Select(List<object> dataItems);
        DatabaseOperationResult Insert(List<object> dataItems);
        DatabaseOperationResult Update(List<object> dataItems);
        DatabaseOperationResult Delete(List<object> dataItems);
        List<object> ExtractOperableItems(List<object> objects);
    }

    public class DatabaseOperationResult
    {
        /// <summary>
        /// The example reads Exception.Message only when Success is false.
        /// </summary>
        public DatabaseOperationResult(bool success, Exception exception, string sql)
        {
            Success = success;
            Exception = exception;
            Sql = sql;
        }

        public bool Success { get; }
        public Exception Exception { get; }
        public string Sql { get; }
    }

    public interface IPrint
    {
        /// <summary>
        /// The caller owns the returned stream; the example disposes it after copying it to a file.
        /// </summary>
        Stream PrintToPDF(List<object> forms, PrintParameters parameters);
    }

    public interface IPhysicalPrint
    {
        void Print(List<object> forms, PrintParameters parameters);
    }
}
