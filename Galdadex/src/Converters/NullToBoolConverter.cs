/*
 * Turns a bound value into a bool for XAML and serves as its own markup extension; only the
 * forward direction carries meaning.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// True when there is a value; null and empty text give false.
    /// </summary>
    public class NullToBoolConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Whitespace-only text such as " " is not empty, so it gives true.
            return value is string text ? !string.IsNullOrEmpty(text) : value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
