/*
 * Holds one saved payment card for display and editing. Each setter returns early when the value
 * is unchanged; otherwise it calls OnPropertyChanging, stores the value, and passes the property's
 * name from the nested Fields class to FieldChanged. CardNumber is computed from LastFourDigits,
 * so that setter reports both names. GetError validates the two text fields the user fills in,
 * using the Session resolved at construction to fetch localized messages.
 */
using System;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Extensions;
using JalsaLio.Helpers.Attributes;
using Xamarin.Forms;

namespace JalsaLio.Services.PaymentCard.Entities
{
    public class CustomerCard : RichEntity, ISelectable
    {
        /// <summary>
        /// Resolved once in the constructor and used only by GetError to look up the validation
        /// label.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Others is the first member, so default(CardTypeEnum) is Others; the backing field is
        /// nullable, so an unset card type reads as null, not Others.
        /// </summary>
        public enum CardTypeEnum
        {
            Others,
            Visa,
            Mastercard,
            AmericanExpress,
            DinersClub,
            Discover,
            Jcb,
        }
        
        private Guid _customerCardId;
        private Guid _customerId;
        private Guid _brandId;
        private string _description;
        private string _holderName;
        private CardTypeEnum? _cardType;
        private string _lastFourDigits;
        private bool _isDefault;
        private string _contractId;
        private bool _isSelected;

        public CustomerCard()
        {
            _session = DependencyService.Resolve<Session>();
        }

        public Guid CustomerCardId
        {
            get => _customerCardId;
            set
            {
                // Because of this guard, assigning the same value again raises no notifications.
                if(_customerCardId == value) return;
                OnPropertyChanging();
                _customerCardId = value;
                FieldChanged(Fields.CustomerCardId);
            }
        }

        public Guid CustomerId
        {
            get => _customerId;
            set
            {
                if(_customerId == value) return;
                OnPropertyChanging();
                _customerId = value;
                FieldChanged(Fields.CustomerId);
            }
        }
        
        public Guid BrandId
        {
            get => _brandId;
            set
            {
                if(_brandId == value) return;
                OnPropertyChanging();
                _brandId = value;
                FieldChanged(Fields.BrandId);
            }
        }
        
        public string Description
        {
            get => _description;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "visa" to "Visa" counts as a
                // change; null compared with null counts as equal and returns early.
                if(string.Equals(_description, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _description = value;
                FieldChanged(Fields.Description);
            }
        }
        
        public string HolderName
        {
            get => _holderName;
            set
            {
                if(string.Equals(_holderName, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _holderName = value;
                FieldChanged(Fields.HolderName);
            }
        }
        
        public CardTypeEnum? CardType
        {
            get => _cardType;
            set
            {
                OnPropertyChanging(nameof(CardType));
                if(CardType == value) return;
                _cardType = value;
                FieldChanged(Fields.CardType);
            }
        }

        public string LastFourDigits
        {
            get => _lastFourDigits;
            set
            {
                if(string.Equals(_lastFourDigits, value, StringComparison.Ordinal)) return;
                // CardNumber has no setter and no backing field, so this is its only change
                // notification; it must come with every LastFourDigits change or bound views would
                // show a stale masked number.
                OnPropertyChanging(nameof(CardNumber));
                OnPropertyChanging();
                _lastFourDigits = value;
                FieldChanged(Fields.CardNumber);
                FieldChanged(Fields.LastFourDigits);
            }
        }
        
        public bool IsDefault
        {
            get => _isDefault;
            set
            {
                if (_isDefault == value) return;
                OnPropertyChanging();
                _isDefault = value;
                FieldChanged(Fields.IsDefault);
            }
        }

        public string ContractId
        {
            get => _contractId;
            set
            {
                if(string.Equals(_contractId, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _contractId = value;
                FieldChanged(Fields.ContractId);
            }
        }
        
        /// <summary>
        /// The mask is fixed, for example LastFourDigits "4242" gives "•••• •••• •••• 4242"; a null
        /// value concatenates as empty, giving the mask with nothing after it.
        /// </summary>
        public string CardNumber => "•••• •••• •••• " + LastFourDigits;

        /// <summary>
        /// This is the only property with IgnoreTracker.
        /// </summary>
        [IgnoreTracker]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if(_isSelected == value) return;
                OnPropertyChanging();
                _isSelected = value;
                FieldChanged(Fields.IsSelected);
            }
        }

        /// <summary>
        /// Returns null when there is no error. Only Description and HolderName are checked, and
        /// both null and "" fail with the same "VALIDATION_REQUIRED" label; any other property
        /// name, including CardType or LastFourDigits, always returns null.
        /// </summary>
        public override string GetError(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Description):
                    if(string.IsNullOrEmpty(Description)) return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
                case nameof(HolderName):
                    if(string.IsNullOrEmpty(HolderName)) return _session.GetLabel("VALIDATION_REQUIRED");
                    break;
            }

            return null;
        }

        /// <summary>
        /// Names of the properties CustomerCard raises PropertyChanged for.
        /// </summary>
        public static class Fields
        {
            public const string BrandId = nameof(CustomerCard.BrandId);
            public const string CardNumber = nameof(CustomerCard.CardNumber);
            public const string CardType = nameof(CustomerCard.CardType);
            public const string ContractId = nameof(CustomerCard.ContractId);
            public const string CustomerCardId = nameof(CustomerCard.CustomerCardId);
            public const string CustomerId = nameof(CustomerCard.CustomerId);
            public const string Description = nameof(CustomerCard.Description);
            public const string HolderName = nameof(CustomerCard.HolderName);
            public const string IsDefault = nameof(CustomerCard.IsDefault);
            public const string IsSelected = nameof(CustomerCard.IsSelected);
            public const string LastFourDigits = nameof(CustomerCard.LastFourDigits);
        }
    }
}
