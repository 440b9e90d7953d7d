/*
 * Holds progress toward the next loyalty level: the transactions and amount reached, what remains
 * of each, and the next profile's name. AmountTotal and AmountPercentage are computed from Amount
 * and AmountToNextLevel on every read. For that reason the setters of those two inputs also raise
 * notices for both derived values, derived ones first for changing and changed alike. The
 * transaction counts stand alone and notify only themselves.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Loyalty.Entities
{
    public class LoyaltyTransaction : BaseEntity
    {
        private decimal transactions;
        private decimal amount;
        private decimal transactionsToNextLevel;
        private decimal amountToNextLevel;
        private string nextProfile;

        public decimal Transactions
        {
            get => transactions;
            set
            {
                // decimal.Equals compares numeric value and ignores scale, so replacing 2.0 with
                // 2.00 raises nothing and keeps 2.0.
                if (decimal.Equals(transactions, value)) return;
                OnPropertyChanging(nameof(Transactions));
                transactions = value;
                OnPropertyChanged(PropertyChangedArgs.Transactions);
            }
        }

        /// <summary>
        /// AmountTotal and AmountPercentage depend on this value, so they are notified too.
        /// </summary>
        public decimal Amount
        {
            get => amount;
            set
            {
                if (decimal.Equals(amount, value)) return;
                // Changing notices for derived values are sent while the old Amount is still
                // stored, so a handler reading AmountTotal at that point sees the old total.
                OnPropertyChanging(nameof(AmountTotal));
                OnPropertyChanging(nameof(AmountPercentage));
                OnPropertyChanging(nameof(Amount));
                amount = value;
                OnPropertyChanged(PropertyChangedArgs.AmountTotal);
                OnPropertyChanged(PropertyChangedArgs.AmountPercentage);
                OnPropertyChanged(PropertyChangedArgs.Amount);
            }
        }

        public decimal TransactionsToNextLevel
        {
            get => transactionsToNextLevel;
            set
            {
                if (decimal.Equals(transactionsToNextLevel, value)) return;
                OnPropertyChanging(nameof(TransactionsToNextLevel));
                transactionsToNextLevel = value;
                OnPropertyChanged(PropertyChangedArgs.TransactionsToNextLevel);
            }
        }

        /// <summary>
        /// AmountTotal and AmountPercentage depend on this value, so they are notified too.
        /// </summary>
        public decimal AmountToNextLevel
        {
            get => amountToNextLevel;
            set
            {
                if (decimal.Equals(amountToNextLevel, value)) return;
                OnPropertyChanging(nameof(AmountTotal));
                OnPropertyChanging(nameof(AmountPercentage));
                OnPropertyChanging(nameof(AmountToNextLevel));
                amountToNextLevel = value;
                OnPropertyChanged(PropertyChangedArgs.AmountTotal);
                OnPropertyChanged(PropertyChangedArgs.AmountPercentage);
                OnPropertyChanged(PropertyChangedArgs.AmountToNextLevel);
            }
        }

        public string NextProfile
        {
            get => nextProfile;
            set
            {
                // Ordinal, case-sensitive check; null and an empty string count as different
                // values.
                if (string.Equals(nextProfile, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(NextProfile));
                nextProfile = value;
                OnPropertyChanged(PropertyChangedArgs.NextProfile);
            }
        }

        /// <summary>
        /// Sum of reached and remaining amount, e.g. 30 + 70 = 100; a sum beyond the decimal range
        /// throws OverflowException.
        /// </summary>
        public decimal AmountTotal => Amount + AmountToNextLevel;

        /// <summary>
        /// Share of the total already reached, e.g. Amount 30 and AmountToNextLevel 70 give 30; a
        /// zero total gives 0 instead of dividing by zero.
        /// </summary>
        public decimal AmountPercentage
        {
            get
            {
                // Also catches totals that cancel out, e.g. Amount 5 with AmountToNextLevel -5
                // gives 0; nothing clamps the result, so Amount 50 with -10 gives 125.
                if (AmountTotal == 0) return 0;
                // Division runs before multiplication, so Amount 1 of total 3 gives 33.33… rounded
                // to decimal precision rather than an exact third of 100.
                return Amount / AmountTotal * 100;
            }
        }

        /// <summary>
        /// Names of the properties LoyaltyTransaction raises PropertyChanged for.
        /// </summary>
        public static class PropertyChangedArgs
        {
            public const string Amount = nameof(LoyaltyTransaction.Amount);
            public const string AmountPercentage = nameof(LoyaltyTransaction.AmountPercentage);
            public const string AmountToNextLevel = nameof(LoyaltyTransaction.AmountToNextLevel);
            public const string AmountTotal = nameof(LoyaltyTransaction.AmountTotal);
            public const string NextProfile = nameof(LoyaltyTransaction.NextProfile);
            public const string Transactions = nameof(LoyaltyTransaction.Transactions);
            public const string TransactionsToNextLevel = nameof(LoyaltyTransaction.TransactionsToNextLevel);
        }
    }
}
