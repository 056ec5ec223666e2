/*
 * Reads PDFs at scale 1.0 with Docnet.Core for the print tests. Read splits each page's characters
 * by position into top and bottom halves and keeps the full text as well. Ink finds each page's
 * box of dark pixels.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Docnet.Core;
using Docnet.Core.Models;

namespace FireForm.Tests
{
    /// <summary>
    /// The text of each page of a PDF, read back with Docnet.Core, as its top and bottom halves and as a whole.
    /// </summary>
    static class PdfPages
    {
        public static List<(string Top, string Bottom, string Text)> Read(Stream pdf)
        {
            // The reader takes a byte array, so the stream is copied into memory from its current
            // position.
            var copy = new MemoryStream();
            pdf.CopyTo(copy);
            using (var document = DocLib.Instance.GetDocReader(copy.ToArray(), new PageDimensions(1.0)))
            {
                return Enumerable.Range(0, document.GetPageCount()).Select(index =>
                {
                    using (var page = document.GetPageReader(index))
                    {
                        var half = page.GetPageHeight() / 2;
                        var characters = page.GetCharacters().ToList();
                        // A character whose box starts above mid-page counts as top, even if it
                        // straddles the middle.
                        return (new string(characters.Where(c => c.Box.Top < half).Select(c => c.Char).ToArray()),
                                new string(characters.Where(c => c.Box.Top >= half).Select(c => c.Char).ToArray()),
                                page.GetText());
                    }
                }).ToList();
            }
        }

        /// <summary>
        /// The box, in points from the top left, that holds every dark pixel of each page.
        /// </summary>
        public static List<System.Drawing.Rectangle> Ink(string file)
        {
            using (var document = DocLib.Instance.GetDocReader(file, new PageDimensions(1.0)))
            {
                return Enumerable.Range(0, document.GetPageCount()).Select(index =>
                {
                    using (var page = document.GetPageReader(index))
                    {
                        var width = page.GetPageWidth();
                        var pixels = page.GetImage();
                        // The image has four bytes per pixel; a pixel is dark when its alpha byte
                        // is non-zero and its green byte, at offset 1, is below 128.
                        var dark = Enumerable.Range(0, pixels.Length / 4).Where(i => pixels[i * 4 + 3] > 0 && pixels[i * 4 + 1] < 128).ToList();
                        if (dark.Count == 0) return System.Drawing.Rectangle.Empty;
                        // Pixel i maps to x = i % width and y = i / width; with a width of 612, i
                        // = 1300 is (76, 2). Right and bottom get +1 so the box includes the last
                        // dark pixel.
                        return System.Drawing.Rectangle.FromLTRB(dark.Min(i => i % width), dark.Min(i => i / width), dark.Max(i => i % width) + 1, dark.Max(i => i / width) + 1);
                    }
                }).ToList();
            }
        }
    }
}
