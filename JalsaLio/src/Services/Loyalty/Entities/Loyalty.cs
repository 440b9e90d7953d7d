/*
 * Holds one loyalty account's identifiers, login, card code, profile and balances as properties
 * whose setters raise change notices through the base-class OnPropertyChanging and
 * OnPropertyChanged. The changing notice uses nameof of the property, and the changed notice uses
 * the matching constant in PropertyChangedArgs. Both resolve to the same text, so a listener can
 * test a notice's property name against those constants. The notices follow the order changing,
 * store, changed, so a changing handler still reads the old value through the getter.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Loyalty.Entities
{
    /// <summary>
    /// Loyalty account of one customer in one brand; each setter sends change notifications only
    /// when the value really changes.
    /// </summary>
    public class Loyalty : RichEntity
    {
        /// <summary>
        /// Guid fields start as Guid.Empty, and the setters skip equal values, so assigning
        /// Guid.Empty to a new instance raises no notice.
        /// </summary>
        private Guid loyaltyCustomerId;
        private Guid customerId;
        private Guid brandId;
        private string login;
        private string cryptedPassword;
        private string cardCode;
        private string profile;
        /// <summary>
        /// Nullable balances treat null as a state of its own, distinct from 0, so changing null to
        /// 0 counts as a change and raises PropertyChanged.
        /// </summary>
        private int? score;
        private decimal? wallet;
        private decimal? scoreCredit;

        public Guid LoyaltyCustomerId
        {
            get => loyaltyCustomerId;
            set
            {
                // Guid equality compares the whole value, so only a different identifier passes
                // this check and reaches the notices.
                if (loyaltyCustomerId == value) return;
                OnPropertyChanging(nameof(LoyaltyCustomerId));
                loyaltyCustomerId = value;
                OnPropertyChanged(PropertyChangedArgs.LoyaltyCustomerId);
            }
        }

        public Guid CustomerId
        {
            get => customerId;
            set
            {
                if (customerId == value) return;
                OnPropertyChanging(nameof(CustomerId));
                customerId = value;
                OnPropertyChanged(PropertyChangedArgs.CustomerId);
            }
        }

        public Guid BrandId
        {
            get => brandId;
            set
            {
                if (brandId == value) return;
                OnPropertyChanging(nameof(BrandId));
                brandId = value;
                OnPropertyChanged(PropertyChangedArgs.BrandId);
            }
        }

        public string Login
        {
            get => login;
            set
            {
                // Ordinal comparison is case-sensitive and culture-free: changing "abc" to "ABC"
                // raises notices, null to null does not, and null to an empty string counts as a
                // change.
                if (string.Equals(login, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(Login));
                login = value;
                OnPropertyChanged(PropertyChangedArgs.Login);
            }
        }

        public string CryptedPassword
        {
            get => cryptedPassword;
            set
            {
                if (string.Equals(cryptedPassword, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(CryptedPassword));
                cryptedPassword = value;
                OnPropertyChanged(PropertyChangedArgs.CryptedPassword);
            }
        }

        public string CardCode
        {
            get => cardCode;
            set
            {
                if (string.Equals(cardCode, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(CardCode));
                cardCode = value;
                OnPropertyChanged(PropertyChangedArgs.CardCode);
            }
        }

        public string Profile
        {
            get => profile;
            set
            {
                if (string.Equals(profile, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(Profile));
                profile = value;
                OnPropertyChanged(PropertyChangedArgs.Profile);
            }
        }

        /// <summary>
        /// The changing notice is raised before the equality check, so assigning the same value
        /// still raises PropertyChanging without a matching PropertyChanged.
        /// </summary>
        public int? Score
        {
            get => score;
            set
            {
                OnPropertyChanging(nameof(Score));
                // Static object.Equals on the boxed nullables treats null and null as equal and
                // null and 0 as different; it reads the property, which returns the same field.
                if (Equals(Score, value)) return;
                score = value;
                OnPropertyChanged(PropertyChangedArgs.Score);
            }
        }

        /// <summary>
        /// The changing notice is raised before the equality check, so assigning the same value
        /// still raises PropertyChanging without a matching PropertyChanged.
        /// </summary>
        public decimal? Wallet
        {
            get => wallet;
            set
            {
                OnPropertyChanging(nameof(Wallet));
                // Boxed decimals compare by numeric value, so replacing 1.0 with 1.00 returns here
                // and the stored 1.0 keeps its scale.
                if (Equals(Wallet, value)) return;
                wallet = value;
                OnPropertyChanged(PropertyChangedArgs.Wallet);
            }
        }

        /// <summary>
        /// The changing notice is raised before the equality check, so assigning the same value
        /// still raises PropertyChanging without a matching PropertyChanged.
        /// </summary>
        public decimal? ScoreCredit
        {
            get => scoreCredit;
            set
            {
                OnPropertyChanging(nameof(ScoreCredit));
                if (Equals(ScoreCredit, value)) return;
                scoreCredit = value;
                OnPropertyChanged(PropertyChangedArgs.ScoreCredit);
            }
        }

        /// <summary>
        /// Names of the properties Loyalty raises PropertyChanged for.
        /// </summary>
        public static class PropertyChangedArgs
        {
            /// <summary>
            /// Each constant is the property's own name via nameof, so renaming a property renames
            /// the notice text too, and listeners comparing against these constants keep matching.
            /// </summary>
            public const string BrandId = nameof(Loyalty.BrandId);
            public const string CardCode = nameof(Loyalty.CardCode);
            public const string CryptedPassword = nameof(Loyalty.CryptedPassword);
            public const string CustomerId = nameof(Loyalty.CustomerId);
            public const string Login = nameof(Loyalty.Login);
            public const string LoyaltyCustomerId = nameof(Loyalty.LoyaltyCustomerId);
            public const string Profile = nameof(Loyalty.Profile);
            public const string Score = nameof(Loyalty.Score);
            public const string ScoreCredit = nameof(Loyalty.ScoreCredit);
            public const string Wallet = nameof(Loyalty.Wallet);
        }
    }
}
