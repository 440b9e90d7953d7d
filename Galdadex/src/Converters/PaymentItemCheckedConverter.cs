/*
 * Returns true when the bound customer id is the signed-in customer's and the Item is still
 * unpaid. Unlike the background converter, it ignores whether a table split is active. The
 * authentication service is resolved on each conversion.
 */
using System;
using System.Globalization;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters {
    public class PaymentItemCheckedConverter : BindableObject, IValueConverter {
        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            propertyName: nameof(Item),
            returnType: typeof(Item),
            declaringType: typeof(PaymentItemCheckedConverter),
            defaultValue: null);

        /// <summary>
        /// Set from XAML to the line whose status is tested, while the bound value carries only the
        /// customer id.
        /// </summary>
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
            var itemCustomerId = value as Guid?;
            var authenticationService = DependencyService.Resolve<AuthenticationService>();
            // Both conditions must hold. A null Item makes the status comparison false, so the
            // result is false.
            return itemCustomerId == authenticationService.CustomerId && Item?.ItemStatus == Item.ItemStatusEnum.NotPayed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
