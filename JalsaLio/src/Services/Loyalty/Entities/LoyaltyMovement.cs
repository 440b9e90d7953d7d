/*
 * Describes one points movement of a loyalty account: its type, signed points quantity, date and
 * expiration, as properties that raise change notices only when the value changes.
 * PointsQuantityText has no field or setter of its own and is computed from PointsQuantity on each
 * read, so the PointsQuantity setter also raises its notices.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Loyalty.Entities
{
    public class LoyaltyMovement : BaseEntity
    {
        /// <summary>
        /// Members map to fixed integers, with TRANSFER numbered implicitly after EXPIRATION, so
        /// inserting a member before TRANSFER would shift its number.
        /// </summary>
        public enum MovementTypeEnum
        {
            ACCREDIT = 0,
            AWARD_REQUEST = 1,
            CANCELLATION = 2,
            EXPIRATION = 3,
            /// <summary>
            /// Takes the next value, 4.
            /// </summary>
            TRANSFER
        }

        private int id;
        private MovementTypeEnum movementType;
        /// <summary>
        /// Stored with its sign, which PointsQuantityText turns into a leading + or - in the
        /// display text.
        /// </summary>
        private int pointsQuantity;
        private DateTime date;
        private DateTime expiration;

        public int Id
        {
            get => id;
            set
            {
                if (id == value) return;
                OnPropertyChanging(nameof(Id));
                id = value;
                OnPropertyChanged(PropertyChangedArgs.Id);
            }
        }

        public MovementTypeEnum MovementType
        {
            get => movementType;
            set
            {
                if (movementType == value) return;
                OnPropertyChanging(nameof(MovementType));
                movementType = value;
                OnPropertyChanged(PropertyChangedArgs.MovementType);
            }
        }

        /// <summary>
        /// PointsQuantityText is derived from this value, so it is notified alongside it.
        /// </summary>
        public int PointsQuantity
        {
            get => pointsQuantity;
            set
            {
                if (pointsQuantity == value) return;
                // Both changing notices come before the store and both changed notices after it,
                // so a listener sees either all old or all new values.
                OnPropertyChanging(nameof(PointsQuantityText));
                OnPropertyChanging(nameof(PointsQuantity));
                pointsQuantity = value;
                OnPropertyChanged(PropertyChangedArgs.PointsQuantityText);
                OnPropertyChanged(PropertyChangedArgs.PointsQuantity);
            }
        }

        public DateTime Date
        {
            get => date;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // ticks with a different Kind returns here and the stored Kind is kept.
                if (DateTime.Equals(date, value)) return;
                OnPropertyChanging(nameof(Date));
                date = value;
                OnPropertyChanged(PropertyChangedArgs.Date);
            }
        }

        public DateTime Expiration
        {
            get => expiration;
            set
            {
                if (DateTime.Equals(expiration, value)) return;
                OnPropertyChanging(nameof(Expiration));
                expiration = value;
                OnPropertyChanged(PropertyChangedArgs.Expiration);
            }
        }

        /// <summary>
        /// Signed text with a space after the sign: 5 gives "+ 5", -3 gives "- 3", 0 gives "0".
        /// </summary>
        public string PointsQuantityText
        {
            get
            {
                // Math.Abs of int.MinValue throws OverflowException, so that one value makes this
                // getter throw rather than return text.
                return PointsQuantity > 0 ? string.Format("+ {0}", PointsQuantity) :
                    PointsQuantity < 0 ? string.Format("- {0}", Math.Abs(PointsQuantity)) : "0";
            }
        }

        /// <summary>
        /// Names of the properties LoyaltyMovement raises PropertyChanged for.
        /// </summary>
        public static class PropertyChangedArgs
        {
            public const string Date = nameof(LoyaltyMovement.Date);
            public const string Expiration = nameof(LoyaltyMovement.Expiration);
            public const string Id = nameof(LoyaltyMovement.Id);
            public const string MovementType = nameof(LoyaltyMovement.MovementType);
            /// <summary>
            /// Same text as nameof(PointsQuantity), so listeners can match the names raised by
            /// either the changing or the changed notice.
            /// </summary>
            public const string PointsQuantity = nameof(LoyaltyMovement.PointsQuantity);
            public const string PointsQuantityText = nameof(LoyaltyMovement.PointsQuantityText);
        }
    }
}
