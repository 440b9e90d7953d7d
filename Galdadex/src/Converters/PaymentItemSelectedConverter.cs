/*
 * Returns true when a line belongs to someone other than the signed-in customer, given that a
 * Transaction is bound. A missing customer id, a missing Transaction or a CustomerId equal to
 * Guid.Empty all give false.
 */
using System;
using System.Globalization;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters {
    public class PaymentItemSelectedConverter : BindableObject, IValueConverter {
        public static readonly BindableProperty TransactionProperty = BindableProperty.Create(
            propertyName: nameof(Transaction),
            returnType: typeof(Transaction),
            declaringType: typeof(PaymentItemPayedFromConverter),
            defaultValue: null);

        /// <summary>
        /// Only checked for being non-null. Its contents play no part in the result.
        /// </summary>
        public Transaction Transaction {
            get => (Transaction) GetValue(TransactionProperty);
            set {
                if (Equals(Transaction, value)) {
                    return;
                }
                SetValue(TransactionProperty, value);
                OnPropertyChanged(nameof(Transaction));
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var itemCustomerId = value as Guid?;
            // Without a line id or a bound Transaction, nothing is marked.
            if (!itemCustomerId.HasValue || Transaction == null) {
                return false;
            }
            var authenticationService = DependencyService.Resolve<AuthenticationService>();
            var customerId = authenticationService.CustomerId;
            // With CustomerId equal to Guid.Empty the result is false whatever the line's id.
            // Otherwise any line owned by another customer gives true.
            return customerId != Guid.Empty && itemCustomerId != customerId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
