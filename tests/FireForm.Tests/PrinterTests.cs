using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using FireFormPDF;
using FireFormPDF.Forms2026;
using Xunit;

namespace FireForm.Tests
{
    /// <summary>
    /// Prints on the default printer: the CUPS-PDF printer that .ci/run sets up, whose jobs land
    /// as PDF files in $HOME/PDF.
    /// </summary>
    public class PrinterTests
    {
        static readonly string Output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        static string PrintedJob(PointF offset, SizeF sizeOffset)
        {
            var before = Directory.Exists(Output) ? Directory.GetFiles(Output) : new string[0];
            var forms = new List<object> { SampleForms.Valid(1), SampleForms.Valid(2), SampleForms.Valid(3) };
            new Print_5151_1098_RevApr2025_OUPUT().Print(forms, new PrintParameters
            {
                PrintType = PrintParameters.PrintTypeEnum.Physical,
                PrePrintedOffset = offset,
                PrePrintedSizeOffset = sizeOffset,
            });
            for (var wait = 0; wait < 60; wait++)
            {
                Thread.Sleep(500);
                var jobs = Directory.Exists(Output) ? Directory.GetFiles(Output).Except(before).ToList() : new List<string>();
                // CUPS-PDF writes the file while it converts the job; wait until a PDF reader can open it.
                if (jobs.Count > 0 && new FileInfo(jobs[0]).Length > 0 && File.ReadAllText(jobs[0]).TrimEnd().EndsWith("%%EOF"))
                {
                    Thread.Sleep(500);
                    Assert.Single(Directory.GetFiles(Output).Except(before));
                    return jobs[0];
                }
            }
            throw new TimeoutException("The default printer wrote no job to " + Output);
        }

        [Fact]
        public void PrintSendsEveryPageAsOneJobAtThePrePrintedOffsets()
        {
            var plain = PdfPages.Ink(PrintedJob(PointF.Empty, SizeF.Empty));
            Assert.Equal(2, plain.Count);
            // Only the values are printed: the template's caption above the first row is left out.
            Assert.All(plain, page => Assert.True(page.Top > 40, "ink at " + page));

            // Moved by half an inch right and one inch down, then drawn at twice the page's size.
            var page = new System.Drawing.Printing.PrinterSettings().DefaultPageSettings.PaperSize;
            var moved = PdfPages.Ink(PrintedJob(new PointF(50, 100), new SizeF(page.Width, page.Height)));
            Assert.Equal(2, moved.Count);
            Assert.InRange(moved[0].Left, 36 + 2 * plain[0].Left - 3, 36 + 2 * plain[0].Left + 3);
            Assert.InRange(moved[0].Top, 72 + 2 * plain[0].Top - 3, 72 + 2 * plain[0].Top + 3);
        }
    }
}
