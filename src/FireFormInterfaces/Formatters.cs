/*
 * Builds printed name and address lines by joining the parts that are not blank, each trimmed, so
 * an absent part takes its separator with it.
 */
using System.Linq;

namespace FireFormInterfaces
{
    // Name and address lines for printing. Blank parts are left out with their separators.

    public class FullNameFormatter
    {
        public string First { get; set; }
        public string Middle { get; set; }
        public string Last { get; set; }
        public string Suffix { get; set; }

        /// <summary>"First Middle Last Suffix".</summary>
        public string Format()
        {
            return Formatting.JoinNonBlank(" ", First, Middle, Last, Suffix);
        }
    }

    public class PayerFullNameFormatter
    {
        public string First { get; set; }
        public string Last { get; set; }

        /// <summary>"First Last".</summary>
        public string Format()
        {
            return Formatting.JoinNonBlank(" ", First, Last);
        }
    }

    public class CityStateZipCountryFormatter
    {
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }

        /// <summary>"City, State Zip Country".</summary>
        public string Format()
        {
            // Example: Peoria, IL, 61602 and US give "Peoria, IL 61602 US"; with City blank only
            // "IL 61602 US" remains, with no leading comma.
            return Formatting.JoinNonBlank(", ", City, Formatting.JoinNonBlank(" ", State, Zip, Country));
        }
    }

    internal static class Formatting
    {
        internal static string JoinNonBlank(string separator, params string[] parts)
        {
            // Null, empty and whitespace-only parts are dropped; if all are, the result is an
            // empty string, not null.
            return string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
        }
    }
}
