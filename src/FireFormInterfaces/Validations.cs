using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace FireFormValidations
{
    /// <summary>
    /// One rule's outcome for one field.
    /// </summary>
    public class ValidatorResult
    {
        public ValidatorResult(bool isValid, string message, string field)
        {
            IsValid = isValid;
            Message = message;
            Field = field;
        }

        public bool IsValid { get; }
        public string Message { get; }
        public string Field { get; }
    }

    /// <summary>
    /// The tests the form rules are written with. A null value is empty, and it matches,
    /// compares and falls in no range.
    /// </summary>
    public static class ValidationExtensions
    {
        public static bool IsEmpty(this string value) => string.IsNullOrWhiteSpace(value);
        public static bool IsEmpty(this decimal? value) => value == null;
        public static bool IsEmpty(this DateTime? value) => value == null;
        public static bool IsEmpty(this int? value) => value == null;

        public static bool IsMatch(this string value, string pattern) => value != null && Regex.IsMatch(value, pattern);
        public static bool IsMatch(this decimal? value, string pattern) => value != null && Regex.IsMatch(value.Value.ToString(CultureInfo.InvariantCulture), pattern);

        /// <summary>
        /// Whether the date falls between two "MM/dd/yyyy" dates, both included.
        /// </summary>
        public static bool IsBetween(this DateTime? value, string from, string to)
        {
            if (value == null) return false;
            var date = value.Value.Date;
            return date >= ParseDate(from) && date <= ParseDate(to);
        }

        public static bool IsTrue(this bool? value) => value == true;

        public static bool IsLessThan(this int? value, decimal limit) => value != null && value.Value < limit;
        public static bool IsGreaterThan(this int? value, decimal limit) => value != null && value.Value > limit;
        public static bool IsGreaterThan(this decimal? value, decimal limit) => value != null && value.Value > limit;

        public static bool IsEqual(this string value, string other) => string.Equals(value, other, StringComparison.Ordinal);

        private static DateTime ParseDate(string date) => DateTime.ParseExact(date, "MM/dd/yyyy", CultureInfo.InvariantCulture);
    }
}
