using System;
using System.Globalization;
using JalsaLio.Common;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters {
    /// <summary>
    /// The exact negation of the checked rule, but only under a table split; without a split every
    /// line counts as available.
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
            // A null Item or a foreign or missing customer id makes the line unavailable.
            return !(itemCustomerId == authenticationService.CustomerId && Item?.ItemStatus == Item.ItemStatusEnum.NotPayed);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
