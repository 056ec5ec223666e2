/*
 * Lists the stored fields of a Form 1098 for the lender, the borrower, and the amounts, dates and
 * flags. Every amount, date, count and flag is nullable, so an unset value stays distinct from
 * zero or false. The trailing interfaces are empty markers for other forms, so a class can only be
 * tested against them.
 */
using System;

namespace FireFormInterfaces.Forms2026
{
    /// <summary>
    /// The stored Form 1098 fields, as the data operations read and write them.
    /// </summary>
    public interface IForm1098
    {
        /// <summary>
        /// The example reads a form back by creating a Form1098 with only this Id set and passing
        /// it to Select.
        /// </summary>
        long Id { get; set; }
        string LENDERS_TIN_ { get; set; }
        string LENDERS_firstname_ { get; set; }
        string LENDERS_lastname_ { get; set; }
        /// <summary>
        /// The example puts the lender's company name here and leaves the first and last name
        /// fields unset.
        /// </summary>
        string LENDERS_name1_ { get; set; }
        string LENDERS_street_address1_ { get; set; }
        string LENDERS_street_address2_ { get; set; }
        string LENDERS_city_ { get; set; }
        string LENDERS_state_ { get; set; }
        string LENDERS_postal_code_ { get; set; }
        string LENDERS_country_ { get; set; }
        string LENDERS_telephone_number_ { get; set; }
        string LENDERS_email_ { get; set; }
        string LENDERS_contact_name_ { get; set; }
        string BORROWERS_TIN_ { get; set; }
        /// <summary>
        /// The example stores the borrower's first name in name1 and the last name in name2.
        /// </summary>
        string BORROWERS_name1_ { get; set; }
        string BORROWERS_middle_ { get; set; }
        string BORROWERS_name2_ { get; set; }
        string BORROWERS_suffix_ { get; set; }
        string BORROWERS_businessname_ { get; set; }
        string BORROWERS_address1_ { get; set; }
        string BORROWERS_address2_ { get; set; }
        string BORROWERS_city_ { get; set; }
        string BORROWERS_state_ { get; set; }
        string BORROWERS_country_ { get; set; }
        string BORROWERS_ZIP_ { get; set; }
        string Borrowers_phone_ { get; set; }
        string Borrowers_email_ { get; set; }
        /// <summary>
        /// The example prints this as Box 1 and sets it to 1000 plus the form's Id.
        /// </summary>
        decimal? Mortgage_interest_ { get; set; }
        decimal? Outstanding_mortgage_ { get; set; }
        DateTime? Mortgage_origination_date_ { get; set; }
        decimal? Refund_overpaid_interest_ { get; set; }
        decimal? Mortgage_insurance_premiums_ { get; set; }
        decimal? Points_paid_ { get; set; }
        bool? address_securing_property_ { get; set; }
        string Description_property1_ { get; set; }
        int? Number_properties_ { get; set; }
        string Other1_a { get; set; }
        DateTime? Mortgage_acquisition_date_ { get; set; }
        string Account_number_ { get; set; }
        /// <summary>
        /// If such a flag reaches Generate as FieldDataBool, null leaves the check box untouched
        /// and false sets it to Off.
        /// </summary>
        bool? CORRECTED_ { get; set; }
        bool? VOID_ { get; set; }
    }

    // The other forms' interfaces. Form1098 only tests for them with "is".
    public interface I_1095_B { }
    public interface I_1042_S { }
    public interface I_1099_MISC { }
    public interface I_1099_NEC { }
    public interface I_1099_B { }
    public interface I_1099_DIV { }
    public interface I_1099_INT { }
    public interface I_1099_R { }
    public interface I_1099_G { }
    public interface IW_2 { }
    public interface IW_2C { }
    public interface I_1094_C { }
    public interface I_1095_C { }
    public interface I_1098_T { }
    public interface I_1099_S { }
    public interface I_1099_K { }
    public interface I_5498_QA { }
    public interface I_5498 { }
    public interface I_5498_SA { }
    public interface I_941 { }
    public interface I_1098_C { }
    public interface I_1099_C { }
    public interface I_940 { }
}
