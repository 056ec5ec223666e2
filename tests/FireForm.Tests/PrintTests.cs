/*
 * Prints the same sample list through several IPrint implementations to PDF and reads the pages
 * back with PdfPages. The tests check page counts, which half of a page holds each form, draft
 * marking, default data, and the refusal of a list with no forms. Each form is recognized by the
 * text "ACC-" followed by its number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FireFormInterfaces;
using FireFormPDF;
using FireFormPDF.Forms2026;
using Xunit;

namespace FireForm.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// The printers skip the string, so every page count below follows from three forms.
        /// </summary>
        static readonly List<object> ThreeForms = new List<object> { SampleForms.Valid(1), "not a form", SampleForms.Valid(2), SampleForms.Valid(3) };

        static List<(string Top, string Bottom, string Text)> Pages(IPrint print, PrintParameters.FormKindEnum kind, List<FieldData> defaults = null, bool isDraft = false)
        {
            var parameters = new PrintParameters { FormKind = kind, IsDraft = isDraft };
            if (defaults != null) parameters.DefaultData = defaults;
            return PdfPages.Read(print.PrintToPDF(ThreeForms, parameters));
        }

        [Fact]
        public void OneFormAPageShowsEachFormsValues()
        {
            foreach (var kind in new[] { PrintParameters.FormKindEnum.Filer, PrintParameters.FormKindEnum.VendorReciepient })
            {
                var pages = Pages(new Print_1098_2026_FrVwng(), kind);
                // One form a page: three forms give three pages, with form i's values in the top
                // half of page i.
                Assert.Equal(3, pages.Count);
                for (var i = 0; i < 3; i++)
                {
                    Assert.Contains("ACC-" + (i + 1), pages[i].Top);
                }
                var first = pages[0].Top;
                foreach (var value in new[] { "12-3456789", "First Lending Co", "Springfield, IL 62701 US", "987-65-4321", "Jane Doe", "Peoria, IL 61602 US", "1234.56", "150000.00", "05/01/2020" })
                {
                    Assert.Contains(value, first);
                }
                Assert.DoesNotContain("DRAFT", pages[0].Text);
                // Box 7 is true: its check box, and only that one, is checked.
                Assert.Equal(1, pages[0].Text.Count(c => c == '✘'));
            }
        }

        [Fact]
        public void TwoFormsAPagePackDifferentRecipientsOrRepeatOne()
        {
            var filer = Pages(new Print_5151_1098_RevApr2025_OUPUT(), PrintParameters.FormKindEnum.Filer);
            // Filer packs two forms a page, so three forms fill two pages and leave the bottom
            // half of the second page empty.
            Assert.Equal(2, filer.Count);
            Assert.Contains("ACC-1", filer[0].Top);
            Assert.Contains("ACC-2", filer[0].Bottom);
            Assert.Contains("ACC-3", filer[1].Top);
            Assert.DoesNotContain("ACC-", filer[1].Bottom);

            var vendor = Pages(new Print_5151_1098_RevApr2025_OUPUT(), PrintParameters.FormKindEnum.VendorReciepient);
            // For the vendor recipient, each page repeats one form in both halves, giving one page
            // per form.
            Assert.Equal(3, vendor.Count);
            for (var i = 0; i < 3; i++)
            {
                Assert.Contains("ACC-" + (i + 1), vendor[i].Top);
                Assert.Contains("ACC-" + (i + 1), vendor[i].Bottom);
            }
        }

        [Fact]
        public void BackersCarryNoValuesAndFollowTheirFrontsPageCount()
        {
            // Backer page counts match their fronts: 3 and 3 for the one-a-page form, and 2 and 3
            // for the two-a-page one.
            Assert.Equal(3, Pages(new Print_1098_2026_Backer_FrVwng(), PrintParameters.FormKindEnum.Filer).Count);
            Assert.Equal(3, Pages(new Print_1098_2026_Backer_FrVwng(), PrintParameters.FormKindEnum.VendorReciepient).Count);
            var filer = Pages(new Print_5151_1098_RevApr2025_Backer(), PrintParameters.FormKindEnum.Filer);
            Assert.Equal(2, filer.Count);
            Assert.Equal(3, Pages(new Print_5151_1098_RevApr2025_Backer(), PrintParameters.FormKindEnum.VendorReciepient).Count);
            Assert.Contains("5151-1098-RevApr2025-Backer", filer[0].Top);
            Assert.DoesNotContain("ACC-", filer[0].Top + filer[0].Bottom);
        }

        [Fact]
        public void DefaultDataLandsInTheSlotsItNames()
        {
            // The "#2" suffix names the second slot, the bottom half of a two-form page. On the
            // filer run the value appears only on the first page, whose bottom half holds a form,
            // and on the vendor run it appears in every bottom half.
            var defaults = new List<FieldData> { new FieldDataString { Name = "Other1_a#2", Value = "DEFAULT-TWO" } };
            var filer = Pages(new Print_5151_1098_RevApr2025_OUPUT(), PrintParameters.FormKindEnum.Filer, defaults);
            Assert.Contains("DEFAULT-TWO", filer[0].Bottom);
            Assert.DoesNotContain("DEFAULT-TWO", filer[1].Top + filer[1].Bottom);

            var vendor = Pages(new Print_5151_1098_RevApr2025_OUPUT(), PrintParameters.FormKindEnum.VendorReciepient, defaults);
            Assert.All(vendor, page => Assert.Contains("DEFAULT-TWO", page.Bottom));
        }

        [Fact]
        public void DraftPagesSayDraft()
        {
            Assert.All(Pages(new Print_1098_2026_FrVwng(), PrintParameters.FormKindEnum.Filer, isDraft: true), page => Assert.Contains("DRAFT", page.Text));
        }

        [Fact]
        public void AListWithoutFormsIsRefused()
        {
            // When no entries are forms, PrintToPDF throws.
            var error = Assert.Throws<Exception>(() => new Print_1098_2026_FrVwng().PrintToPDF(new List<object> { "not a form" }, new PrintParameters()));
            Assert.Equal("No printable forms found", error.Message);
        }
    }
}
