/*
 * Maps a boolean to one of two colors, and both colors are bindable properties, so XAML can bind
 * them or set them in styles. ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    public class ColorConditionalConverter : BindableObject, IValueConverter
    {
        public static readonly BindableProperty ColorTrueProperty = BindableProperty.Create("ColorTrue", typeof(Color), typeof(ColorConditionalConverter));
        public Color ColorTrue
        {
            get { return (Color)GetValue(ColorTrueProperty); }
            set
            {
                // Setting the same color returns early and raises no property change.
                if (ColorTrue == value)
                {
                    return;
                }

                SetValue(ColorTrueProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ColorFalseProperty = BindableProperty.Create("ColorFalse", typeof(Color), typeof(ColorConditionalConverter));
        public Color ColorFalse
        {
            get { return (Color)GetValue(ColorFalseProperty); }
            set
            {
                // Setting the same color returns early and raises no property change.
                if (ColorFalse == value)
                {
                    return;
                }

                SetValue(ColorFalseProperty, value);
                OnPropertyChanged();
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true picks ColorTrue. False, null and any non-bool value, such as the
            // string "true", fall through to ColorFalse.
            if (value is bool boolValue && boolValue)
            {
                return ColorTrue;
            }

            return ColorFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
