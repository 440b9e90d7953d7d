using System;
using System.Globalization;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters {
    /// <summary>
    /// True for an unpaid line the signed-in guest can still tick: it is not already theirs and
    /// not shown as unavailable, so at most one of the unchecked, checked and unavailable marks shows.
    /// </summary>
    public class PaymentItemCheckableConverter : PaymentItemNotAvailableConverter, IMarkupExtension {
        public object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var isNotAvailable = (bool) base.Convert(value, targetType, parameter, culture);
            var itemCustomerId = value as Guid?;
            var authenticationService = DependencyService.Resolve<AuthenticationService>();
            return !isNotAvailable && Item?.ItemStatus == Item.ItemStatusEnum.NotPayed && itemCustomerId != authenticationService.CustomerId;
        }
    }
}
