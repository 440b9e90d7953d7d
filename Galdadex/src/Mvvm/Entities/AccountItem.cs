/*
 * Holds one account menu entry: its image, title, kind and selection flag, with change
 * notification added by the PropertyChanged weaver attribute.
 */
using PropertyChanged;

namespace Galdadex.Mvvm.Entities
{
    [AddINotifyPropertyChangedInterface]
    public class AccountItem
    {
        public string Image { get; set; }
        public string Title { get; set; }
        public TypeEnum Type { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// Kinds of menu entry, numbered from zero in declaration order.
        /// </summary>
        public enum TypeEnum
        {
            LoyaltyCard,
            CodeScan,
            Profile,
            PaymentCards,
            PersonalPreferences,
            Allergies,
            Payments,
            PaymentsTakeAway,
            Bookings,
            Convention,
            Support,
            Wifi,
            AccountDelete,
            Logout
        }
    }
}
