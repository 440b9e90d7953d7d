/*
 * Wraps Xamarin.Essentials location features: permission request, current position, forward and
 * reverse geocoding, and straight-line distance between two points. Every lookup resolves the
 * Session and IAlertService from the DependencyService at call time. On failure it shows a
 * localized error alert and returns null instead of throwing. Geolocate requests when-in-use
 * location permission before it reads the position, so callers need not request it first. Update
 * requests go through MessagingCenter: GeolocationUpdate broadcasts a message, and the
 * subscription made in each constructor turns it into that instance's GeolocationUpdateRequest
 * event.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using System;
using JalsaLio.Common;

namespace JalsaLio.Services.Geolocation
{
    public class GeolocationService
    {
        public GeolocationService()
        {
            // Subscribes this instance to the message from any GeolocationService sender, so a
            // request sent by one instance reaches the event of every constructed instance,
            // including the sender itself.
            MessagingCenter.Subscribe<GeolocationService>(this, "GeolocationUpdateRequest", (sender) =>
            {
                GeolocationUpdateRequest?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Raised with EventArgs.Empty whenever any instance calls GeolocationUpdate.
        /// </summary>
        public event EventHandler GeolocationUpdateRequest;

        public void GeolocationUpdate()
        {
            MessagingCenter.Send(this, "GeolocationUpdateRequest");
        }

        // Check and request permission
        public async Task<PermissionStatus> RequestAsync_Fixed<TPermission>()
            where TPermission : Permissions.BasePermission, new()
        {
            // The request is started but not awaited; the loop below polls the status every 50 ms
            // until it leaves Unknown, and that status, e.g. Granted or Denied, is what the method
            // returns.
            Permissions.RequestAsync<TPermission>();

            PermissionStatus permissionStatus;
            // The polling has no timeout, so the task completes only once the platform reports a
            // status other than Unknown.
            while ((permissionStatus = await Permissions.CheckStatusAsync<TPermission>()) == PermissionStatus.Unknown)
            {
                // Do nothing, just wait
                await Task.Delay(50);
            }
            return permissionStatus;
        }
        
        public async Task<Location> Geolocate()
        {
            var session = DependencyService.Resolve<Common.Session>();
            var alertService = DependencyService.Resolve<IAlertService>();

            var status = await RequestAsync_Fixed<Permissions.LocationWhenInUse>();
            // Only Denied and Restricted stop here; any other status, such as Granted or Disabled,
            // goes on to the lookup and relies on the catch blocks below.
            if (status == PermissionStatus.Denied || status == PermissionStatus.Restricted)
            {
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_PERMISSION"));
                return null;
            }

            // The catch clauses run from most specific to the general Exception. FeatureNotEnabled
            // and Permission failures both show the no-permission label, and any other error shows
            // the no-location label. Every failure path ends by returning null.
            try
            {
                // A cached position is used when one exists; only when it is null does the code
                // ask for a fresh GetLocationAsync fix with default request settings.
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                    location = await Xamarin.Essentials.Geolocation.GetLocationAsync();
                return location;
            }
            catch (FeatureNotSupportedException)
            {
                // Handle not supported on device exception
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NOT_SUPPORTED"));
            }
            catch (FeatureNotEnabledException)
            {
                // Handle not enabled on device exception
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_PERMISSION"));
            }
            catch (PermissionException)
            {
                // Handle permission exception
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_PERMISSION"));
            }
            catch (Exception)
            {
                // Unable to get location
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_LOCATION"));
            }
            return null;
        }

        public async Task<Location> GetLocation(string address)
        {
            var session = DependencyService.Resolve<Common.Session>();
            var alertService = DependencyService.Resolve<IAlertService>();

            try
            {
                // Forward geocoding of a free-text address. Null covers both an empty result, with
                // no alert, and a failure, after an alert.
                var locations = await Geocoding.GetLocationsAsync(address);
                return locations?.FirstOrDefault();
            }
            catch (FeatureNotSupportedException)
            {
                // Handle not supported on device exception
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NOT_SUPPORTED"));
            }
            catch (Exception)
            {
                // Unable to get location
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_LOCATION"));
            }
            return null;
        }

        public async Task<Placemark> GetPlacemark(Location location)
        {
            var session = DependencyService.Resolve<Common.Session>();
            var alertService = DependencyService.Resolve<IAlertService>();

            try
            {
                var placemarks = await Geocoding.GetPlacemarksAsync(location);
                // A null or empty result counts as an error with its own alert here, unlike
                // GetLocation, which returns null silently in that case.
                if (placemarks == null || placemarks.Count() == 0)
                {
                    await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_PLACEMARK"));
                    return null;
                }
                return placemarks?.FirstOrDefault();
            }
            catch (FeatureNotSupportedException)
            {
                // Handle not supported on device exception
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NOT_SUPPORTED"));
            }
            catch (Exception)
            {
                // Unable to get placemark
                await alertService.Show(AlertType.Error, session.GetLabel("GEOLOCATION_NO_PLACEMARK"));
            }
            return null;
        }

        /// <summary>
        /// Great-circle distance in kilometres by the spherical law of cosines, from both latitudes
        /// and the longitude difference converted to radians. Both arguments are dereferenced, so
        /// neither may be null.
        /// </summary>
        public decimal CalculateDistance(Location locationA, Location locationB)
        {
            double latitudeA = (Math.PI * locationA.Latitude / 180.0);
            double latitudeB = (Math.PI * locationB.Latitude / 180.0);
            double theta = locationA.Longitude - locationB.Longitude;
            double thetaRadiants = (Math.PI * theta / 180.0);
            // Math.Min caps the cosine sum at 1.0, so rounding on identical or very close points
            // cannot push it past the domain of Acos, which would give NaN instead of 0.
            double distance = Math.Acos(Math.Min(1.0, Math.Sin(latitudeA) * Math.Sin(latitudeB) + Math.Cos(latitudeA) * Math.Cos(latitudeB) * Math.Cos(thetaRadiants)));
            // The central angle goes back to degrees and is scaled by 60 × 1.1515 = 69.09 per
            // degree. For example, two equator points one degree of longitude apart give 1 → 69.09
            // → about 111.19 km after the factor below.
            distance = distance * 180.0 / Math.PI;
            distance = distance * 60 * 1.1515;
            distance *= 1.609344; // convert to kilometers
            // Convert.ToDecimal throws for NaN, so the clamp above also keeps this conversion from
            // failing on coincident points.
            return Convert.ToDecimal(distance);
        }
    }
}
