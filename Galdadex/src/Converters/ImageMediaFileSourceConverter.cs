/*
 * Turns a picked photo into something an Image can show, loading it from the file's path on the
 * device.
 */
using System;
using System.Globalization;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// Shows a picked photo: the media file's path becomes an image source.
    /// </summary>
    public class ImageMediaFileSourceConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing MediaFile, or one with an empty path, gives null, so the image stays blank
            // instead of loading nothing.
            return value is MediaFile file && !string.IsNullOrEmpty(file.Path) ? ImageSource.FromFile(file.Path) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way: converting back always gives null.
            return null;
        }
    }
}
