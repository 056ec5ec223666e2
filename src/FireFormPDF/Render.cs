using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace FireFormPDF
{
    /// <summary>
    /// Prints PDF files on the default printer, every page of every file in order, as one job.
    /// </summary>
    public class Render
    {
        // Pages are rasterised at 150 dots an inch.
        private const double Scale = 150.0 / 72.0;

        private readonly List<string> _files;
        private readonly PointF _offset;
        private readonly SizeF _sizeOffset;

        /// <summary>
        /// Each page is drawn at the printer's page bounds moved by offset and grown by sizeOffset,
        /// both in printer units (1/100 inch), to fit pre-printed paper.
        /// </summary>
        public Render(List<string> files, PointF offset, SizeF sizeOffset)
        {
            _files = files;
            _offset = offset;
            _sizeOffset = sizeOffset;
        }

        public void PrintPdf()
        {
            var pages = new Queue<(string File, int Index)>(_files.SelectMany(file =>
            {
                using (var reader = DocLib.Instance.GetDocReader(file, new PageDimensions(Scale)))
                {
                    return Enumerable.Range(0, reader.GetPageCount()).Select(index => (file, index)).ToList();
                }
            }));
            using (var document = new PrintDocument())
            {
                document.PrintPage += (sender, e) =>
                {
                    var page = pages.Dequeue();
                    using (var image = Rasterise(page.File, page.Index))
                    {
                        var bounds = e.PageBounds;
                        e.Graphics.DrawImage(image, new RectangleF(bounds.X + _offset.X, bounds.Y + _offset.Y, bounds.Width + _sizeOffset.Width, bounds.Height + _sizeOffset.Height));
                    }
                    e.HasMorePages = pages.Count > 0;
                };
                document.Print();
            }
        }

        private static Bitmap Rasterise(string file, int index)
        {
            using (var reader = DocLib.Instance.GetDocReader(file, new PageDimensions(Scale)))
            using (var page = reader.GetPageReader(index))
            {
                var width = page.GetPageWidth();
                var height = page.GetPageHeight();
                var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(page.GetImage(), 0, data.Scan0, width * height * 4);
                bitmap.UnlockBits(data);
                return bitmap;
            }
        }
    }
}
