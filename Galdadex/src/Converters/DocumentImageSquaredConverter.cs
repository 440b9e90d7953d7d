/*
 * Builds a cached UriImageSource for a bound Guid file id and requests a square image whose side
 * comes from the parameter times the screen density. The converter returns itself as a markup
 * extension for inline XAML use. Convert computes one size for both width and height and appends
 * them to the query, and BuildUrl adds the service address and API version.
 */
using System;
using System.Globalization;
using JalsaLio.Common;
using JalsaLio.Services.Notification.Entities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters {
    public class DocumentImageSquaredConverter : IValueConverter, IMarkupExtension {
        public object ProvideValue(System.IServiceProvider serviceProvider) {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            int? width = null;
            int? height = null;
            // Both sides get the same value. For example, "48" at density 3.0 gives width=144 and
            // height=144.
            if (parameter != null && int.TryParse((string) parameter, out int dpi)) {
                width = (int) (dpi * DeviceDisplay.MainDisplayInfo.Density);
                height = (int) (dpi * DeviceDisplay.MainDisplayInfo.Density);
            }

            // Without a parseable parameter the query stays empty, and the service receives only
            // the file id.
            var query = string.Empty;
            if (width.HasValue) {
                // Plain assignment is enough here because the query is still empty at this point.
                query = $"&width={width.Value}";
            }
            if (height.HasValue) {
                query += $"&height={height.Value}";
            }
            
            if (value is Guid) {
                var fileId = (Guid) value;
                // The query is appended directly after fileId, so each part carries its own
                // leading '&'.
                var url = BuildUrl($"file/get?fileId={fileId}{query}");
                return new UriImageSource() {
                    Uri = new Uri(url),
                    CachingEnabled = true,
                    CacheValidity = TimeSpan.FromDays(365)
                };
            }

            // A null or non-Guid value yields no image.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }

        /// <summary>
        /// Combines the service address, API version and entity path, with an optional trailing
        /// value segment.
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
