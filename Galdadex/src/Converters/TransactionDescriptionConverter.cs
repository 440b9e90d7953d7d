using System;
using System.Globalization;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// Describes one bill line: the quantity in front when more than one was ordered, then the description.
    /// </summary>
    public class TransactionDescriptionConverter : IValueConverter, IMarkupExtension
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
            return item.Quantity > 1 ? $"{item.Quantity} x {item.Description}" : item.Description;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
