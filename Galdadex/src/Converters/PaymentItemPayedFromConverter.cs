/*
 * Shows the lowercased name of another customer who holds a payment line, looked up in the bound
 * Transaction's per-customer entries by the line's customer id. The signed-in customer's own lines
 * and incomplete input give an empty string. It also serves itself as a markup extension.
 */
using System;
using System.Globalization;
using System.Linq;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters {
    public class PaymentItemPayedFromConverter : BindableObject, IValueConverter, IMarkupExtension {
        public static readonly BindableProperty TransactionProperty = BindableProperty.Create(
            propertyName: nameof(Transaction),
            returnType: typeof(Transaction),
            declaringType: typeof(PaymentItemPayedFromConverter),
            defaultValue: null);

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
            // No customer id or no bound Transaction gives an empty string.
            if (!itemCustomerId.HasValue || Transaction == null) {
                return string.Empty;
            }
            var authenticationService = DependencyService.Resolve<AuthenticationService>();
            var customerId = authenticationService.CustomerId;
            // The signed-in customer's own lines show no name.
            if (itemCustomerId == customerId) {
                return string.Empty;
            }
            // The first entry with a matching customer id wins. A missing list, no match or a
            // missing name returns null rather than an empty string.
            var customerTransaction = Transaction.CustomerTransactions?.FirstOrDefault(t => t.CustomerId == itemCustomerId);
            // ToLower lowercases the name using the current culture's casing rules.
            return customerTransaction?.FullName?.ToLower();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }

        /// <summary>
        /// Returning this lets XAML use the converter inline.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}
