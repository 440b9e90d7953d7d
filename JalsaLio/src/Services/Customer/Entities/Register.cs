/*
 * Holds the data for a new customer's registration and the validation messages for its required
 * fields. The constructor resolves the session from the Xamarin.Forms DependencyService and fills
 * ShouldSerialize with a list of property names; RepeatPassword and ConsentRegulation are not in
 * it. GetError maps one property name to a localized label from the session, or to null when that
 * field passes. Each setter returns without raising PropertyChanged when the new value equals the
 * stored one.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace JalsaLio.Services.Customer.Entities
{
    public class Register : Common.Entities.BaseEntity
    {
        #region Fields

        private string _email;
        private string _password;
        private string _repeatPassword;
        private string _firstName;
        private string _lastName;
        /// <summary>
        /// GetError requires ConsentRegulation and ConsentProgram to be true; ConsentTreatment and
        /// ConsentAdvertising may stay false without an error.
        /// </summary>
        private bool _consentRegulation;
        private bool _consentProgram;
        private bool _consentTreatment;
        private bool _consentAdvertising;
        /// <summary>
        /// BornDate is nullable so that an unset date can be told apart from a chosen one; GetError
        /// reports it as required while it is null.
        /// </summary>
        private DateTime? _bornDate;
        /// <summary>
        /// Sex starts as Male, the enum's first member with value 0, until it is set, and GetError
        /// never checks it.
        /// </summary>
        private SexEnum _sex;
        private string _phone;
        private string _address;
        private string _civicNumber;
        private string _city;
        private string _zipCode;
        private string _provinceCode;
        private string _profession;
        private string _note;
        /// <summary>
        /// The session supplies the validation labels. It is resolved once in the constructor, so a
        /// Session must be resolvable from DependencyService before any Register is created.
        /// </summary>
        private readonly Common.Session _session;

        #endregion
        #region Enums

        public enum SexEnum
        {
            Male,
            Female
        }

        #endregion

        #region Properties

        public string Email
        {
            get => _email;
            set
            {
                // Ordinal comparison is case-sensitive, so changing only the letter case of the
                // text counts as a change and raises both events.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Email));
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                // Changing Password does not check RepeatPassword again; the mismatch message
                // appears only when GetError is asked about RepeatPassword.
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Password));
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set
            {
                if (string.Equals(_repeatPassword, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(RepeatPassword));
                _repeatPassword = value;
                OnPropertyChanged(nameof(RepeatPassword));
            }
        }

        public string FirstName
        {
            get => _firstName;
            set
            {
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(FirstName));
                _firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(LastName));
                _lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }

        public bool ConsentRegulation
        {
            get => _consentRegulation;
            set
            {
                // The bool setters compare with ==, so ticking a box that is already ticked raises
                // no events.
                if (_consentRegulation == value)
                    return;

                OnPropertyChanging(nameof(ConsentRegulation));
                _consentRegulation = value;
                OnPropertyChanged(nameof(ConsentRegulation));
            }
        }

        public bool ConsentProgram
        {
            get => _consentProgram;
            set
            {
                if (_consentProgram == value)
                    return;

                OnPropertyChanging(nameof(ConsentProgram));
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

                OnPropertyChanging(nameof(ConsentTreatment));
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

                OnPropertyChanging(nameof(ConsentAdvertising));
                _consentAdvertising = value;
                OnPropertyChanged(nameof(ConsentAdvertising));
            }
        }

        public DateTime? BornDate
        {
            get => _bornDate;
            set
            {
                OnPropertyChanging(nameof(BornDate));
                if (Equals(BornDate, value))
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
                // The enum is compared by its underlying value, so reassigning the current sex
                // raises no events.
                if (_sex == value)
                    return;

                OnPropertyChanging(nameof(Sex));
                _sex = value;
                OnPropertyChanged(nameof(Sex));
            }
        }

        public string Phone
        {
            get => _phone;
            set
            {
                if (string.Equals(_phone, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Phone));
                _phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        public string Address
        {
            get => _address;
            set
            {
                if (string.Equals(_address, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Address));
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        public string CivicNumber
        {
            get => _civicNumber;
            set
            {
                if (string.Equals(_civicNumber, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(CivicNumber));
                _civicNumber = value;
                OnPropertyChanged(nameof(CivicNumber));
            }
        }

        public string City
        {
            get => _city;
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(City));
                _city = value;
                OnPropertyChanged(nameof(City));
            }
        }

        public string ZipCode
        {
            get => _zipCode;
            set
            {
                // ZipCode is the only address field that GetError requires.
                if (string.Equals(_zipCode, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(ZipCode));
                _zipCode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }

        public string ProvinceCode
        {
            get => _provinceCode;
            set
            {
                if (string.Equals(_provinceCode, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(ProvinceCode));
                _provinceCode = value;
                OnPropertyChanged(nameof(ProvinceCode));
            }
        }

        public string Profession
        {
            get => _profession;
            set
            {
                if (string.Equals(_profession, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Profession));
                _profession = value;
                OnPropertyChanged(nameof(Profession));
            }
        }

        public string Note
        {
            get => _note;
            set
            {
                if (string.Equals(_note, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Note));
                _note = value;
                OnPropertyChanged(nameof(Note));
            }
        }

        #endregion
        #region Constructor

        public Register()
        {
            // The session is kept in a readonly field because every GetError call reads its labels
            // from it.
            _session = DependencyService.Resolve<Common.Session>();
            // Both Consent checks and the password match rely on properties that are not all in
            // this list: RepeatPassword and ConsentRegulation are left out, and every other
            // property is listed.
            ShouldSerialize = new List<string>
            {
                nameof(Email),
                nameof(Password),
                nameof(FirstName),
                nameof(LastName),
                nameof(BornDate),
                nameof(Sex),
                nameof(Phone),
                nameof(Address),
                nameof(CivicNumber),
                nameof(City),
                nameof(ZipCode),
                nameof(ProvinceCode),
                nameof(Profession),
                nameof(Note),
                nameof(ConsentAdvertising),
                nameof(ConsentProgram),
                nameof(ConsentTreatment)
            };
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Returns the message of the first rule that fails for the given property, and null for
        /// names the switch does not list, such as Email, Phone, Address or City. Each case reads
        /// only its own property, except RepeatPassword, which also reads Password.
        /// </summary>
        public override string GetError(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(FirstName):
                    // IsNullOrEmpty treats both null and "" as missing, but a value of only spaces
                    // passes; the same holds for LastName, Password and ZipCode.
                    if (string.IsNullOrEmpty(FirstName))
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(LastName):
                    if (string.IsNullOrEmpty(LastName))
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(BornDate):
                    // Only a null date fails; any set value passes, with no range check.
                    if (!BornDate.HasValue)
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(Password):
                    if (string.IsNullOrEmpty(Password))
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                // The empty check runs before the match check, so an empty repeat gets the
                // required message rather than the mismatch one.
                case nameof(RepeatPassword):
                    if (string.IsNullOrEmpty(RepeatPassword))
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    // String != is an ordinal comparison, so a case difference counts as a
                    // mismatch. With Password "abc1" and RepeatPassword "abc2" this returns the
                    // VALIDATION_PASSWORD_NOT_MATCH label; with both "abc1" the method returns
                    // null.
                    if (Password != RepeatPassword)
                        return _session.GetLabel("VALIDATION_PASSWORD_NOT_MATCH");
                    break;
                case nameof(ConsentProgram):
                    // A consent fails while it is false, and a bool starts as false, so this error
                    // shows until the box is ticked.
                    if (!ConsentProgram)
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(ConsentRegulation):
                    if (!ConsentRegulation)
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(ZipCode):
                    if (string.IsNullOrEmpty(ZipCode))
                        return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
            }

            // Null means no error for this property.
            return null;
        }

        #endregion
    }
}
