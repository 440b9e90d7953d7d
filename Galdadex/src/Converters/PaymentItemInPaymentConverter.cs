/*
 * Marks a line as being in payment only when the bound flag is true and the Item is still unpaid.
 * The Item comes from a bindable property set in XAML.
 */
using System;
using System.Globalization;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters {
    public class PaymentItemInPaymentConverter : BindableObject, IValueConverter {
        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            propertyName: nameof(Item),
            returnType: typeof(Item),
            declaringType: typeof(PaymentItemInPaymentConverter),
            defaultValue: null);

        /// <summary>
        /// Holds the line whose status is checked, and it is read on each conversion.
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
            // A value that isn't a bool, including null, gives an empty nullable, and the result
            // is false.
            var inPayment = value as bool?; 
            // An Item not bound yet gives false too.
            return inPayment.HasValue && inPayment.Value && Item?.ItemStatus == Item.ItemStatusEnum.NotPayed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
