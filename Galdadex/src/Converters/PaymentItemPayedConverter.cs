/*
 * Lets a binding on a bill line's status show the paid mark.
 */
using System;
using System.Globalization;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// True when the bill line's status is paid.
    /// </summary>
    public class PaymentItemPayedConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an item status, null included, gives false.
            return value is Item.ItemStatusEnum status && status == Item.ItemStatusEnum.Payed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way: converting back always gives null.
            return null;
        }
    }
}
