using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace FireFormPDF
{
    /// <summary>
    /// Fills a one-page PDF template once per page of data, and writes the filled pages out.
    /// </summary>
    public class Generate
    {
        private readonly byte[] _template;
        private readonly bool _isDraft;
        private readonly bool _isPhysical;
        private readonly List<byte[]> _pages = new List<byte[]>();

        /// <summary>
        /// A draft page carries a "DRAFT" watermark. A physical page leaves out the template's own
        /// content, so that only the values land on the pre-printed paper.
        /// </summary>
        public Generate(Stream template, bool isDraft, bool isPhysical)
        {
            using (var copy = new MemoryStream())
            {
                template.CopyTo(copy);
                _template = copy.ToArray();
            }
            _isDraft = isDraft;
            _isPhysical = isPhysical;
        }

        /// <summary>
        /// Adds one page: the template with each field set by name and flattened. Names the template
        /// lacks are skipped, and a null value leaves its field blank.
        /// </summary>
        public void ApplyDataToPage(List<FieldData> data)
        {
            var reader = new PdfReader(_template);
            if (_isPhysical)
            {
                reader.SetPageContent(1, new byte[0]);
            }
            using (var output = new MemoryStream())
            {
                var stamper = new PdfStamper(reader, output);
                var fields = stamper.AcroFields;
                foreach (var field in data)
                {
                    var text = field is FieldDataBool check ? CheckState(fields, field.Name, check.Value) : Text(field);
                    if (text != null)
                    {
                        fields.SetField(field.Name, text);
                    }
                }
                stamper.FormFlattening = true;
                if (_isDraft)
                {
                    AddWatermark(stamper.GetOverContent(1), reader.GetPageSize(1));
                }
                stamper.Close();
                _pages.Add(output.ToArray());
            }
        }

        /// <summary>
        /// Writes all pages, in order, as one PDF.
        /// </summary>
        public void Save(string path)
        {
            using (var stream = File.Create(path))
            {
                var document = new Document();
                var copy = new PdfSmartCopy(document, stream);
                document.Open();
                foreach (var page in _pages)
                {
                    var reader = new PdfReader(page);
                    // The flattened page keeps an empty form, which the copy would name but not write.
                    reader.Catalog.Remove(PdfName.Acroform);
                    copy.AddPage(copy.GetImportedPage(reader, 1));
                }
                document.Close();
            }
        }

        /// <summary>
        /// Writes each page to a PDF file of its own and returns their paths, in page order.
        /// </summary>
        public List<string> SaveToFiles()
        {
            var files = new List<string>();
            foreach (var page in _pages)
            {
                var file = Path.GetTempFileName();
                File.WriteAllBytes(file, page);
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// Amounts with two decimals, dates as MM/dd/yyyy.
        /// </summary>
        private static string Text(FieldData field)
        {
            switch (field)
            {
                case FieldDataString s: return s.Value;
                case FieldDataDecimal d: return d.Value?.ToString("0.00", CultureInfo.InvariantCulture);
                case FieldDataDate d: return d.Value?.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                case FieldDataInt i: return i.Value?.ToString(CultureInfo.InvariantCulture);
                default: return null;
            }
        }

        /// <summary>
        /// The check box's own "on" state for true, "Off" for false.
        /// </summary>
        private static string CheckState(AcroFields fields, string name, bool? value)
        {
            if (value == null || fields.GetField(name) == null)
            {
                return null;
            }
            if (value == false)
            {
                return "Off";
            }
            return Array.Find(fields.GetAppearanceStates(name), state => state != "Off");
        }

        private static void AddWatermark(PdfContentByte canvas, Rectangle page)
        {
            canvas.SaveState();
            canvas.SetGState(new PdfGState { FillOpacity = 0.3f });
            canvas.BeginText();
            canvas.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.WINANSI, BaseFont.NOT_EMBEDDED), 120);
            canvas.SetColorFill(BaseColor.Gray);
            canvas.ShowTextAligned(Element.ALIGN_CENTER, "DRAFT", page.Width / 2, page.Height / 2, 45);
            canvas.EndText();
            canvas.RestoreState();
        }
    }
}
