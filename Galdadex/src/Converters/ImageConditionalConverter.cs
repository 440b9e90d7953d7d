/*
 * Picks one of two images according to a bound boolean. The converter derives from BindableObject
 * so ImageTrue and ImageFalse can be set or bound in XAML, and the TypeConverter attribute lets
 * XAML supply them as plain strings. Convert only reads the two properties, so changing them
 * affects the next conversion.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdadex.Converters {
    public class ImageConditionalConverter : BindableObject, IValueConverter {
        /// <summary>
        /// Backing store for ImageTrue. The default of null means a true value shows no image until
        /// it is set.
        /// </summary>
        public static readonly BindableProperty ImageTrueProperty = BindableProperty.Create(
            propertyName: nameof(ImageTrue),
            returnType: typeof(ImageSource),
            declaringType: typeof(ImageConditionalConverter),
            defaultValue: null);
        
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageTrue {
            get => (ImageSource) GetValue(ImageTrueProperty);
            set {
                // An equal value returns early, so no change notice is raised for it.
                if (Equals(ImageTrue, value)) {
                    return;
                }
                SetValue(ImageTrueProperty, value);
                OnPropertyChanged(nameof(ImageTrue));
            }
        }
        
        public static readonly BindableProperty ImageFalseProperty = BindableProperty.Create(
            propertyName: nameof(ImageFalse),
            returnType: typeof(ImageSource),
            declaringType: typeof(ImageConditionalConverter),
            defaultValue: null);
        
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageFalse {
            get => (ImageSource) GetValue(ImageFalseProperty);
            set {
                // Same early return as ImageTrue, which keeps a repeated assignment from notifying
                // again.
                if (Equals(ImageFalse, value)) {
                    return;
                }
                SetValue(ImageFalseProperty, value);
                OnPropertyChanged(nameof(ImageFalse));
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Anything other than a boxed true, including null or the string "true", selects
            // ImageFalse.
            return value is bool && ((bool) value) ? ImageTrue : ImageFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
