/*
 * Chooses the background of a payment line: it stays transparent unless a table split is active,
 * and then turns dark grey for every line except the signed-in customer's own unpaid ones. The
 * bound value is the line's customer id, and the Item property supplies its status. The session
 * and the authentication service are resolved on each call.
 */
using System;
using System.Globalization;
using JalsaLio.Common;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters {
    public class PaymentItemBackgroundConverter : BindableObject, IValueConverter {
        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            propertyName: nameof(Item),
            returnType: typeof(Item),
            declaringType: typeof(PaymentItemBackgroundConverter),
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

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var session = DependencyService.Resolve<Session>();
            // Without a table split, every line keeps a transparent background.
            if (!session.HaveTableSplit) {
                return Color.Transparent;
            }
            // A value that isn't a Guid becomes a null nullable rather than throwing.
            var itemCustomerId = value as Guid?;
            var authenticationService = DependencyService.Resolve<AuthenticationService>();
            // Transparent only when both the owner and the NotPayed status match. A null Item
            // fails the status test, so it gets the grey.
            return itemCustomerId == authenticationService.CustomerId && Item?.ItemStatus == Item.ItemStatusEnum.NotPayed ? Color.Transparent : Color.FromHex("#323232");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
