/*
 * Turns a bound Guid file id into a cached UriImageSource that points at the document service's
 * file/get endpoint, optionally asking for a height scaled to the screen density. The converter
 * returns itself as a markup extension, so XAML can use it inline without declaring a resource.
 * Convert parses the parameter and builds the query, then BuildUrl prefixes the resolved service
 * address and API version.
 */
using System;
using System.Globalization;
using JalsaLio.Common;
using JalsaLio.Services.Notification.Entities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters {
    public class DocumentImageHeightConverter : IValueConverter, IMarkupExtension {
        public object ProvideValue(System.IServiceProvider serviceProvider) {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            int? height = null;
            // A parameter that doesn't parse as an int leaves the height unset. For example, "100"
            // at density 2.0 gives height=200, and the int cast drops any fraction.
            if (parameter != null && int.TryParse((string) parameter, out int dpi)) {
                height = (int) (dpi * DeviceDisplay.MainDisplayInfo.Density);
            }
            
            var query = string.Empty;
            if (height.HasValue) {
                // The query starts with '&' because it follows fileId, which already opens the
                // query string.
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
            // Any value other than a Guid, including null, yields no image.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
        
        /// <summary>
        /// Joins the service address, API version and entity path, and appends a non-null value as
        /// one more path segment.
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
