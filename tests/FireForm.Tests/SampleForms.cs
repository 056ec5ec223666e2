/*
 * Builds a Form1098 whose Validate result has no errors. Most validation tests start from it and
 * change one or a few fields, so each expected message traces back to that change.
 */
using System;
using FireFormData.Forms2026;

namespace FireForm.Tests
{
    static class SampleForms
    {
        /// <summary>A complete, correct 1098: EIN lender, SSN borrower.</summary>
        public static Form1098 Valid(long id = 1)
        {
            // The lender TIN is EIN-shaped with a business name, and the borrower TIN is
            // SSN-shaped with first and last names in name1 and name2. Box 7 is true and Box 8 is
            // empty, and Valid(7) gives account number "ACC-7".
            return new Form1098
            {
                Id = id,
                LENDERS_TIN_ = "12-3456789",
                LENDERS_name1_ = "First Lending Co",
                LENDERS_street_address1_ = "100 Main St",
                LENDERS_city_ = "Springfield",
                LENDERS_state_ = "IL",
                LENDERS_postal_code_ = "62701",
                LENDERS_telephone_number_ = "217-555-0143",
                LENDERS_email_ = "loans@lender.com",
                BORROWERS_TIN_ = "987-65-4321",
                BORROWERS_name1_ = "Jane",
                BORROWERS_name2_ = "Doe",
                BORROWERS_address1_ = "5 Oak Ave",
                BORROWERS_city_ = "Peoria",
                BORROWERS_state_ = "IL",
                BORROWERS_country_ = "US",
                BORROWERS_ZIP_ = "61602",
                Mortgage_interest_ = 1234.56m,
                Outstanding_mortgage_ = 150000m,
                Mortgage_origination_date_ = new DateTime(2020, 5, 1),
                address_securing_property_ = true,
                Account_number_ = "ACC-" + id,
            };
        }
    }
}
