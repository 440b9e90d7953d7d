// Stand-in for the device side of Xamarin.Essentials (the served package's netstandard build only
// throws): the members JalsaLio and Galdadex call. What a phone would answer comes from settings
// the host sets (version, display, platform, location, permission answers, places); what a phone
// would hand to another app (browser, launcher, maps, dialler) is recorded in a list and passed to
// the host's handler when it set one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        static bool? isFirstLaunchForCurrentVersion;

        /// <summary>The installed app's version; the host sets it.</summary>
        public static string CurrentVersion { get; set; } = "1.0.0";

        /// <summary>File keeping the versions that have been launched, one a line.</summary>
        public static string HistoryFile { get; set; } = Path.Combine(Path.GetTempPath(), "Xamarin.Essentials", "versions.txt");

        /// <summary>True when no earlier launch saw CurrentVersion; the first read records the launch.</summary>
        public static bool IsFirstLaunchForCurrentVersion
        {
            get
            {
                if (isFirstLaunchForCurrentVersion == null)
                {
                    var seen = File.Exists(HistoryFile) ? File.ReadAllLines(HistoryFile) : new string[0];
                    isFirstLaunchForCurrentVersion = !seen.Contains(CurrentVersion);
                    if (isFirstLaunchForCurrentVersion.Value)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(HistoryFile));
                        File.AppendAllLines(HistoryFile, new[] { CurrentVersion });
                    }
                }
                return isFirstLaunchForCurrentVersion.Value;
            }
        }

        /// <summary>Starts a new launch (the host calls it when the app starts again).</summary>
        public static void Reset()
        {
            isFirstLaunchForCurrentVersion = null;
        }
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        static readonly Dictionary<Type, PermissionStatus> statuses = new Dictionary<Type, PermissionStatus>();

        /// <summary>The user's answer to a permission request; without one the request is denied.</summary>
        public static Func<Type, PermissionStatus> Answer { get; set; }

        public static void SetStatus<TPermission>(PermissionStatus status) where TPermission : BasePermission
        {
            lock (statuses)
                statuses[typeof(TPermission)] = status;
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                lock (statuses)
                    return Task.FromResult(statuses.TryGetValue(GetType(), out var status) ? status : PermissionStatus.Unknown);
            }

            public virtual Task<PermissionStatus> RequestAsync()
            {
                lock (statuses)
                {
                    if (!statuses.TryGetValue(GetType(), out var status) || status == PermissionStatus.Unknown)
                        statuses[GetType()] = status = Answer?.Invoke(GetType()) ?? PermissionStatus.Denied;
                    return Task.FromResult(status);
                }
            }
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        internal double KilometersTo(Location other)
        {
            const double rad = Math.PI / 180;
            var dLat = (other.Latitude - Latitude) * rad;
            var dLon = (other.Longitude - Longitude) * rad;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Latitude * rad) * Math.Cos(other.Latitude * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }

    public class Placemark
    {
        public Location Location { get; set; }

        public string Locality { get; set; }
    }

    public class FeatureNotSupportedException : Exception
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : Exception
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : Exception
    {
        public PermissionException(string message) : base(message) { }
    }

    public static class Geolocation
    {
        /// <summary>Whether the device's location service is on.</summary>
        public static bool IsEnabled { get; set; } = true;

        /// <summary>The last fix the device kept; null when it has none.</summary>
        public static Location LastKnownLocation { get; set; }

        /// <summary>Where the device is now; null when it cannot get a fix.</summary>
        public static Location CurrentLocation { get; set; }

        public static async Task<Location> GetLastKnownLocationAsync()
        {
            await Check();
            return LastKnownLocation;
        }

        public static async Task<Location> GetLocationAsync()
        {
            await Check();
            if (CurrentLocation != null)
                LastKnownLocation = CurrentLocation;
            return CurrentLocation;
        }

        static async Task Check()
        {
            if (await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() != PermissionStatus.Granted)
                throw new PermissionException("LocationWhenInUse permission was not granted.");
            if (!IsEnabled)
                throw new FeatureNotEnabledException("Location services are not enabled on the device.");
        }
    }

    public static class Geocoding
    {
        /// <summary>The places the geocoder knows; the host fills it.</summary>
        public static List<Placemark> Places { get; } = new List<Placemark>();

        /// <summary>Places whose locality the address names.</summary>
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                throw new ArgumentNullException(nameof(address));
            IEnumerable<Location> found;
            lock (Places)
                found = Places.Where(p => p.Locality != null && address.IndexOf(p.Locality, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(p => p.Location).ToList();
            return Task.FromResult(found);
        }

        /// <summary>Known places within 50 km of the location, nearest first.</summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location)
        {
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            IEnumerable<Placemark> found;
            lock (Places)
                found = Places.Where(p => p.Location != null && p.Location.KilometersTo(location) <= 50)
                    .OrderBy(p => p.Location.KilometersTo(location)).ToList();
            return Task.FromResult(found);
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        /// <summary>Every address the app opened, in order.</summary>
        public static List<string> Opened { get; } = new List<string>();

        /// <summary>The host's browser, when it has one.</summary>
        public static Action<string, BrowserLaunchMode> Handler { get; set; }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            new Uri(uri);
            lock (Opened)
                Opened.Add(uri);
            Handler?.Invoke(uri, launchMode);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>Every address the app handed to another app, in order.</summary>
        public static List<string> Opened { get; } = new List<string>();

        public static Action<string> Handler { get; set; }

        public static Task OpenAsync(string uri)
        {
            new Uri(uri);
            lock (Opened)
                Opened.Add(uri);
            Handler?.Invoke(uri);
            return Task.CompletedTask;
        }
    }

    public enum NavigationMode
    {
        None,
        Driving
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        /// <summary>Every place the app opened in the maps app, in order.</summary>
        public static List<(Location Location, MapLaunchOptions Options)> Opened { get; } = new List<(Location, MapLaunchOptions)>();

        public static Action<Location, MapLaunchOptions> Handler { get; set; }

        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            lock (Opened)
                Opened.Add((location, options));
            Handler?.Invoke(location, options);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        /// <summary>False on a device that cannot place calls.</summary>
        public static bool IsSupported { get; set; } = true;

        /// <summary>Every number the app dialled, in order.</summary>
        public static List<string> Dialled { get; } = new List<string>();

        public static Action<string> Handler { get; set; }

        public static void Open(string number)
        {
            if (!IsSupported)
                throw new FeatureNotSupportedException("This device cannot place calls.");
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            lock (Dialled)
                Dialled.Add(number);
            Handler?.Invoke(number);
        }
    }

    public class DisplayInfo
    {
        public DisplayInfo(double width, double density)
        {
            Width = width;
            Density = density;
        }

        /// <summary>Width in pixels.</summary>
        public double Width { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The screen; the host sets it.</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 2.625);
    }

    public sealed class DevicePlatform
    {
        DevicePlatform(string name)
        {
            Name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public string Name { get; }

        public override string ToString() => Name;
    }

    public static class DeviceInfo
    {
        /// <summary>The device's platform; the host sets it.</summary>
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
    }
}
