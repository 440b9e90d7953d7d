/*
 * Lets bindings show text upper-cased without changing the bound value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// Upper-cases text for display; values that are not text pass through unchanged.
    /// </summary>
    public class UpperCaseStringConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the current culture when the binding passes none; e.g. "Menu" becomes "MENU".
            return value is string text ? text.ToUpper(culture ?? CultureInfo.CurrentCulture) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value returns as it is, since the original casing cannot be recovered.
            return value;
        }
    }
}
