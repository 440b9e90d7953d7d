/*
 * Holds a customer's invoicing details: business and personal identity, postal address and contact
 * data. Each of these sits behind a setter that notifies only on a real change. GetError validates
 * by property name and returns a localized message from the Session, or null when the value
 * passes. The zip code, PEC and fiscal code are matched against regular expressions from the
 * Session configuration, and the VAT number is checked by VatUtils. IsVatSameFiscalCode and
 * IsSelected are kept out of JSON, so they never travel with the entity.
 */
using System;
using System.Text.RegularExpressions;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Helpers.Attributes;
using JalsaLio.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace JalsaLio.Services.InvoiceData.Entities
{
    public class CustomerInvoiceData : RichEntity, ISelectable
    {
        /// <summary>
        /// Resolved once per instance and used only by GetError, for labels and configured
        /// patterns.
        /// </summary>
        private readonly Session _session;
        public CustomerInvoiceData()
        {
            // Every construction, including one by a JSON deserializer, resolves Session here;
            // GetError dereferences the result, so it must not be null.
            _session = DependencyService.Resolve<Session>();
        }

        private Guid customerInvoiceDataId;
        public Guid CustomerInvoiceDataId
        {
            get => customerInvoiceDataId;
            set
            {
                if (customerInvoiceDataId == value)
                    return;
                OnPropertyChanging(nameof(CustomerInvoiceDataId));
                customerInvoiceDataId = value;
                OnPropertyChanged(nameof(CustomerInvoiceDataId));
            }
        }

        private Guid customerId;
        public Guid CustomerId
        {
            get => customerId;
            set
            {
                if (customerId == value)
                    return;
                OnPropertyChanging(nameof(CustomerId));
                customerId = value;
                OnPropertyChanged(nameof(CustomerId));
            }
        }

        private string businessName;
        public string BusinessName
        {
            get => businessName;
            set
            {
                // As in every string setter here, the comparison is ordinal and null-safe, so null
                // and empty count as different values.
                if (string.Equals(businessName, value))
                    return;
                OnPropertyChanging(nameof(BusinessName));
                businessName = value;
                OnPropertyChanged(nameof(BusinessName));
            }
        }

        private string vat;
        public string Vat
        {
            get => vat;
            set
            {
                if (string.Equals(vat, value))
                    return;
                OnPropertyChanging(nameof(Vat));
                vat = value;
                OnPropertyChanged(nameof(Vat));
            }
        }

        private string fiscalCode;
        public string FiscalCode
        {
            get => fiscalCode;
            set
            {
                if (string.Equals(fiscalCode, value))
                    return;
                OnPropertyChanging(nameof(FiscalCode));
                fiscalCode = value;
                OnPropertyChanged(nameof(FiscalCode));
            }
        }

        private string firstName;
        public string FirstName
        {
            get => firstName;
            set
            {
                if (string.Equals(firstName, value))
                    return;
                OnPropertyChanging(nameof(FirstName));
                firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }

        private string lastName;
        public string LastName
        {
            get => lastName;
            set
            {
                if (string.Equals(lastName, value))
                    return;
                OnPropertyChanging(nameof(LastName));
                lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }

        private string address;
        public string Address
        {
            get => address;
            set
            {
                if (string.Equals(address, value))
                    return;
                OnPropertyChanging(nameof(Address));
                address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        private string zipCode;
        public string ZipCode
        {
            get => zipCode;
            set
            {
                if (string.Equals(zipCode, value))
                    return;
                OnPropertyChanging(nameof(ZipCode));
                zipCode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }

        private string city;
        public string City
        {
            get => city;
            set
            {
                if (string.Equals(city, value))
                    return;
                OnPropertyChanging(nameof(City));
                city = value;
                OnPropertyChanged(nameof(City));
            }
        }

        private string provinceCode;
        public string ProvinceCode
        {
            get => provinceCode;
            set
            {
                if (string.Equals(provinceCode, value))
                    return;
                OnPropertyChanging(nameof(ProvinceCode));
                provinceCode = value;
                OnPropertyChanged(nameof(ProvinceCode));
            }
        }

        private string email;
        public string Email
        {
            get => email;
            set
            {
                if (string.Equals(email, value))
                    return;
                OnPropertyChanging(nameof(Email));
                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private string phone;
        public string Phone
        {
            get => phone;
            set
            {
                if (string.Equals(phone, value))
                    return;
                OnPropertyChanging(nameof(Phone));
                phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        private string pec;
        public string Pec
        {
            get => pec;
            set
            {
                if (string.Equals(pec, value))
                    return;
                OnPropertyChanging(nameof(Pec));
                pec = value;
                OnPropertyChanged(nameof(Pec));
            }
        }

        private string sdi;
        public string Sdi
        {
            get => sdi;
            set
            {
                if (string.Equals(sdi, value))
                    return;
                OnPropertyChanging(nameof(Sdi));
                sdi = value;
                OnPropertyChanged(nameof(Sdi));
            }
        }

        private bool isVatSameFiscalCode;
        /// <summary>
        /// Kept out of JSON; when true, GetError skips the fiscal-code pattern check entirely.
        /// </summary>
        [JsonIgnore]
        public bool IsVatSameFiscalCode
        {
            get => isVatSameFiscalCode;
            set
            {
                if (isVatSameFiscalCode == value)
                    return;
                OnPropertyChanging(nameof(IsVatSameFiscalCode));
                isVatSameFiscalCode = value;
                OnPropertyChanged(nameof(IsVatSameFiscalCode));
            }
        }

        private bool isSelected;
        /// <summary>
        /// Besides being left out of JSON, IsSelected carries IgnoreTracker, which
        /// IsVatSameFiscalCode does not.
        /// </summary>
        [JsonIgnore]
        [IgnoreTracker]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;
                OnPropertyChanging(nameof(IsSelected));
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Takes a property name and returns the label of the failed rule, or null. Properties
        /// without a case here, such as Email or Phone, are never reported.
        /// </summary>
        public override string GetError(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(BusinessName):
                    // BusinessName is the only required field: a null or empty value fails with
                    // the required label.
                    if (string.IsNullOrEmpty(BusinessName))
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(ZipCode):
                    // ZipCode is optional. An empty value passes, and only a non-empty one is
                    // matched against REGEX_ZIP_CODE; a value that does not match returns the
                    // zip-code label.
                    if (!string.IsNullOrEmpty(ZipCode) && !Regex.IsMatch(ZipCode, _session.GetConfigString("REGEX_ZIP_CODE")))
                        return _session.GetLabel("VALIDATION_ZIPCODE_INVALID");
                    break;
                case nameof(Pec):
                    // Pec reuses the REGEX_EMAIL pattern and is also checked only when it is
                    // non-empty.
                    if (!string.IsNullOrEmpty(Pec) && !Regex.IsMatch(Pec, _session.GetConfigString("REGEX_EMAIL")))
                        return _session.GetLabel("VALIDATION_PEC_INVALID");
                    break;
                case nameof(Vat):
                    // The VAT number goes to VatUtils instead of a configured pattern; an empty
                    // value passes.
                    if (!string.IsNullOrEmpty(Vat) && !VatUtils.IsValid(Vat))
                        return _session.GetLabel("VALIDATION_VAT_INVALID");
                    break;
                case nameof(FiscalCode):
                    // The rule is skipped when IsVatSameFiscalCode is true. For example, if "abc"
                    // fails REGEX_FISCAL_CODE, FiscalCode "abc" gives null with the flag set and
                    // the invalid label with the flag cleared.
                    if (!IsVatSameFiscalCode && !string.IsNullOrEmpty(FiscalCode) && !Regex.IsMatch(FiscalCode, _session.GetConfigString("REGEX_FISCAL_CODE")))
                        return _session.GetLabel("VALIDATION_FISCALCODE_INVALID");
                    break;
            }
            // Reached for every passing value and for any property name without a case.
            return null;
        }
    }
}
