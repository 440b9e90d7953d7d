using System;
using System.Globalization;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// Describes one line of the receipt: the checkout description when the line has one, else the bill line's description.
    /// </summary>
    public class TransactionCheckoutDescriptionConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Item item))
            {
                return null;
            }
            return string.IsNullOrEmpty(item.CheckoutDescription)
                ? new TransactionDescriptionConverter().Convert(item, targetType, parameter, culture)
                : item.CheckoutDescription;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
