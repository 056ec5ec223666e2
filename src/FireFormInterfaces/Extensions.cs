using System.Collections.Generic;
using System.Linq;

namespace FireFormInterfaces
{
    public static class Extensions
    {
        /// <summary>
        /// The first maxLength characters, or the whole string when it is shorter.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Splits the list, in order, into lists of chunkSize items; the last one may be shorter.
        /// </summary>
        public static List<List<T>> ChunkBy<T>(this List<T> source, int chunkSize)
        {
            return source.Select((item, index) => new { item, index })
                .GroupBy(x => x.index / chunkSize, x => x.item)
                .Select(g => g.ToList())
                .ToList();
        }
    }
}
