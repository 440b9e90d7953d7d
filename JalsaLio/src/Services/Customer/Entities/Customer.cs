/*
 * Bindable customer profile entity whose setters skip unchanged values and otherwise wrap each
 * field write in the RichEntity changing/changed notifications. HaveWond is computed from the
 * lowest bit of RegistrationFlow parsed as an integer, so the RegistrationFlow setter also
 * notifies for HaveWond. GetError checks the three password fields as one group: once any of them
 * is filled, all three are required, and the repeated password must match the new one. Error texts
 * are looked up as labels through a Session that the constructor resolves from the Xamarin.Forms
 * DependencyService, so a Session must be registered before a Customer is created.
 */
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace JalsaLio.Services.Customer.Entities
{
    public class Customer : RichEntity
    {
        public enum SexEnum { Male, Female }

        /// <summary>
        /// Used only by GetError to turn validation keys into display labels.
        /// </summary>
        private readonly Session _session;

        private Guid _customerId;
        private Guid _userId;
        private bool _enabled;
        private string _firstName;
        private string _lastName;
        private string _email;
        private DateTime? _bornDate;
        private SexEnum _sex;
        private string _phone;
        private string _address;
        private string _civicNumber;
        private string _city;
        private string _zipCode;
        private string _provinceCode;
        private string _profession;
        private string _cardCode;
        private string _cardProfile;
        private int? _cardScore;
        private decimal? _cardWallet;
        private string _registrationFlow;
        private string _note;
        private string _couponingCustomerId;
        private bool _consentProgram;
        private bool _consentTreatment;
        private bool _consentAdvertising;
        /// <summary>
        /// Form-only fields for a password change; GetError validates them together rather than one
        /// by one.
        /// </summary>
        private string _oldPassword;
        private string _newPassword;
        private string _repeatNewPassword;
        /// <summary>
        /// Child collections replaced as whole lists; adding or removing items in place raises no
        /// notification from this class.
        /// </summary>
        private List<CustomerAllergen> _customerAllergens;
        private List<CustomerCulinaryPreference> _customerCulinaryPreferences;
        private List<CustomerBrand> _customerBrands;

        /// <summary>
        /// Resolved here, once per instance, so GetError can read labels without any setup call
        /// after construction.
        /// </summary>
        public Customer()
        {
            _session = DependencyService.Resolve<Session>();
        }


        public Guid CustomerId
        {
            get => _customerId;
            set
            {
                // Equal values return early, so reassigning the current value raises neither the
                // changing nor the changed notification; the other Guid, bool and enum setters use
                // the same guard.
                if (_customerId == value)
                    return;

                OnPropertyChanging();
                _customerId = value;
                OnPropertyChanged(nameof(CustomerId));
            }
        }
        public Guid UserId
        {
            get => _userId;
            set
            {
                if (_userId == value)
                    return;

                OnPropertyChanging();
                _userId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }
        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;

                OnPropertyChanging();
                _enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }
        public string FirstName
        {
            get => _firstName;
            set
            {
                // Ordinal comparison is case-sensitive, and two nulls count as equal, so "Anna"
                // replacing "anna" notifies but null replacing null does not; every string setter
                // follows this pattern.
                if ((string.Equals(_firstName, value, StringComparison.Ordinal) == true))
                    return;

                OnPropertyChanging();
                _firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }
        public string LastName
        {
            get => _lastName;
            set
            {
                if ((string.Equals(_lastName, value, StringComparison.Ordinal) == true))
                    return;

                OnPropertyChanging();
                _lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                if ((string.Equals(_email, value, StringComparison.Ordinal) == true))
                    return;

                OnPropertyChanging();
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }
        public DateTime? BornDate
        {
            get => _bornDate;
            set
            {
                // Here the changing notification is raised before the equality check, so a
                // listener receives it even when the value turns out to be equal and no changed
                // notification follows.
                OnPropertyChanging();

                // Lifted nullable comparison: null equals null, and null never equals a date.
                if ((BornDate == value))
                    return;

                _bornDate = value;
                OnPropertyChanged(nameof(BornDate));
            }
        }
        public SexEnum Sex
        {
            get => _sex;
            set
            {
                if (_sex == value)
                    return;

                OnPropertyChanging();
                _sex = value;
                OnPropertyChanged(nameof(Sex));
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                if ((string.Equals(_phone, value, StringComparison.Ordinal) == true))
                    return;

                OnPropertyChanging();
                _phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                if ((string.Equals(_address, value, StringComparison.Ordinal) == true))
                    return;

                OnPropertyChanging();
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        public string CivicNumber
        {
            get => _civicNumber;
            set
            {
                if ((string.Equals(_civicNumber, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _civicNumber = value;
                OnPropertyChanged(nameof(CivicNumber));
            }
        }
        public string City
        {
            get => _city;
            set
            {
                if ((string.Equals(_city, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _city = value;
                OnPropertyChanged(nameof(City));
            }
        }
        public string ZipCode
        {
            get => _zipCode;
            set
            {
                if ((string.Equals(_zipCode, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _zipCode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }
        public string ProvinceCode
        {
            get => _provinceCode;
            set
            {
                if ((string.Equals(_provinceCode, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _provinceCode = value;
                OnPropertyChanged(nameof(ProvinceCode));
            }
        }
        public string Profession
        {
            get => _profession;
            set
            {
                if ((string.Equals(_profession, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _profession = value;
                OnPropertyChanged(nameof(Profession));
            }
        }
        public string CardCode
        {
            get => _cardCode;
            set
            {
                if ((string.Equals(_cardCode, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _cardCode = value;
                OnPropertyChanged(nameof(CardCode));
            }
        }
        public string CardProfile
        {
            get => _cardProfile;
            set
            {
                if ((string.Equals(_cardProfile, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _cardProfile = value;
                OnPropertyChanged(nameof(CardProfile));
            }
        }
        public int? CardScore
        {
            get => _cardScore;
            set
            {
                // Same order as BornDate: changing is raised first, even when the value is
                // unchanged.
                OnPropertyChanging();

                if ((CardScore == value))
                    return;

                _cardScore = value;
                OnPropertyChanged(nameof(CardScore));
            }
        }
        public decimal? CardWallet
        {
            get => _cardWallet;
            set
            {
                OnPropertyChanging();

                // A null wallet compared with 0 counts as different, so setting 0 over null
                // notifies.
                if ((CardWallet == value))
                    return;

                _cardWallet = value;
                OnPropertyChanged(nameof(CardWallet));
            }
        }
        public string RegistrationFlow
        {
            get => _registrationFlow;
            set
            {
                if ((string.Equals(_registrationFlow, value, StringComparison.Ordinal)))
                    return;

                // HaveWond has no field of its own and reads RegistrationFlow, so bindings on it
                // are told about the change here, around the write that alters its result.
                OnPropertyChanging(nameof(HaveWond));
                OnPropertyChanging();
                _registrationFlow = value;
                OnPropertyChanged(nameof(HaveWond));
                OnPropertyChanged(nameof(RegistrationFlow));
            }
        }

        public string Note
        {
            get => _note;
            set
            {
                if ((string.Equals(_note, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _note = value;
                OnPropertyChanged(nameof(Note));
            }
        }

        public string CouponingCustomerId
        {
            get => _couponingCustomerId;
            set
            {
                if ((string.Equals(_couponingCustomerId, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _couponingCustomerId = value;
                OnPropertyChanged(nameof(CouponingCustomerId));
            }
        }

        public bool ConsentProgram
        {
            get => _consentProgram;
            set
            {
                if (_consentProgram == value)
                    return;

                OnPropertyChanging();
                _consentProgram = value;
                OnPropertyChanged(nameof(ConsentProgram));
            }
        }
        public bool ConsentTreatment
        {
            get => _consentTreatment;
            set
            {
                if (_consentTreatment == value)
                    return;

                OnPropertyChanging();
                _consentTreatment = value;
                OnPropertyChanged(nameof(ConsentTreatment));
            }
        }
        public bool ConsentAdvertising
        {
            get => _consentAdvertising;
            set
            {
                if (_consentAdvertising == value)
                    return;

                OnPropertyChanging();
                _consentAdvertising = value;
                OnPropertyChanged(nameof(ConsentAdvertising));
            }
        }

        public string OldPassword
        {
            get => _oldPassword;
            set
            {
                if ((string.Equals(_oldPassword, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _oldPassword = value;
                OnPropertyChanged(nameof(OldPassword));
            }
        }
        public string NewPassword
        {
            get => _newPassword;
            set
            {
                if ((string.Equals(_newPassword, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
            }
        }
        public string RepeatNewPassword
        {
            get => _repeatNewPassword;
            set
            {
                if ((string.Equals(_repeatNewPassword, value, StringComparison.Ordinal)))
                    return;

                OnPropertyChanging();
                _repeatNewPassword = value;
                OnPropertyChanged(nameof(RepeatNewPassword));
            }
        }


        public List<CustomerAllergen> CustomerAllergens
        {
            get => _customerAllergens;
            set
            {
                OnPropertyChanging();

                // List<T> does not override Equals, so this is a reference check: the same
                // instance returns early, while a new list with identical items still counts as a
                // change.
                if ((Equals(CustomerAllergens, value)))
                    return;

                _customerAllergens = value;
                OnPropertyChanged(nameof(CustomerAllergens));
            }
        }

        public List<CustomerCulinaryPreference> CustomerCulinaryPreferences
        {
            get => _customerCulinaryPreferences;
            set
            {
                OnPropertyChanging();

                if ((Equals(CustomerCulinaryPreferences, value)))
                    return;

                _customerCulinaryPreferences = value;
                OnPropertyChanged(nameof(CustomerCulinaryPreferences));
            }
        }

        public List<CustomerBrand> CustomerBrands
        {
            get => _customerBrands;
            set
            {
                OnPropertyChanging();

                // Reference comparison again, with the changing notification already raised above.
                if (Equals(CustomerBrands, value))
                    return;

                _customerBrands = value;
                OnPropertyChanged(nameof(CustomerBrands));
            }
        }


        /// <summary>
        /// True when the lowest bit of RegistrationFlow, read as a base-10 integer, is set.
        /// </summary>
        public bool HaveWond
        {
            get
            {
                // On a null, empty or non-numeric value TryParse leaves flags at 0, so the result
                // is false; "3" gives 3 & 1 = 1, so true, while "2" gives 0, so false.
                int.TryParse(RegistrationFlow, out int flags);

                return ((flags & 0b0001) == 0b0001);


            }
        }

        /// <summary>
        /// Returns a localized message for the named property, or null when it is valid; names
        /// other than the three password fields always return null.
        /// </summary>
        public override string GetError(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(OldPassword):

                    // An empty old password is allowed only while both new fields are also empty;
                    // for example, Old "" with New "abc" reports it as required.
                    if (string.IsNullOrEmpty(OldPassword))
                        if (!string.IsNullOrEmpty(NewPassword) || !string.IsNullOrEmpty(RepeatNewPassword))
                            return _session.GetLabel("VALIDATION_REQUIRED");
                    break;

                case nameof(NewPassword):

                    // Same rule seen from the new password: it is required as soon as either of
                    // the other two is filled.
                    if (string.IsNullOrEmpty(NewPassword))
                        if (!string.IsNullOrEmpty(OldPassword) || !string.IsNullOrEmpty(RepeatNewPassword))
                            return _session.GetLabel("VALIDATION_REQUIRED");
                    break;

                case nameof(RepeatNewPassword):

                    // Required when either other field is filled; this check comes first, so an
                    // empty repeat reports "required" rather than "not match".
                    if (string.IsNullOrEmpty(RepeatNewPassword))
                        if (!string.IsNullOrEmpty(OldPassword) || !string.IsNullOrEmpty(NewPassword))
                            return _session.GetLabel("VALIDATION_REQUIRED");

                    // The match check runs only when NewPassword has non-whitespace text; New
                    // "abc" with Repeat "abd" gives the mismatch label, while New " " is never
                    // compared.
                    if (!String.IsNullOrWhiteSpace(NewPassword) && NewPassword != RepeatNewPassword)
                        return _session.GetLabel("VALIDATION_PASSWORD_NOT_MATCH");

                    break;
            }
            return null;
        }

    }



}
