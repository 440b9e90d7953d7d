/*
 * Turns a picked photo into the file name a binding shows, dropping the folder part of its path.
 */
using System;
using System.Globalization;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{
    /// <summary>
    /// Gives the file name of a picked photo, without its folder.
    /// </summary>
    public class FileNameMediaFileSourceConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a MediaFile gives null; e.g. a path /storage/photos/img01.jpg
            // gives img01.jpg.
            return value is MediaFile file ? System.IO.Path.GetFileName(file.Path) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way: converting back always gives null.
            return null;
        }
    }
}
