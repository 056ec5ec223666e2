/*
 * Checks Form1098.Validate by changing fields on a valid sample and comparing the Errors text.
 * That text has one "field":"message" entry per failing field, and isPayerValid or
 * isRecipientValid set to "false" when a lender or borrower field fails. It ends with a "form"
 * entry joining the distinct messages with '|', and a clean form gives "{  }". Many asserts match
 * exact text, so any change to wording, spacing or entry order in the validator breaks them.
 */
using System;
using FireFormData.Forms2026;
using Xunit;

namespace FireForm.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Because the baseline yields "{  }", every entry in the returned text comes from the
        /// change the caller applies.
        /// </summary>
        static string Errors(Action<Form1098> change)
        {
            var form = SampleForms.Valid();
            change(form);
            return form.Validate().Errors;
        }

        [Fact]
        public void ValidFormPassesAndMistakesAreNamedByField()
        {
            var valid = SampleForms.Valid(7).Validate();
            Assert.True(valid.IsValid);
            // The id given to the sample comes back on the result.
            Assert.Equal(7, valid.Id);
            // The empty result is a brace pair with two spaces inside, the exact text later
            // asserts compare against.
            Assert.Equal("{  }", valid.Errors);

            // This sets one lender fault, one borrower fault and one account fault. The expected
            // text lists the three field entries in that order, then both flags, then the form
            // entry repeating the same three messages joined by '|'.
            var form = SampleForms.Valid(8);
            form.LENDERS_city_ = null;
            form.BORROWERS_ZIP_ = "1234";
            form.Account_number_ = "-A1";
            var result = form.Validate();
            Assert.False(result.IsValid);
            Assert.Equal("{ \"LENDERS_city_\":\"This field is required.\", \"BORROWERS_ZIP_\":\"Please enter a valid ZIP code.\", "
                + "\"Account_number_\":\"Only characters including A-Z, 0-9, hyphens ( - ), apostrophes ('), period (.), comma (,) and ampersand (&) can be used in Account Number. Must start with letter or number.\", "
                + "\"isPayerValid\":\"false\", \"isRecipientValid\":\"false\", "
                + "\"form\":\"This field is required.|Please enter a valid ZIP code.|Only characters including A-Z, 0-9, hyphens ( - ), apostrophes ('), period (.), comma (,) and ampersand (&) can be used in Account Number. Must start with letter or number.\" }",
                result.Errors);
        }

        [Fact]
        public void RequiredFieldsAreListedOnceInTheFormEntry()
        {
            var result = new Form1098().Validate().Errors;
            foreach (var field in new[] { "LENDERS_TIN_", "LENDERS_street_address1_", "LENDERS_state_", "LENDERS_city_", "LENDERS_postal_code_",
                "BORROWERS_TIN_", "BORROWERS_address1_", "BORROWERS_country_", "BORROWERS_state_", "BORROWERS_city_", "BORROWERS_ZIP_" })
            {
                Assert.Contains($"\"{field}\":\"This field is required.\"", result);
            }
            // A missing lender phone and a missing Box 2 get their own wording, not the shared
            // required message.
            Assert.Contains("\"LENDERS_telephone_number_\":\"Please enter a valid Lender Telephone no.\"", result);
            Assert.Contains("\"Outstanding_mortgage_\":\"Box 2 is required. Zero is accepted.\"", result);
            // Eleven fields carry "This field is required.", yet the text after the form key must
            // hold it once, so the form entry lists each distinct message only once.
            var formList = result.Substring(result.IndexOf("\"form\":"));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(formList, @"This field is required\."));
        }

        [Fact]
        public void LenderNameRulesFollowTheTinType()
        {
            // The baseline lender TIN is EIN-shaped, so dropping name1 asks for a business name.
            Assert.Contains("\"LENDERS_name1_\":\"Payer's business or entity name is required when TIN type is EIN.\"", Errors(f => f.LENDERS_name1_ = null));

            // With an SSN-shaped TIN the lender needs firstname and lastname instead. The exact
            // match shows that name1 is then not flagged and only isPayerValid is set.
            var ssn = Errors(f => { f.LENDERS_TIN_ = "123-45-6789"; f.LENDERS_name1_ = null; });
            Assert.Equal("{ \"LENDERS_firstname_\":\"Payer's first name is required if TIN type is SSN.\", \"LENDERS_lastname_\":\"Payer’s last name is required if TIN type is SSN.\", "
                + "\"isPayerValid\":\"false\", \"form\":\"Payer's first name is required if TIN type is SSN.|Payer’s last name is required if TIN type is SSN.\" }", ssn);
            Assert.Equal("{  }", Errors(f => { f.LENDERS_TIN_ = "123-45-6789"; f.LENDERS_name1_ = null; f.LENDERS_firstname_ = "Al"; f.LENDERS_lastname_ = "Stone"; }));

            // A nine-digit TIN with no hyphens has neither shape and gets the wording without a
            // TIN type; "@" is outside the allowed name characters.
            Assert.Contains("\"LENDERS_name1_\":\"Payer's business or entity name is required.\"", Errors(f => { f.LENDERS_TIN_ = "123456789"; f.LENDERS_name1_ = null; }));
            Assert.Contains("\"LENDERS_name1_\":\"Payer name may only contain", Errors(f => f.LENDERS_name1_ = "Lend@rs"));
        }

        [Fact]
        public void BorrowerNameRulesFollowTheTinType()
        {
            // For an SSN-shaped borrower TIN, name1 and name2 serve as first and last name, and no
            // business name is asked for.
            var ssn = Errors(f => { f.BORROWERS_name1_ = null; f.BORROWERS_name2_ = null; });
            Assert.Contains("\"BORROWERS_name1_\":\"Recipient's first name is required if TIN type is SSN.\"", ssn);
            Assert.Contains("\"BORROWERS_name2_\":\"Recipient's last name is required if TIN type is SSN.\"", ssn);
            Assert.DoesNotContain("BORROWERS_businessname_", ssn);

            // Switching only the borrower TIN to the EIN shape still demands businessname, even
            // though name1 and name2 are filled.
            Assert.Equal("{ \"BORROWERS_businessname_\":\"Recipient's business or entity name is required when TIN type is EIN.\", \"isRecipientValid\":\"false\", "
                + "\"form\":\"Recipient's business or entity name is required when TIN type is EIN.\" }", Errors(f => f.BORROWERS_TIN_ = "98-7654321"));

            // With an unhyphenated TIN and only a first name, all three name fields get the same
            // either-or message. A business name alone then clears it.
            var neither = Errors(f => { f.BORROWERS_TIN_ = "987654321"; f.BORROWERS_name2_ = null; });
            foreach (var field in new[] { "BORROWERS_name1_", "BORROWERS_name2_", "BORROWERS_businessname_" })
            {
                Assert.Contains($"\"{field}\":\"You must enter either both first and last name or business or entity name.\"", neither);
            }
            Assert.Equal("{  }", Errors(f => { f.BORROWERS_TIN_ = "987654321"; f.BORROWERS_name2_ = null; f.BORROWERS_businessname_ = "Doe Trust"; }));

            Assert.Contains("\"BORROWERS_middle_\":\"Recipient's Middle Initial may only contain 1 alpha character.\"", Errors(f => f.BORROWERS_middle_ = "4"));
        }

        [Fact]
        public void CountryStateZipAndPhoneDependOnTheCountry()
        {
            Assert.Contains("\"LENDERS_country_\":\"Only US is accepted for Payer country.\"", Errors(f => f.LENDERS_country_ = "ca"));
            Assert.Contains("\"LENDERS_state_\":\"Please enter a valid state code.\"", Errors(f => f.LENDERS_state_ = "ZZ"));
            Assert.Contains("\"LENDERS_telephone_number_\":\"Please enter a valid phone number.\"", Errors(f => f.LENDERS_telephone_number_ = "555-555-5555"));
            Assert.Contains("\"BORROWERS_country_\":\"Please enter a valid country code.\"", Errors(f => f.BORROWERS_country_ = "XX"));
            // "ON" is not accepted as a state code while the borrower country is US.
            Assert.Contains("\"BORROWERS_state_\":\"Please enter a valid state code.\"", Errors(f => f.BORROWERS_state_ = "ON"));

            // Outside the US the state code and the ZIP format are not checked; Canada checks its provinces.
            Assert.Equal("{  }", Errors(f => { f.BORROWERS_country_ = "UK"; f.BORROWERS_state_ = "Kent"; f.BORROWERS_ZIP_ = "CT1 2AB"; f.Borrowers_phone_ = "+44 20 1234 5678"; }));
            // Lowercase "on" is accepted as a province, and a Canadian postal code passes the ZIP
            // field; "IL" fails on the next line.
            Assert.Equal("{  }", Errors(f => { f.BORROWERS_country_ = "CA"; f.BORROWERS_state_ = "on"; f.BORROWERS_ZIP_ = "K1A 0B1"; f.Borrowers_phone_ = "613-555-0100"; }));
            Assert.Contains("\"BORROWERS_state_\":\"Please enter a valid Canadian Province", Errors(f => { f.BORROWERS_country_ = "CA"; f.BORROWERS_state_ = "IL"; }));
            // Phones are checked outside the US too: "+44 20 1234 5678" passes above, but a number
            // with letters fails.
            Assert.Contains("\"Borrowers_phone_\":\"Please enter a valid phone number.\"", Errors(f => { f.BORROWERS_country_ = "UK"; f.Borrowers_phone_ = "+44 (20) abc"; }));
            // A number starting with 000 fails even though it has the usual 3-3-4 grouping.
            Assert.Contains("\"Borrowers_phone_\":\"Please enter a valid phone number.\"", Errors(f => f.Borrowers_phone_ = "000-555-0100"));
            Assert.Contains("\"Borrowers_email_\":\"Please enter a valid email.\"", Errors(f => f.Borrowers_email_ = "jane@"));
        }

        [Fact]
        public void BoxAmountsDatesAndCounts()
        {
            // Ten integer digits plus cents pass Box 1, and a Box 2 of zero is accepted.
            Assert.Equal("{  }", Errors(f => { f.Mortgage_interest_ = 1234567890.12m; f.Outstanding_mortgage_ = 0m; }));
            // Eleven integer digits fail, even with no cents.
            Assert.Contains("\"Mortgage_interest_\":\"You can only enter up to 12 numeric characters in Box 1.\"", Errors(f => f.Mortgage_interest_ = 12345678901m));
            // A negative Box 6 amount gets the generic amount message and no Box 6-specific one.
            Assert.Contains("\"Points_paid_\":\"Please enter a valid amount.\"", Errors(f => f.Points_paid_ = -5m));
            Assert.DoesNotContain("Box 6", Errors(f => f.Points_paid_ = -5m));
            Assert.Contains("\"Outstanding_mortgage_\":\"Box 2 is required. Zero is accepted.\"", Errors(f => f.Outstanding_mortgage_ = null));

            // 1753-01-01 gets the invalid-date message, while 1799-12-31 gets the range message.
            Assert.Contains("\"Mortgage_origination_date_\":\"Please enter a valid date.\"", Errors(f => f.Mortgage_origination_date_ = new DateTime(1753, 1, 1)));
            Assert.Contains("\"Mortgage_origination_date_\":\"Please enter a date between 1/1/1800 and 12/31/2026 in Box 3.\"", Errors(f => f.Mortgage_origination_date_ = new DateTime(1799, 12, 31)));
            Assert.Contains("in Box 3.", Errors(f => f.Mortgage_origination_date_ = new DateTime(2027, 1, 1)));
            // 12/31/2026 is the last accepted Box 3 date and a blank Box 3 is allowed; Box 11 must
            // fall inside 2026.
            Assert.Equal("{  }", Errors(f => f.Mortgage_origination_date_ = new DateTime(2026, 12, 31)));
            Assert.Equal("{  }", Errors(f => f.Mortgage_origination_date_ = null));
            Assert.Contains("\"Mortgage_acquisition_date_\":\"Date in Box 11 must be between 1/1/2026 - 12/31/2026 if entered.\"", Errors(f => f.Mortgage_acquisition_date_ = new DateTime(2025, 12, 31)));

            // A Box 3 date in 2026 needs a Box 2 above zero, on an original return only.
            var box2 = "Box 2 must be greater than zero if the date in Box 3 is in 2026.";
            // The message is attached to both Outstanding_mortgage_ and
            // Mortgage_origination_date_, and the next line asserts the second.
            Assert.Contains($"\"Outstanding_mortgage_\":\"{box2}\"", Errors(f => { f.Mortgage_origination_date_ = new DateTime(2026, 3, 1); f.Outstanding_mortgage_ = 0m; }));
            Assert.Contains($"\"Mortgage_origination_date_\":\"{box2}\"", Errors(f => { f.Mortgage_origination_date_ = new DateTime(2026, 3, 1); f.Outstanding_mortgage_ = 0m; }));
            Assert.Equal("{  }", Errors(f => { f.Mortgage_origination_date_ = new DateTime(2026, 3, 1); f.Outstanding_mortgage_ = 0m; f.CORRECTED_ = true; }));

            // On an original return Box 9 must exceed 1; a corrected return accepts 1 but still
            // rejects 0. 9999 passes and 10000 fails the four-digit limit.
            Assert.Contains("\"Number_properties_\":\"Box 9 must be greater than 1 or blank. \"", Errors(f => f.Number_properties_ = 1));
            Assert.Equal("{  }", Errors(f => { f.Number_properties_ = 1; f.CORRECTED_ = true; }));
            Assert.Contains("\"Number_properties_\":\"Box 9 must be greater than zero or blank.\"", Errors(f => { f.Number_properties_ = 0; f.CORRECTED_ = true; }));
            Assert.Equal("{  }", Errors(f => f.Number_properties_ = 9999));
            Assert.Contains("\"Number_properties_\":\"Box 9 should only allow up to 4 numeric characters.\"", Errors(f => f.Number_properties_ = 10000));
        }

        [Fact]
        public void AccountNumberMayNotBeATinAndKeepsToItsCharacters()
        {
            // The lender TIN as account number gives the "recipient's/lender's" message, and the
            // borrower TIN gives the "payer's/borrower's" one.
            Assert.Contains("\"Account_number_\":\"Account number cannot be the recipient's/lender's TIN.\"", Errors(f => f.Account_number_ = "12-3456789"));
            // The dotted "987.65.4321" still matches the hyphenated borrower TIN, so the
            // comparison does not depend on the separator characters.
            Assert.Contains("\"Account_number_\":\"Account number cannot be the payer's/borrower's TIN.\"", Errors(f => f.Account_number_ = "987.65.4321"));
            // A space is outside the allowed set. The next line uses every allowed punctuation
            // mark after a leading letter and passes.
            Assert.Contains("Must start with letter or number.", Errors(f => f.Account_number_ = "A 1"));
            Assert.Equal("{  }", Errors(f => f.Account_number_ = "A1-O'K.,&"));
        }

        [Fact]
        public void Boxes7And8ExcludeEachOther()
        {
            // The baseline has Box 7 true, so adding a Box 8 description flags both fields.
            var blank = Errors(f => f.Description_property1_ = "12 Elm St");
            Assert.Contains("\"address_securing_property_\":\"Box 8 must be blank if Box 7 is True.\"", blank);
            Assert.Contains("\"Description_property1_\":\"Box 8 must be blank if Box 7 is True.\"", blank);
            // With Box 7 null, Box 8 becomes required; Box 7 false with a description passes.
            Assert.Contains("\"Description_property1_\":\"Box 8 is required if Box 7 is not True.\"", Errors(f => f.address_securing_property_ = null));
            Assert.Equal("{  }", Errors(f => { f.address_securing_property_ = false; f.Description_property1_ = "12 Elm St"; }));
        }
    }
}
