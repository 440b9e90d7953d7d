/*
 * Formats an integer count as badge text. Zero, negative numbers and values that are not an int
 * give an empty string, which hides the badge. ProvideValue returns the converter itself, so XAML
 * can use it inline, and ConvertBack hands the value back unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{

    public class CartBadgeConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int intValue)
            {
                // For example, 3 gives "3", while 0 or -2 gives "".
                if (intValue <= 0)
                {
                    return string.Empty;
                }

                return intValue.ToString();
            }
            return string.Empty;
		}

      
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
