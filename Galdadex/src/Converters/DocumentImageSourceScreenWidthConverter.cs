/*
 * Builds a cached UriImageSource for a bound Guid file id that always asks the document service
 * for the display's pixel width, plus an optional height scaled by density. Like the other
 * document-image converters, it serves itself as a markup extension, and BuildUrl adds the service
 * address and API version in front of the file/get path.
 */
using System;
using System.Globalization;
using JalsaLio.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters {
    public class DocumentImageSourceScreenWidthConverter : IValueConverter, IMarkupExtension {
        public object ProvideValue(System.IServiceProvider serviceProvider) {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Width is the display's width in physical pixels and is not scaled by density, so the
            // requested image spans the full screen.
            var width = DeviceDisplay.MainDisplayInfo.Width;
            int? height = null;
            if (parameter != null && int.TryParse((string) parameter, out int dpi)) {
                height = (int) (dpi * DeviceDisplay.MainDisplayInfo.Density);
            }

            // Width always goes in first, so the query is never empty and the height, when
            // present, simply follows it.
            var query = $"&width={width}";
            if (height.HasValue) {
                query += $"&height={height.Value}";
            }
            
            if (value is Guid) {
                var fileId = (Guid) value;
                var url = BuildUrl($"file/get?fileId={fileId}{query}");
                return new UriImageSource() {
                    Uri = new Uri(url),
                    CachingEnabled = true,
                    CacheValidity = TimeSpan.FromDays(365)
                };
            }

            // A null or non-Guid value gives no image source.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }

        /// <summary>
        /// Prefixes the resolved DocumentService address and ApiVersion to the path, and adds value
        /// as a trailing segment only when it is non-null.
        /// </summary>
        private string BuildUrl(string entity, object value = null) {
            var endpoint = DependencyService.Resolve<Endpoints>();
            var options = DependencyService.Resolve<Options>();
            var result = $"{endpoint.DocumentService}/api/{options.ApiVersion}/{entity}";

            if (value != null) {
                result += $"/{value}";
            }

            return result;
        }
    }
}
