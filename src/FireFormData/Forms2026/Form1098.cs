/*
 * Holds one 2026 form-1098 record: lender and borrower name, address and contact strings, the
 * numbered box values, and flags for corrected and void. Every string setter passes its value
 * through Truncate with a fixed limit, and the getter applies the same limit again. Explicit
 * interface properties present the lender as the payer and the borrower as the recipient, so code
 * written against those interfaces reads and writes the same backing fields. Validate clears the
 * error list, runs PayerValidation, RecipientValidation and FormValidation in that order, and
 * groups their failures into a ValidationResult. ToFieldData exports the values and the formatted
 * name and address lines as typed FieldData entries.
 */
using FireFormInterfaces;
using FireFormInterfaces.Forms2026;
using FireFormValidations;
using FireFormPDF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FireFormData.Forms2026
{
    /// <summary>
    /// The attributes tag the class with year 2026, form type "1098" and _1098_DatabaseOperations
    /// as its data-operation type. The class implements IFireFormPayerNames and
    /// IFireFormRecipientBusinessName, so the type tests in PayerValidation and RecipientValidation
    /// take their name-based branches for it.
    /// </summary>
    [FormYear(2026)]
    [FormType("1098")]
    [DataObject]
    [DataOperationClass(typeof(_1098_DatabaseOperations))]
    public class Form1098 : IForm1098, IId, IFormValidation, IFireFormPayer, IFireFormPayerContact, IFireFormPayerNames, IFireFormRecipient, IFireFormRecipientBusinessName
    {
        /// <summary>
        /// These are backing stores for the string properties below. Values arrive here already
        /// limited by the setters, so each field holds at most the length its property allows.
        /// </summary>
        private string _LENDERS_TIN_;
        private string _LENDERS_firstname_;
        private string _LENDERS_lastname_;
        private string _LENDERS_name1_;
        private string _LENDERS_street_address1_;
        private string _LENDERS_street_address2_;
        private string _LENDERS_city_;
        private string _LENDERS_state_;
        private string _LENDERS_postal_code_;
        private string _LENDERS_country_;
        private string _LENDERS_telephone_number_;
        private string _LENDERS_email_;
        private string _LENDERS_contact_name_;
        private string _BORROWERS_TIN_;
        private string _BORROWERS_name1_;
        private string _BORROWERS_middle_;
        private string _BORROWERS_name2_;
        private string _BORROWERS_suffix_;
        private string _BORROWERS_businessname_;
        private string _BORROWERS_address1_;
        private string _BORROWERS_address2_;
        private string _BORROWERS_city_;
        private string _BORROWERS_state_;
        private string _BORROWERS_country_;
        private string _BORROWERS_ZIP_;
        private string _Borrowers_phone_;
        private string _Borrowers_email_;
        private string _Description_property1_;
        private string _Other1_a;
        private string _Account_number_;
        /// <summary>
        /// Being static and readonly, this one array is shared by every instance, and only
        /// StateFilingList exposes it.
        /// </summary>
        private static readonly string[] StateFiling = 
        {
        };

        /// <summary>
        /// Builds a new List from StateFiling on every call. A caller that adds to or removes from
        /// the result changes only its own copy, never the shared static array.
        /// </summary>
        public List<string> StateFilingList()
        {
            return new List<string>(StateFiling);
        }

        /// <summary>
        /// Collects the failures that ValidateTrue records during one Validate call. Validate
        /// clears it before running any rule, so results from an earlier call never carry over.
        /// </summary>
        List<ValidatorResult> _formErrors = new List<ValidatorResult>();
        /// <summary>
        /// Holds the class property names of the lender and borrower fields, filled in by Validate.
        /// An error keyed to a name in one of these sets marks that side invalid. Because they are
        /// HashSets, calling Validate again adds no duplicates.
        /// </summary>
        HashSet<string> _payerFields = new HashSet<string>();
        HashSet<string> _recipientFields = new HashSet<string>();
        /// <summary>
        /// The constructor sets only the lender country, to "US". PayerValidation accepts no other
        /// lender country, so a new form passes that rule until a caller changes the value.
        /// </summary>
        public Form1098()
        {
            this.LENDERS_country_ = "US";
        }
        
        /// <summary>
        /// Validate passes this key into ValidationResult, which lets a result be matched back to
        /// the form it describes.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// The limit of 11 fits both TIN shapes the validation rules recognise: "12-3456789" has 10
        /// characters and "123-45-6789" has 11. The ?. lets null through without calling Truncate.
        /// </summary>
        public string LENDERS_TIN_ {
            get => this._LENDERS_TIN_?.Truncate(11);
            set => this._LENDERS_TIN_ = value?.Truncate(11);
        }
        /// <summary>
        /// The lender first and last names (20 characters each) feed LENDERS_combined_name_.
        /// PayerValidation requires them when the lender TIN has the SSN shape.
        /// </summary>
        public string LENDERS_firstname_ {
            get => this._LENDERS_firstname_?.Truncate(20);
            set => this._LENDERS_firstname_ = value?.Truncate(20);
        }
        public string LENDERS_lastname_ {
            get => this._LENDERS_lastname_?.Truncate(20);
            set => this._LENDERS_lastname_ = value?.Truncate(20);
        }
        /// <summary>
        /// This is the lender business or entity name, exposed as IFireFormPayer.Name. It is
        /// required when the TIN has the EIN shape or matches neither shape.
        /// </summary>
        public string LENDERS_name1_ {
            get => this._LENDERS_name1_?.Truncate(60);
            set => this._LENDERS_name1_ = value?.Truncate(60);
        }
        /// <summary>
        /// Both lender address lines allow 70 characters. Only the first line is required and
        /// checked for an all-zero value.
        /// </summary>
        public string LENDERS_street_address1_ {
            get => this._LENDERS_street_address1_?.Truncate(70);
            set => this._LENDERS_street_address1_ = value?.Truncate(70);
        }
        public string LENDERS_street_address2_ {
            get => this._LENDERS_street_address2_?.Truncate(70);
            set => this._LENDERS_street_address2_ = value?.Truncate(70);
        }
        public string LENDERS_city_ {
            get => this._LENDERS_city_?.Truncate(60);
            set => this._LENDERS_city_ = value?.Truncate(60);
        }
        /// <summary>
        /// The getter and setter both apply Truncate(25) and then ToUpper, so "ny" is stored as
        /// "NY" and matches the upper-case state list in PayerValidation. With null, the ?. skips
        /// both calls.
        /// </summary>
        public string LENDERS_state_ {
            get => this._LENDERS_state_?.Truncate(25).ToUpper();
            set => this._LENDERS_state_ = value?.Truncate(25).ToUpper();
        }
        public string LENDERS_postal_code_ {
            get => this._LENDERS_postal_code_?.Truncate(15);
            set => this._LENDERS_postal_code_ = value?.Truncate(15);
        }
        /// <summary>
        /// The value is upper-cased like the state, so an input of "us" becomes "US" and satisfies
        /// the ^(US)$ country check for the lender.
        /// </summary>
        public string LENDERS_country_ {
            get => this._LENDERS_country_?.Truncate(100).ToUpper();
            set => this._LENDERS_country_ = value?.Truncate(100).ToUpper();
        }
        /// <summary>
        /// The lender phone allows 15 characters, while the borrower phone below allows 25.
        /// </summary>
        public string LENDERS_telephone_number_ {
            get => this._LENDERS_telephone_number_?.Truncate(15);
            set => this._LENDERS_telephone_number_ = value?.Truncate(15);
        }
        public string LENDERS_email_ {
            get => this._LENDERS_email_?.Truncate(250);
            set => this._LENDERS_email_ = value?.Truncate(250);
        }
        public string LENDERS_contact_name_ {
            get => this._LENDERS_contact_name_?.Truncate(35);
            set => this._LENDERS_contact_name_ = value?.Truncate(35);
        }
        /// <summary>
        /// The borrower TIN uses the same limit of 11 as the lender TIN. FormValidation compares
        /// its digits against the account number.
        /// </summary>
        public string BORROWERS_TIN_ {
            get => this._BORROWERS_TIN_?.Truncate(11);
            set => this._BORROWERS_TIN_ = value?.Truncate(11);
        }
        /// <summary>
        /// BORROWERS_name1_ is exposed as the recipient FirstName and BORROWERS_name2_ as the
        /// recipient LastName, as the interface mappings below show.
        /// </summary>
        public string BORROWERS_name1_ {
            get => this._BORROWERS_name1_?.Truncate(40);
            set => this._BORROWERS_name1_ = value?.Truncate(40);
        }
        /// <summary>
        /// The limit of 1 matches the one-letter middle-initial message in RecipientValidation. The
        /// pattern there allows letters only.
        /// </summary>
        public string BORROWERS_middle_ {
            get => this._BORROWERS_middle_?.Truncate(1);
            set => this._BORROWERS_middle_ = value?.Truncate(1);
        }
        public string BORROWERS_name2_ {
            get => this._BORROWERS_name2_?.Truncate(40);
            set => this._BORROWERS_name2_ = value?.Truncate(40);
        }
        public string BORROWERS_suffix_ {
            get => this._BORROWERS_suffix_?.Truncate(20);
            set => this._BORROWERS_suffix_ = value?.Truncate(20);
        }
        /// <summary>
        /// The borrower business name is required when the borrower TIN has the EIN shape. It is an
        /// alternative to first and last names when the TIN matches neither shape.
        /// </summary>
        public string BORROWERS_businessname_ {
            get => this._BORROWERS_businessname_?.Truncate(40);
            set => this._BORROWERS_businessname_ = value?.Truncate(40);
        }
        public string BORROWERS_address1_ {
            get => this._BORROWERS_address1_?.Truncate(40);
            set => this._BORROWERS_address1_ = value?.Truncate(40);
        }
        public string BORROWERS_address2_ {
            get => this._BORROWERS_address2_?.Truncate(40);
            set => this._BORROWERS_address2_ = value?.Truncate(40);
        }
        public string BORROWERS_city_ {
            get => this._BORROWERS_city_?.Truncate(60);
            set => this._BORROWERS_city_ = value?.Truncate(60);
        }
        /// <summary>
        /// The borrower state is upper-cased like the lender state. It is checked against the US
        /// state list only when the country is US, and against the Canadian code list in
        /// FormValidation when the country matches CA.
        /// </summary>
        public string BORROWERS_state_ {
            get => this._BORROWERS_state_?.Truncate(25).ToUpper();
            set => this._BORROWERS_state_ = value?.Truncate(25).ToUpper();
        }
        public string BORROWERS_country_ {
            get => this._BORROWERS_country_?.Truncate(100).ToUpper();
            set => this._BORROWERS_country_ = value?.Truncate(100).ToUpper();
        }
        public string BORROWERS_ZIP_ {
            get => this._BORROWERS_ZIP_?.Truncate(15);
            set => this._BORROWERS_ZIP_ = value?.Truncate(15);
        }
        /// <summary>
        /// The limit of 25 leaves room for the international pattern in RecipientValidation. That
        /// pattern accepts a leading "+" with up to 19 more characters, or up to 20 characters
        /// without it.
        /// </summary>
        public string Borrowers_phone_ {
            get => this._Borrowers_phone_?.Truncate(25);
            set => this._Borrowers_phone_ = value?.Truncate(25);
        }
        public string Borrowers_email_ {
            get => this._Borrowers_email_?.Truncate(250);
            set => this._Borrowers_email_ = value?.Truncate(250);
        }
        
        /// <summary>
        /// The box amounts are nullable and have no length limit here. FormValidation tests each
        /// one with IsEmpty before applying any format rule.
        /// </summary>
        public decimal? Mortgage_interest_ { get; set; }
        
        public decimal? Outstanding_mortgage_ { get; set; }
        
        /// <summary>
        /// This is the Box 3 date. FormValidation restricts its range and uses it to decide whether
        /// Box 2 must be positive.
        /// </summary>
        public DateTime? Mortgage_origination_date_ { get; set; }
        
        public decimal? Refund_overpaid_interest_ { get; set; }
        
        public decimal? Mortgage_insurance_premiums_ { get; set; }
        
        public decimal? Points_paid_ { get; set; }
        
        /// <summary>
        /// This is the Box 7 flag. Only IsTrue is tested, so null and false both count as "not
        /// true" in the Box 7 and Box 8 rules.
        /// </summary>
        public bool? address_securing_property_ { get; set; }
        public string Description_property1_ {
            get => this._Description_property1_?.Truncate(39);
            set => this._Description_property1_ = value?.Truncate(39);
        }
        
        /// <summary>
        /// This is the Box 9 count. Its allowed minimum depends on CORRECTED_, and values must also
        /// satisfy IsLessThan(10000).
        /// </summary>
        public int? Number_properties_ { get; set; }
        public string Other1_a {
            get => this._Other1_a?.Truncate(39);
            set => this._Other1_a = value?.Truncate(39);
        }
        
        /// <summary>
        /// This is the Box 11 date. It may be blank, but when entered it must fall within 2026.
        /// </summary>
        public DateTime? Mortgage_acquisition_date_ { get; set; }
        /// <summary>
        /// The account number allows 20 characters. FormValidation restricts its characters and
        /// rejects a value whose digits equal either TIN's digits.
        /// </summary>
        public string Account_number_ {
            get => this._Account_number_?.Truncate(20);
            set => this._Account_number_ = value?.Truncate(20);
        }
        /// <summary>
        /// This flag changes two rules: the Box 9 minimum, and the rule that a 2026 Box 3 date
        /// requires Box 2 to be greater than zero.
        /// </summary>
        public bool? CORRECTED_ { get; set; }
        
        /// <summary>
        /// The combined name is rebuilt on every read from the truncated getters, so it always
        /// reflects the current borrower name fields.
        /// </summary>
        public string BORROWERS_combined_name_ =>
            new FullNameFormatter
            {
                Suffix = BORROWERS_suffix_,
                Last = BORROWERS_name2_,
                Middle = BORROWERS_middle_,
                First = BORROWERS_name1_
            }.Format();
        /// <summary>
        /// Like the combined name, this city line is computed on each read and never stored.
        /// </summary>
        public string BORROWERS_city_state_country_zip_ =>
            new CityStateZipCountryFormatter
            {
                City = BORROWERS_city_,
                State = BORROWERS_state_,
                Zip = BORROWERS_ZIP_,
                Country = BORROWERS_country_
            }.Format();
        /// <summary>
        /// The lender name line uses only the first and last names. LENDERS_name1_ does not take
        /// part in it.
        /// </summary>
        public string LENDERS_combined_name_ =>
            new PayerFullNameFormatter
            {
                Last = LENDERS_lastname_,
                First = LENDERS_firstname_
            }.Format();
        public string LENDERS_city_state_country_zip_ =>
            new CityStateZipCountryFormatter
            {
                City = LENDERS_city_,
                State = LENDERS_state_,
                Zip = LENDERS_postal_code_,
                Country = LENDERS_country_
            }.Format();
        /// <summary>
        /// VOID_ is not read by any validation rule. Only ToFieldData exports it.
        /// </summary>
        public bool? VOID_ { get; set; }

        /// <summary>
        /// The IFireFormPayer members forward to the lender properties, so writes made through the
        /// interface still pass through the truncating setters.
        /// </summary>
        string IFireFormPayer.TinNumber
        {
            get => LENDERS_TIN_;
            set => LENDERS_TIN_ = value;
        }

        string IFireFormPayer.Name 
        { 
            get => LENDERS_name1_;
            set => LENDERS_name1_ = value;
        }

        string IFireFormPayer.StreetAddress 
        { 
            get => LENDERS_street_address1_;
            set => LENDERS_street_address1_ = value;
        }

        string IFireFormPayer.StreetAddress2 
        { 
            get => LENDERS_street_address2_;
            set => LENDERS_street_address2_ = value;
        }

        string IFireFormPayer.City 
        { 
            get => LENDERS_city_;
            set => LENDERS_city_ = value;
        }

        string IFireFormPayer.State 
        { 
            get => LENDERS_state_;
            set => LENDERS_state_ = value;
        }

        string IFireFormPayer.PostalCode 
        { 
            get => LENDERS_postal_code_;
            set => LENDERS_postal_code_ = value;
        }

        string IFireFormPayer.Country 
        { 
            get => LENDERS_country_;
            set => LENDERS_country_ = value;
        }

        string IFireFormPayer.PhoneNumber 
        { 
            get => LENDERS_telephone_number_;
            set => LENDERS_telephone_number_ = value;
        }

        string IFireFormPayer.Email 
        { 
            get => LENDERS_email_;
            set => LENDERS_email_ = value;
        }

        /// <summary>
        /// The contact name comes from its own interface, IFireFormPayerContact. PayerValidation
        /// does not check it.
        /// </summary>
        string IFireFormPayerContact.Contact 
        { 
            get => LENDERS_contact_name_;
            set => LENDERS_contact_name_ = value;
        }
        
        /// <summary>
        /// These first and last names let PayerValidation reach the lender names through
        /// IFireFormPayerNames.
        /// </summary>
        string IFireFormPayerNames.FirstName 
        { 
            get => LENDERS_firstname_;
            set => LENDERS_firstname_ = value;
        }

        string IFireFormPayerNames.LastName 
        { 
            get => LENDERS_lastname_;
            set => LENDERS_lastname_ = value;
        }

        /// <summary>
        /// The IFireFormRecipient members forward to the borrower properties. Both payer and
        /// recipient declare a TinNumber, so separate mapping methods are needed to tell the two
        /// sides apart.
        /// </summary>
        string IFireFormRecipient.TinNumber 
        { 
            get => BORROWERS_TIN_;
            set => BORROWERS_TIN_ = value;
        }

        string IFireFormRecipient.FirstName 
        { 
            get => BORROWERS_name1_;
            set => BORROWERS_name1_ = value;
        }

        string IFireFormRecipient.MiddleName 
        { 
            get => BORROWERS_middle_;
            set => BORROWERS_middle_ = value;
        }

        string IFireFormRecipient.LastName 
        { 
            get => BORROWERS_name2_;
            set => BORROWERS_name2_ = value;
        }

        string IFireFormRecipient.Suffix 
        { 
            get => BORROWERS_suffix_;
            set => BORROWERS_suffix_ = value;
        }

        string IFireFormRecipient.StreetAddress1 
        { 
            get => BORROWERS_address1_;
            set => BORROWERS_address1_ = value;
        }

        string IFireFormRecipient.StreetAddress2 
        { 
            get => BORROWERS_address2_;
            set => BORROWERS_address2_ = value;
        }

        string IFireFormRecipient.City 
        { 
            get => BORROWERS_city_;
            set => BORROWERS_city_ = value;
        }

        string IFireFormRecipient.State 
        { 
            get => BORROWERS_state_;
            set => BORROWERS_state_ = value;
        }

        string IFireFormRecipient.Country 
        { 
            get => BORROWERS_country_;
            set => BORROWERS_country_ = value;
        }

        string IFireFormRecipient.PostalCode 
        { 
            get => BORROWERS_ZIP_;
            set => BORROWERS_ZIP_ = value;
        }

        string IFireFormRecipient.PhoneNumber 
        { 
            get => Borrowers_phone_;
            set => Borrowers_phone_ = value;
        }

        string IFireFormRecipient.Email 
        { 
            get => Borrowers_email_;
            set => Borrowers_email_ = value;
        }

        /// <summary>
        /// BusinessName is only reachable through IFireFormRecipientBusinessName.
        /// RecipientValidation tests for that interface before using it.
        /// </summary>
        string IFireFormRecipientBusinessName.BusinessName 
        { 
            get => BORROWERS_businessname_;
            set => BORROWERS_businessname_ = value;
        }

        /// <summary>
        /// This method turns a payer-interface property name into this class's property name, so
        /// payer errors are keyed like the entries in _payerFields. For example,
        /// nameof(IFireFormPayer.TinNumber) is "TinNumber", which maps to "LENDERS_TIN_".
        /// </summary>
        private string PayerToField(string payerFieldName)
        {
            switch (payerFieldName)
            {
                case nameof(IFireFormPayer.TinNumber) : 
                    return nameof(LENDERS_TIN_);
                case nameof(IFireFormPayerNames.FirstName) : 
                    return nameof(LENDERS_firstname_);
                case nameof(IFireFormPayerNames.LastName): 
                    return nameof(LENDERS_lastname_);
                case nameof(IFireFormPayer.Name):
                    return nameof(LENDERS_name1_);
                case nameof(IFireFormPayer.StreetAddress): 
                    return nameof(LENDERS_street_address1_);
                case nameof(IFireFormPayer.StreetAddress2): 
                    return nameof(LENDERS_street_address2_);
                case nameof(IFireFormPayer.City): 
                    return nameof(LENDERS_city_);
                case nameof(IFireFormPayer.State): 
                    return nameof(LENDERS_state_);
                case nameof(IFireFormPayer.PostalCode): 
                    return nameof(LENDERS_postal_code_);
                case nameof(IFireFormPayer.Country): 
                    return nameof(LENDERS_country_);
                case nameof(IFireFormPayer.PhoneNumber): 
                    return nameof(LENDERS_telephone_number_);
                case nameof(IFireFormPayer.Email): 
                    return nameof(LENDERS_email_);
                case nameof(IFireFormPayerContact.Contact): 
                    return nameof(LENDERS_contact_name_);
                // An unmapped name yields "". Any error logged for it is grouped under an empty
                // key that belongs to neither field set.
                default:
                    return "";
            }
        }

        /// <summary>
        /// This is the recipient counterpart of PayerToField. For example, "FirstName" maps to
        /// "BORROWERS_name1_" and "LastName" maps to "BORROWERS_name2_".
        /// </summary>
        private string RecipientToField(string recipientFieldName)
        {
            switch (recipientFieldName)
            {
                case nameof(IFireFormRecipient.TinNumber): 
                    return nameof(BORROWERS_TIN_);
                case nameof(IFireFormRecipient.FirstName): 
                    return nameof(BORROWERS_name1_);
                case nameof(IFireFormRecipient.MiddleName): 
                    return nameof(BORROWERS_middle_);
                case nameof(IFireFormRecipient.LastName): 
                    return nameof(BORROWERS_name2_);
                case nameof(IFireFormRecipient.Suffix): 
                    return nameof(BORROWERS_suffix_);
                case nameof(IFireFormRecipientBusinessName.BusinessName): 
                    return nameof(BORROWERS_businessname_);
                case nameof(IFireFormRecipient.StreetAddress1): 
                    return nameof(BORROWERS_address1_);
                case nameof(IFireFormRecipient.StreetAddress2): 
                    return nameof(BORROWERS_address2_);
                case nameof(IFireFormRecipient.City): 
                    return nameof(BORROWERS_city_);
                case nameof(IFireFormRecipient.State): 
                    return nameof(BORROWERS_state_);
                case nameof(IFireFormRecipient.Country): 
                    return nameof(BORROWERS_country_);
                case nameof(IFireFormRecipient.PostalCode): 
                    return nameof(BORROWERS_ZIP_);
                case nameof(IFireFormRecipient.PhoneNumber): 
                    return nameof(Borrowers_phone_);
                case nameof(IFireFormRecipient.Email): 
                    return nameof(Borrowers_email_);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Runs every rule and reduces the failures to a flag and a brace-wrapped string of
        /// "key":"value" pairs. There is one pair per failing field holding its messages joined by
        /// "|". Pairs are also added for "isPayerValid" and "isRecipientValid" when a side has
        /// failures, and under "form" for every distinct message.
        /// </summary>
        public ValidationResult Validate()
        {
            // Clearing first makes the result reflect only the current values.
            this._formErrors.Clear();

            _payerFields.Add(nameof(LENDERS_TIN_));
            _payerFields.Add(nameof(LENDERS_firstname_));
            _payerFields.Add(nameof(LENDERS_lastname_));
            _payerFields.Add(nameof(LENDERS_name1_));
            _payerFields.Add(nameof(LENDERS_street_address1_));
            _payerFields.Add(nameof(LENDERS_street_address2_));
            _payerFields.Add(nameof(LENDERS_city_));
            _payerFields.Add(nameof(LENDERS_state_));
            _payerFields.Add(nameof(LENDERS_postal_code_));
            _payerFields.Add(nameof(LENDERS_country_));
            _payerFields.Add(nameof(LENDERS_telephone_number_));
            _payerFields.Add(nameof(LENDERS_email_));
            _payerFields.Add(nameof(LENDERS_contact_name_));

            _recipientFields.Add(nameof(BORROWERS_TIN_));
            _recipientFields.Add(nameof(BORROWERS_name1_));
            _recipientFields.Add(nameof(BORROWERS_middle_));
            _recipientFields.Add(nameof(BORROWERS_name2_));
            _recipientFields.Add(nameof(BORROWERS_suffix_));
            _recipientFields.Add(nameof(BORROWERS_businessname_));
            _recipientFields.Add(nameof(BORROWERS_address1_));
            _recipientFields.Add(nameof(BORROWERS_address2_));
            _recipientFields.Add(nameof(BORROWERS_city_));
            _recipientFields.Add(nameof(BORROWERS_state_));
            _recipientFields.Add(nameof(BORROWERS_country_));
            _recipientFields.Add(nameof(BORROWERS_ZIP_));
            _recipientFields.Add(nameof(Borrowers_phone_));
            _recipientFields.Add(nameof(Borrowers_email_));
		
            // Pattern matching gives an interface-typed view of this same object. Reads through it
            // go to the explicit lender properties above.
            if(this is IFireFormPayer payer) {
                PayerValidation(payer);
            }

            if(this is IFireFormRecipient recipient) {
                RecipientValidation(recipient);
            }

            // FormValidation runs last, so its errors follow the payer and recipient errors in
            // _formErrors. GroupBy keeps keys in order of first appearance, so the output pairs
            // follow that order too.
            FormValidation();

            bool isFormValid = true;
            bool isPayerValid = true;
            bool isRecipientValid = true;

            List<string> response = new List<string>();

            // This set collects each failing message once across all fields, to build the "form"
            // entry.
            HashSet<string> formErrors = new HashSet<string>();
            
            // Only failures are grouped, one group per field name. A rule that names two fields
            // produces an entry in both groups.
            var groupedErrors = _formErrors.Where(q => q.IsValid == false).GroupBy(q => q.Field, (key, g) => new { field = key, validators = g.ToList() });
            foreach (var item in groupedErrors)
            {
                isFormValid =  false;
                
                List<string> pdfMessageList = new List<string>();

                // Duplicate messages for one field are dropped, so a field that fails the same
                // rule twice shows the message once.
                foreach (var validator in item.validators.Distinct())
                {
                    if (!pdfMessageList.Contains(validator.Message)) pdfMessageList.Add(validator.Message);

                    // Build the form list
                    formErrors.Add(validator.Message);
                }

                var message = String.Join("|", pdfMessageList);

                // Box fields appear in neither set, so their errors clear only isFormValid and
                // leave both side flags untouched.
                if (_payerFields.Contains(item.field))
                {
                    isPayerValid = false;
                }
                if (_recipientFields.Contains(item.field))
                {
                    isRecipientValid = false;
                }

                // Each field becomes a pair such as "Outstanding_mortgage_":"Box 2 is required.
                // Zero is accepted.". The field name and messages are inserted exactly as they
                // are.
                response.Add($"\"{item.field}\":\"{message}\"");

            }

            // The side flags are written only when false, so a valid side adds no key at all.
            if (!isPayerValid) response.Add($"\"{nameof(isPayerValid)}\":\"false\"");
            if (!isRecipientValid) response.Add($"\"{nameof(isRecipientValid)}\":\"false\"");

            var formList = String.Join("|", formErrors);

            if (formList.Length > 0) response.Add($"\"form\":\"{formList}\"");

            // If only the lender TIN and Box 2 were blank, items would be { "LENDERS_TIN_":"This
            // field is required.", "Outstanding_mortgage_":"Box 2 is required. Zero is accepted.",
            // "isPayerValid":"false", "form":... }. The form value would join those two messages
            // with "|".
            var items = "{ " + string.Join(", ", response) + " }";

            return new ValidationResult(this.Id, isFormValid, items);
        }
    
        /// <summary>
        /// Each box rule records an error when its condition is true. One field can collect several
        /// messages, and Validate joins them with "|".
        /// </summary>
        private void FormValidation()
        {
            // The first pattern for each amount allows an optional minus sign, then 1 to 10
            // digits, optionally followed by a period and 1 or 2 digits. An 11-digit whole amount
            // fails it.
            ValidateTrue(!Mortgage_interest_.IsEmpty() && !Mortgage_interest_.IsMatch("^-?([0-9]{1,10}[.][0-9]{1,2}|[0-9]{1,10}|^$)$"), "You can only enter up to 12 numeric characters in Box 1.", nameof(Mortgage_interest_));
            ValidateTrue(!Outstanding_mortgage_.IsEmpty() && !Outstanding_mortgage_.IsMatch("^-?([0-9]{1,10}[.][0-9]{1,2}|[0-9]{1,10}|^$)$"), "You can only enter up to 12 numeric characters in Box 2.", nameof(Outstanding_mortgage_));
            ValidateTrue(!Refund_overpaid_interest_.IsEmpty() && !Refund_overpaid_interest_.IsMatch("^-?([0-9]{1,10}[.][0-9]{1,2}|[0-9]{1,10}|^$)$"), "You can only enter up to 12 numeric characters in Box 4.", nameof(Refund_overpaid_interest_));
            ValidateTrue(!Mortgage_insurance_premiums_.IsEmpty() && !Mortgage_insurance_premiums_.IsMatch("^-?([0-9]{1,10}[.][0-9]{1,2}|[0-9]{1,10}|^$)$"), "You can only enter up to 12 numeric characters in Box 5.", nameof(Mortgage_insurance_premiums_));
            ValidateTrue(!Points_paid_.IsEmpty() && !Points_paid_.IsMatch("^-?([0-9]{1,10}[.][0-9]{1,2}|[0-9]{1,10}|^$)$"), "You can only enter up to 12 numeric characters in Box 6.", nameof(Points_paid_));
            // The second pattern for each amount has no minus sign and a looser integer part. A
            // value such as -5 passes the first pattern, fails this one, and gets only "Please
            // enter a valid amount.".
            ValidateTrue(!Mortgage_interest_.IsEmpty() && !Mortgage_interest_.IsMatch("^\\d+(\\.?\\d{1,2})?$"), "Please enter a valid amount.", nameof(Mortgage_interest_));
            ValidateTrue(!Outstanding_mortgage_.IsEmpty() && !Outstanding_mortgage_.IsMatch("^\\d+(\\.?\\d{1,2})?$"), "Please enter a valid amount.", nameof(Outstanding_mortgage_));
            ValidateTrue(!Refund_overpaid_interest_.IsEmpty() && !Refund_overpaid_interest_.IsMatch("^\\d+(\\.?\\d{1,2})?$"), "Please enter a valid amount.", nameof(Refund_overpaid_interest_));
            ValidateTrue(!Mortgage_insurance_premiums_.IsEmpty() && !Mortgage_insurance_premiums_.IsMatch("^\\d+(\\.?\\d{1,2})?$"), "Please enter a valid amount.", nameof(Mortgage_insurance_premiums_));
            ValidateTrue(!Points_paid_.IsEmpty() && !Points_paid_.IsMatch("^\\d+(\\.?\\d{1,2})?$"), "Please enter a valid amount.", nameof(Points_paid_));
            // Any origination date up to 01/01/1753 that satisfies IsBetween gets the generic
            // invalid-date message.
            ValidateTrue(Mortgage_origination_date_.IsBetween("01/01/0001", "01/01/1753"), "Please enter a valid date.", nameof(Mortgage_origination_date_));
            // From 01/02/1753 through 12/31/1799, or from 01/01/2027 onward, the Box 3 date gets
            // the 1800 to 2026 range message. For example, a date in 2030 fails this rule.
            ValidateTrue(!Mortgage_origination_date_.IsEmpty() && (Mortgage_origination_date_.IsBetween("01/02/1753", "12/31/1799") || Mortgage_origination_date_.IsBetween("01/01/2027", "12/31/9999")), "Please enter a date between 1/1/1800 and 12/31/2026 in Box 3.", nameof(Mortgage_origination_date_));
            // Box 2 is the only box that is always required. A value of zero is not empty, so it
            // passes.
            ValidateTrue(Outstanding_mortgage_.IsEmpty(), "Box 2 is required. Zero is accepted.", nameof(Outstanding_mortgage_));
            // Together with the next rule, exactly one of Box 7 and Box 8 must be filled. If Box 7
            // is true and Box 8 has text, both fields get the first message. If Box 7 is not true
            // and Box 8 is blank, both get the second.
            ValidateTrue(address_securing_property_.IsTrue() && !Description_property1_.IsEmpty(), "Box 8 must be blank if Box 7 is True.", nameof(address_securing_property_), nameof(Description_property1_));
            ValidateTrue(!address_securing_property_.IsTrue() && Description_property1_.IsEmpty(), "Box 8 is required if Box 7 is not True.", nameof(address_securing_property_), nameof(Description_property1_));
            // An entered Box 11 date must fall within 2026. A blank date skips the check.
            ValidateTrue(!Mortgage_acquisition_date_.IsEmpty() && !Mortgage_acquisition_date_.IsBetween("01/01/2026", "12/31/2026"), "Date in Box 11 must be between 1/1/2026 - 12/31/2026 if entered.", nameof(Mortgage_acquisition_date_));
            // The upper bound is IsLessThan(10000), so a count of 12000 fails with the four-digit
            // message.
            ValidateTrue(!Number_properties_.IsEmpty() && !Number_properties_.IsLessThan(10000), "Box 9 should only allow up to 4 numeric characters." , nameof(Number_properties_));
            // On an uncorrected form, Box 9 must be blank or at least 2, so a count of 1 fails. On
            // a corrected form, the next rule lowers the minimum to any value greater than zero,
            // so 1 passes and 0 fails.
            ValidateTrue(!CORRECTED_.IsTrue() && !Number_properties_.IsEmpty() && Number_properties_.IsLessThan(2), "Box 9 must be greater than 1 or blank. " , nameof(Number_properties_));
            ValidateTrue(CORRECTED_.IsTrue() && !Number_properties_.IsEmpty() && !Number_properties_.IsGreaterThan(0), "Box 9 must be greater than zero or blank.", nameof(Number_properties_));
            // This rule applies only to uncorrected forms with a 2026 origination date. There, an
            // entered Box 2 that is not greater than zero marks both Box 3 and Box 2. A blank Box
            // 2 is left to the required-field rule above.
            ValidateTrue(!CORRECTED_.IsTrue() && Mortgage_origination_date_.IsBetween("01/01/2026", "12/31/2026") && !Outstanding_mortgage_.IsEmpty() && !Outstanding_mortgage_.IsGreaterThan(0), "Box 2 must be greater than zero if the date in Box 3 is in 2026.", nameof(Mortgage_origination_date_), nameof(Outstanding_mortgage_));

            ValidateTrue(!Other1_a.IsEmpty() && Other1_a.Length > 39, "You can only enter up to 39 characters.", nameof(Other1_a));
            // Non-digits are stripped from both sides before comparing. For example, account
            // "123456789" and TIN "12-3456789" both reduce to "123456789", so the account number
            // is rejected.
            ValidateTrue(!Account_number_.IsEmpty() && !LENDERS_TIN_.IsEmpty() && Regex.Replace(Account_number_, "[^0-9]+", "", RegexOptions.Compiled).IsEqual(Regex.Replace(LENDERS_TIN_, "[^0-9]+", "", RegexOptions.Compiled)), "Account number cannot be the recipient's/lender's TIN.", nameof(Account_number_));
            ValidateTrue(!Account_number_.IsEmpty() && !BORROWERS_TIN_.IsEmpty() && Regex.Replace(Account_number_, "[^0-9]+", "", RegexOptions.Compiled).IsEqual(Regex.Replace(BORROWERS_TIN_, "[^0-9]+", "", RegexOptions.Compiled)), "Account number cannot be the payer's/borrower's TIN.", nameof(Account_number_));
            // The account number fails if any character falls outside letters, digits and - ' . ,
            // &, or if its first character is not a letter or digit. For example, "-A12" fails on
            // its first character. The short-circuit keeps [0] from being read once IsEmpty
            // reports empty.
            ValidateTrue(!Account_number_.IsEmpty() && (Regex.IsMatch(Account_number_, "[^A-Za-z0-9-'.,&]", RegexOptions.Compiled) || Regex.IsMatch(Account_number_[0].ToString(), "[^A-Za-z0-9]", RegexOptions.Compiled)), "Only characters including A-Z, 0-9, hyphens ( - ), apostrophes ('), period (.), comma (,) and ampersand (&) can be used in Account Number. Must start with letter or number.", nameof(Account_number_));
            // When the borrower country matches CA and a state is entered, the state must be one
            // of the listed province and territory codes.
            ValidateTrue(BORROWERS_country_.IsMatch("CA") && !BORROWERS_state_.IsEmpty() && !BORROWERS_state_.IsMatch("^(AB|BC|MB|NB|NL|NS|NT|NU|ON|PE|QC|SK|YT)$"), "Please enter a valid Canadian Province or Territory code in Payer/Borrower Box 'State or province'.", nameof(BORROWERS_state_));

        }
        /// <summary>
        /// PayerValidation checks the lender through the payer interfaces. Each rule's error is
        /// keyed by PayerToField, so it lands under the LENDERS_ property name.
        /// </summary>
        private void PayerValidation(IFireFormPayer payer)
        {
            // The TIN is required regardless of its shape. The shape only decides which name
            // fields the next rules demand.
            ValidateTrue(payer.TinNumber.IsEmpty(), "This field is required.", PayerToField(nameof(payer.TinNumber)));

            // Name rules depend on the TIN shape: ##-####### counts as an EIN and ###-##-#### as
            // an SSN. The business name is required for an EIN, first and last names for an SSN,
            // and the business name again when the TIN matches neither shape.
            if(this is IFireFormPayerNames payerNamesForm) {
            ValidateTrue(payer.Name.IsEmpty() && payer.TinNumber.IsMatch("^\\d{2}-\\d{7}$"), "Payer's business or entity name is required when TIN type is EIN.", PayerToField(nameof(payer.Name)));

            ValidateTrue(payer.Name.IsEmpty() && !payer.TinNumber.IsMatch("^\\d{2}-\\d{7}$") && !payer.TinNumber.IsMatch("^\\d{3}-\\d{2}-\\d{4}$"), "Payer's business or entity name is required.", PayerToField(nameof(payer.Name)));

            ValidateTrue(payerNamesForm.FirstName.IsEmpty() && payer.TinNumber.IsMatch("^\\d{3}-\\d{2}-\\d{4}$"), "Payer's first name is required if TIN type is SSN.", PayerToField(nameof(IFireFormPayerNames.FirstName)));

            ValidateTrue(payerNamesForm.LastName.IsEmpty() && payer.TinNumber.IsMatch("^\\d{3}-\\d{2}-\\d{4}$"), "Payer’s last name is required if TIN type is SSN.", PayerToField(nameof(IFireFormPayerNames.LastName)));
            } else
            {
            ValidateTrue(payer.Name.IsEmpty(), "Payer's name is required.", PayerToField(nameof(payer.Name)));
            }

            // An entered name may contain only letters, digits, commas, periods, ampersands,
            // apostrophes, hyphens and spaces.
            ValidateTrue(!payer.Name.IsEmpty() && !payer.Name.IsMatch("^[a-zA-Z0-9,.&'\\- ]*$|^$"), "Payer name may only contain A-Z, 0-9, hyphens, apostrophes, period, comma, and ampersand.", PayerToField(nameof(payer.Name)));

            ValidateTrue(payer.StreetAddress.IsEmpty(), "This field is required.", PayerToField(nameof(payer.StreetAddress)));
            // The address is trimmed before the zero test, so " 000 " counts as all zeros and is
            // rejected.
            ValidateTrue(!payer.StreetAddress.IsEmpty() && payer.StreetAddress.Trim().IsMatch("^[0]+$"), "Please enter a valid Address.", PayerToField(nameof(payer.StreetAddress)));

            ValidateTrue(payer.Country.IsEmpty(), "This field is required.", PayerToField(nameof(payer.Country)));
            // The lender country must equal exactly "US". Because the setter upper-cases the
            // value, "us" also passes.
            ValidateTrue(!payer.Country.IsEmpty() && !payer.Country.IsMatch("^(US)$"), "Only US is accepted for Payer country.", PayerToField(nameof(payer.Country)));

            ValidateTrue(payer.State.IsEmpty(), "This field is required.", PayerToField(nameof(payer.State)));
            // The lender state is checked against a fixed list of US state, territory and military
            // codes. This happens whenever a state is entered, because the country must be US
            // anyway.
            ValidateTrue(!payer.State.IsEmpty() && !payer.State.IsMatch("^(AL|AK|AZ|AR|CA|CO|CT|DE|DC|FL|GA|HI|ID|IL|IN|IA|KS|KY|LA|ME|MD|MA|MI|MN|MS|MO|MT|NE|NV|NH|NJ|NM|NY|NC|ND|OH|OK|OR|PA|RI|SC|SD|TN|TX|UT|VT|VA|WA|WV|WI|WY|AS|GU|PR|VI|AA|AE|AP|FM|MP|MH|PW)$"), "Please enter a valid state code.", PayerToField(nameof(payer.State)));

            ValidateTrue(payer.City.IsEmpty(), "This field is required.", PayerToField(nameof(payer.City)));
            // The city is trimmed and then checked against the same character set as the name.
            ValidateTrue(!payer.City.IsEmpty() && !payer.City.Trim().IsMatch("^[a-zA-Z0-9,.&'\\- ]*$|^$"), "Please enter a valid City.", PayerToField(nameof(payer.City)));

            ValidateTrue(payer.PostalCode.IsEmpty(), "This field is required.", PayerToField(nameof(payer.PostalCode)));
            
            // Forms of type I_1042_S skip the ZIP format check. Other forms need 5 digits, 9
            // digits, or 5 digits, a hyphen and 4 digits, such as "12345-6789".
            if (!(this is I_1042_S)) {
            ValidateTrue(!payer.PostalCode.IsEmpty() && !payer.PostalCode.IsMatch("^(\\d{5})$|^(\\d{9})$|^(\\d{5})-(\\d{4})$"), "Please enter a valid ZIP code.", PayerToField(nameof(payer.PostalCode)));
            }

            // The pattern accepts a ten-digit number with an optional parenthesised area code and
            // hyphens or spaces. It rejects repeated-digit numbers such as 111-111-1111, the runs
            // 123-456-7890 and 987-654-3210, a 000 area code and a 000 exchange. The check runs
            // only when the country is blank, US or CA.
            ValidateTrue(!payer.PhoneNumber.IsEmpty() && (payer.Country.IsEmpty() || payer.Country.IsEqual("US") || payer.Country.IsEqual("CA")) && !payer.PhoneNumber.IsMatch("^(?!\\(?111\\)?-? *(111)-? *-?(1111))(?!\\(?222\\)?-? *(222)-? *-?(2222))(?!\\(?333\\)?-? *(333)-? *-?(3333))(?!\\(?444\\)?-? *(444)-? *-?(4444))(?!\\(?555\\)?-? *(555)-? *-?(5555))(?!\\(?666\\)?-? *(666)-? *-?(6666))(?!\\(?777\\)?-? *(777)-? *-?(7777))(?!\\(?888\\)?-? *(888)-? *-?(8888))(?!\\(?999\\)?-? *(999)-? *-?(9999))(?!\\(?987\\)?-? *(654)-? *-?(3210))(?!\\(?123\\)?-? *(456)-? *-?(7890))(?!\\(?000\\)?)\\(?\\d{3}\\)?-? *(?!000)\\d{3}-? *-?\\d{4}$"), "Please enter a valid phone number.", PayerToField(nameof(payer.PhoneNumber)));
            // An entered email needs a local part of allowed symbols with single ".", "-" or "+"
            // separators, then "@", then a domain with at least one dotted segment.
            ValidateTrue(!payer.Email.IsEmpty() && !payer.Email.IsMatch("^(([A-Za-z0-9~!#$%^&*_+{}|?’=/`](\\.|-|\\+){0,1})+[A-Za-z0-9~!#$%^&*_+{}|?’=/`]|[A-Za-z0-9])\\@([A-Za-z0-9])+((-){0,1}[A-Za-z0-9]+)+((\\.){1}[A-Za-z0-9]+)+$"), "Please enter a valid email.", PayerToField(nameof(payer.Email)));

            // Each of these lines makes the phone required for certain form types, with a
            // role-specific label. The lines are independent, so a form matching several types
            // gets several messages.
            if (this is I_1099_MISC || this is I_1099_NEC || this is I_1099_B || this is I_1099_DIV || this is I_1099_INT || this is I_1099_R || this is I_1099_G) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Payer Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is IW_2 || this is IW_2C || this is I_1094_C || this is I_1095_C) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Employer Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_1098_T || this is I_1099_S || this is I_1099_K) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Filer Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_1095_B || this is I_5498_QA) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Issuer Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_5498) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Trustee or Issuer Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_5498_SA || this is I_941) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Trustee Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            // This test is always true for this class, so the lender phone is required here under
            // the "Lender" label.
            if (this is Form1098 || this is I_1098_C) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Lender Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_1099_C) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Creditor Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_1042_S) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Witholding Agent Telephone no.", PayerToField(nameof(payer.PhoneNumber)));
            if (this is I_940) ValidateTrue(payer.PhoneNumber.IsEmpty(), "Please enter a valid Employer Telephone no.", PayerToField(nameof(payer.PhoneNumber)));

        }

        /// <summary>
        /// RecipientValidation checks the borrower through the recipient interfaces. Each rule's
        /// error is keyed by RecipientToField, so it lands under the BORROWERS_ or Borrowers_
        /// property name.
        /// </summary>
        private void RecipientValidation(IFireFormRecipient recipient)
        {
            // The TIN is required unless the form is of type I_1095_B.
            if (!(this is I_1095_B)) ValidateTrue(recipient.TinNumber.IsEmpty(), "This field is required.", RecipientToField(nameof(recipient.TinNumber)));

            ValidateTrue(!recipient.FirstName.IsEmpty() && !recipient.FirstName.IsMatch("^[a-zA-Z0-9,.&'\\- ]*$|^$"), "Recipient first name may only contain A-Z, 0-9, hyphens, apostrophes, period, comma, and ampersand.", RecipientToField(nameof(recipient.FirstName)));

            // This branch runs for forms with a recipient business name. An EIN-shaped TIN
            // requires the business name, and an SSN-shaped TIN requires first and last names. A
            // TIN of neither shape requires either the business name or both names, and a failure
            // there marks all three fields.
            if(this is IFireFormRecipientBusinessName recipientForm)
            {         
                ValidateTrue(recipientForm.BusinessName.IsEmpty() && recipient.TinNumber.IsMatch("^\\d{2}-\\d{7}$"), "Recipient's business or entity name is required when TIN type is EIN.", RecipientToField(nameof(recipientForm.BusinessName)));

                ValidateTrue(recipient.FirstName.IsEmpty() && recipient.TinNumber.IsMatch("^\\d{3}-\\d{2}-\\d{4}$"), "Recipient's first name is required if TIN type is SSN.", RecipientToField(nameof(recipient.FirstName)));
                ValidateTrue(recipient.LastName.IsEmpty() && recipient.TinNumber.IsMatch("^\\d{3}-\\d{2}-\\d{4}$"), "Recipient's last name is required if TIN type is SSN.", RecipientToField(nameof(recipient.LastName)));

                ValidateTrue(recipientForm.BusinessName.IsEmpty() && (recipient.FirstName.IsEmpty() || recipient.LastName.IsEmpty()) && !recipient.TinNumber.IsMatch("^\\d{3}-\\d{2}-\\d{4}$") && !recipient.TinNumber.IsMatch("^\\d{2}-\\d{7}$"),"You must enter either both first and last name or business or entity name.", RecipientToField(nameof(recipient.FirstName)), RecipientToField(nameof(recipient.LastName)), RecipientToField(nameof(recipientForm.BusinessName)));
            } else {
                ValidateTrue(recipient.LastName.IsEmpty(), "Recipient's last name is required.", RecipientToField(nameof(recipient.LastName)));
            }

            ValidateTrue(!recipient.LastName.IsEmpty() && !recipient.LastName.IsMatch("^[a-zA-Z0-9,.&'\\- ]*$|^$"), "Recipient last name may only contain A-Z, 0-9, hyphens, apostrophes, period, comma, and ampersand.", RecipientToField(nameof(recipient.LastName)));
            // The middle initial must contain letters only. Its length is already held to 1 by the
            // property.
            ValidateTrue(!recipient.MiddleName.IsEmpty() && !recipient.MiddleName.IsMatch("^[a-zA-Z]*$|^$"), "Recipient's Middle Initial may only contain 1 alpha character.", RecipientToField(nameof(recipient.MiddleName)));
            ValidateTrue(!recipient.Suffix.IsEmpty() && !recipient.Suffix.IsMatch("^[a-zA-Z0-9,.&'\\- ]*$|^$"), "Recipient suffix may only contain A-Z, 0-9, hyphens, apostrophes, period, comma, and ampersand.", RecipientToField(nameof(recipient.Suffix)));

            ValidateTrue(recipient.StreetAddress1.IsEmpty(), "This field is required.", RecipientToField(nameof(recipient.StreetAddress1)));
            // The address is trimmed before the zero test, as for the payer.
            ValidateTrue(!recipient.StreetAddress1.IsEmpty() && recipient.StreetAddress1.Trim().IsMatch("^[0]+$"), "Please enter a valid Address.", RecipientToField(nameof(recipient.StreetAddress1)));

            ValidateTrue(recipient.Country.IsEmpty(), "This field is required.", RecipientToField(nameof(recipient.Country)));
            // The borrower country must be one of the listed two-letter codes.
            ValidateTrue(!recipient.Country.IsEmpty() && !recipient.Country.IsMatch("^(AF|AX|AL|AG|AQ|AN|AO|AV|AY|AC|AR|AM|AA|AT|AS|AU|AJ|BF|BA|FQ|BG|BB|BO|BE|BH|BN|BD|BT|BL|BK|BC|BV|BR|IO|VI|BX|BU|UV|BM|BY|CB|CM|CA|CV|CJ|CT|CD|CI|CH|KT|IP|CK|CO|CN|CF|CG|CW|CR|CS|IV|HR|CU|UC|CY|EZ|DA|DX|DJ|DO|DR|TT|EC|EG|ES|EK|ER|EN|ET|FK|FO|FM|FJ|FI|FR|FP|FS|GB|GA|GG|GM|GH|GI|GR|GL|GJ|GQ|GT|GK|GV|PU|GY|HA|HM|VT|HO|HK|HQ|HU|IC|IN|ID|IR|IZ|EI|IS|IT|JM|JN|JA|DQ|JE|JQ|JO|KZ|KE|KQ|KR|KN|KS|KV|KU|KG|LA|LG|LE|LT|LI|LY|LS|LH|LU|MC|MK|MA|MI|MY|MV|ML|MT|IM|RM|MR|MP|MF|MX|MQ|MD|MN|MG|MJ|MH|MO|MZ|WA|NR|BQ|NP|NL|NC|NZ|NU|NG|NI|NE|NF|CQ|NO|MU|OC|PK|PS|LQ|PM|PP|PF|PA|PE|RP|PC|PL|PO|RQ|QA|RO|RS|RW|TB|RN|WS|SM|TP|SA|SG|RI|SE|SL|SN|NN|LO|SI|BP|SO|SF|SX|SP|PG|CE|SH|SC|ST|SB|VC|SU|NS|SV|WZ|SW|SZ|SY|TW|TI|TZ|TH|TO|TL|TN|TD|TS|TU|TX|TK|TV|UG|UP|AE|UK|US|UY|UZ|NH|VE|VM|VQ|WQ|WF|WI|YM|ZA|ZI|OD)$"), "Please enter a valid country code.", RecipientToField(nameof(recipient.Country)));

            ValidateTrue(recipient.State.IsEmpty(), "This field is required.", RecipientToField(nameof(recipient.State)));
            // The US state list applies only when the borrower country equals "US". Other
            // countries need any non-blank state, except CA, whose codes FormValidation checks.
            ValidateTrue(!recipient.Country.IsEmpty() && recipient.Country.IsEqual("US") && !recipient.State.IsEmpty() && !recipient.State.IsMatch("^(AL|AK|AZ|AR|CA|CO|CT|DE|DC|FL|GA|HI|ID|IL|IN|IA|KS|KY|LA|ME|MD|MA|MI|MN|MS|MO|MT|NE|NV|NH|NJ|NM|NY|NC|ND|OH|OK|OR|PA|RI|SC|SD|TN|TX|UT|VT|VA|WA|WV|WI|WY|AS|GU|PR|VI|AA|AE|AP|FM|MP|MH|PW)$"), "Please enter a valid state code.", RecipientToField(nameof(recipient.State)));

            ValidateTrue(recipient.City.IsEmpty(), "This field is required.", RecipientToField(nameof(recipient.City)));
            ValidateTrue(!recipient.City.IsEmpty() && !recipient.City.Trim().IsMatch("^[a-zA-Z0-9,.&'\\- ]*$|^$"), "Please enter a valid City.", RecipientToField(nameof(recipient.City)));

            ValidateTrue(recipient.PostalCode.IsEmpty(), "This field is required.", RecipientToField(nameof(recipient.PostalCode)));
            if (!(this is I_1042_S)) {
            // The ZIP format is enforced only for US borrowers and only on forms not of type
            // I_1042_S.
            ValidateTrue(!recipient.Country.IsEmpty() && recipient.Country.IsEqual("US") && !recipient.PostalCode.IsEmpty() && !recipient.PostalCode.IsMatch("^(\\d{5})$|^(\\d{9})$|^(\\d{5})-(\\d{4})$"), "Please enter a valid ZIP code.", RecipientToField(nameof(recipient.PostalCode)));
            }

            // Blank, US and CA countries use the ten-digit pattern from PayerValidation.
            ValidateTrue(!recipient.PhoneNumber.IsEmpty() && (recipient.Country.IsEmpty() || recipient.Country.IsEqual("US") || recipient.Country.IsEqual("CA")) && !recipient.PhoneNumber.IsMatch("^(?!\\(?111\\)?-? *(111)-? *-?(1111))(?!\\(?222\\)?-? *(222)-? *-?(2222))(?!\\(?333\\)?-? *(333)-? *-?(3333))(?!\\(?444\\)?-? *(444)-? *-?(4444))(?!\\(?555\\)?-? *(555)-? *-?(5555))(?!\\(?666\\)?-? *(666)-? *-?(6666))(?!\\(?777\\)?-? *(777)-? *-?(7777))(?!\\(?888\\)?-? *(888)-? *-?(8888))(?!\\(?999\\)?-? *(999)-? *-?(9999))(?!\\(?987\\)?-? *(654)-? *-?(3210))(?!\\(?123\\)?-? *(456)-? *-?(7890))(?!\\(?000\\)?)\\(?\\d{3}\\)?-? *(?!000)\\d{3}-? *-?\\d{4}$"), "Please enter a valid phone number.", RecipientToField(nameof(recipient.PhoneNumber)));

            // Since && binds tighter than ||, this rule covers a blank country or any country
            // other than US and CA. A blank country therefore meets both phone rules, and its
            // phone must pass both patterns.
            ValidateTrue(!recipient.PhoneNumber.IsEmpty() && (recipient.Country.IsEmpty() || !recipient.Country.IsEqual("US") && !recipient.Country.IsEqual("CA")) && !recipient.PhoneNumber.IsMatch("^([+][\\d\\s\\(\\)-]{1,19}|[\\d\\s\\(\\)-]{1,20})$"), "Please enter a valid phone number.", RecipientToField(nameof(recipient.PhoneNumber)));

            // The email pattern is the same as the payer email pattern.
            ValidateTrue(!recipient.Email.IsEmpty() && !recipient.Email.IsMatch("^(([A-Za-z0-9~!#$%^&*_+{}|?’=/`](\\.|-|\\+){0,1})+[A-Za-z0-9~!#$%^&*_+{}|?’=/`]|[A-Za-z0-9])\\@([A-Za-z0-9])+((-){0,1}[A-Za-z0-9]+)+((\\.){1}[A-Za-z0-9]+)+$"), "Please enter a valid email.", RecipientToField(nameof(recipient.Email)));
        }

        /// <summary>
        /// ValidateTrue records a failure when the condition is true. It adds one ValidatorResult
        /// per field name, so a multi-field rule puts the same message under each field, and each
        /// of those fields can mark its own side invalid.
        /// </summary>
        private void ValidateTrue(bool trueExpression, string message , params string[] fields)
        {
            if (trueExpression)
            {
                foreach (var field in fields)
                {
                    _formErrors.Add(new ValidatorResult(false, message, field));
                }
            }
        }

        private void ValidateFalse(bool falseExpression, string message , params string[] fields)
        {
            if (!falseExpression)
            {
                foreach(var field in fields)
                {
                    _formErrors.Add(new ValidatorResult(false, message, field));
                }
            }
        }
        /// <summary>
        /// Every property except Id is exported in a fixed order, each wrapped in a FieldData type
        /// that matches its kind: string, decimal, date, bool or int. Each entry's name is the
        /// property name with "#" appended.
        /// </summary>
        public List<FieldData> ToFieldData()
        {
                    List<FieldData> fieldData = new List<FieldData>();
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_TIN_#", Value = LENDERS_TIN_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_firstname_#", Value = LENDERS_firstname_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_lastname_#", Value = LENDERS_lastname_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_name1_#", Value = LENDERS_name1_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_street_address1_#", Value = LENDERS_street_address1_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_street_address2_#", Value = LENDERS_street_address2_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_city_#", Value = LENDERS_city_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_state_#", Value = LENDERS_state_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_postal_code_#", Value = LENDERS_postal_code_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_country_#", Value = LENDERS_country_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_telephone_number_#", Value = LENDERS_telephone_number_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_email_#", Value = LENDERS_email_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_contact_name_#", Value = LENDERS_contact_name_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_TIN_#", Value = BORROWERS_TIN_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_name1_#", Value = BORROWERS_name1_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_middle_#", Value = BORROWERS_middle_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_name2_#", Value = BORROWERS_name2_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_suffix_#", Value = BORROWERS_suffix_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_businessname_#", Value = BORROWERS_businessname_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_address1_#", Value = BORROWERS_address1_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_address2_#", Value = BORROWERS_address2_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_city_#", Value = BORROWERS_city_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_state_#", Value = BORROWERS_state_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_country_#", Value = BORROWERS_country_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_ZIP_#", Value = BORROWERS_ZIP_});
                    fieldData.Add(new FieldDataString{ Name ="Borrowers_phone_#", Value = Borrowers_phone_});
                    fieldData.Add(new FieldDataString{ Name ="Borrowers_email_#", Value = Borrowers_email_});
                    fieldData.Add(new FieldDataDecimal{ Name ="Mortgage_interest_#", Value = Mortgage_interest_});
                    fieldData.Add(new FieldDataDecimal{ Name ="Outstanding_mortgage_#", Value = Outstanding_mortgage_});
                    fieldData.Add(new FieldDataDate{ Name ="Mortgage_origination_date_#", Value = Mortgage_origination_date_});
                    fieldData.Add(new FieldDataDecimal{ Name ="Refund_overpaid_interest_#", Value = Refund_overpaid_interest_});
                    fieldData.Add(new FieldDataDecimal{ Name ="Mortgage_insurance_premiums_#", Value = Mortgage_insurance_premiums_});
                    fieldData.Add(new FieldDataDecimal{ Name ="Points_paid_#", Value = Points_paid_});
                    fieldData.Add(new FieldDataBool{ Name ="address_securing_property_#", Value = address_securing_property_});
                    fieldData.Add(new FieldDataString{ Name ="Description_property1_#", Value = Description_property1_});
                    fieldData.Add(new FieldDataInt{ Name ="Number_properties_#", Value = Number_properties_});
                    fieldData.Add(new FieldDataString{ Name ="Other1_a#", Value = Other1_a});
                    fieldData.Add(new FieldDataDate{ Name ="Mortgage_acquisition_date_#", Value = Mortgage_acquisition_date_});
                    fieldData.Add(new FieldDataString{ Name ="Account_number_#", Value = Account_number_});
                    fieldData.Add(new FieldDataBool{ Name ="CORRECTED_#", Value = CORRECTED_});
                    // These four entries are computed on export from the formatter properties, so
                    // they always match the current name and address fields.
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_combined_name_#", Value = BORROWERS_combined_name_});
                    fieldData.Add(new FieldDataString{ Name ="BORROWERS_city_state_country_zip_#", Value = BORROWERS_city_state_country_zip_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_combined_name_#", Value = LENDERS_combined_name_});
                    fieldData.Add(new FieldDataString{ Name ="LENDERS_city_state_country_zip_#", Value = LENDERS_city_state_country_zip_});
                    fieldData.Add(new FieldDataBool{ Name ="VOID_#", Value = VOID_});
                    return fieldData;
        }
    
        private string StripLeadingUnderscore(string value)
        {
            if (value.Length < 2) return value;
            return value[0] == '_' && char.IsDigit(value[1]) ? value.Substring(1) : value;
        }

    }
}
