using System;
using System.Globalization;
using JalsaLio.Common;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters {
    /// <summary>
    /// True for a line the guest can't pick (paid, or another diner's), but only under a table split;
    /// without a split every line counts as available.
    /// </summary>
    public class PaymentItemNotAvailableConverter : BindableObject, IValueConverter {
        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            propertyName: nameof(Item),
            returnType: typeof(Item),
            declaringType: typeof(PaymentItemNotAvailableConverter),
            defaultValue: null);

        public Item Item {
            get => (Item) GetValue(ItemProperty);
            set {
                if (Equals(Item, value)) {
                    return;
                }
                SetValue(ItemProperty, value);
                OnPropertyChanged(nameof(Item));
            }
        }
        
        /// <summary>
        /// Virtual so the colour subclass can reuse this decision.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var session = DependencyService.Resolve<Session>();
            if (!session.HaveTableSplit) {
                return false;
            }
            var itemCustomerId = value as Guid?;
            var authenticationService = DependencyService.Resolve<AuthenticationService>();
            // A null Item, a paid line or another diner's line is unavailable; a free line is not.
            return !((itemCustomerId == null || itemCustomerId == authenticationService.CustomerId) && Item?.ItemStatus == Item.ItemStatusEnum.NotPayed);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
