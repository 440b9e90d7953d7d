// The phone's own state and answers, which a real phone has from its storage, GPS and user: a data folder
// (the app's caches, launched versions, picked photos, a gallery with one photo), where the phone is, and
// the places its geocoder knows. Applied to the stand-ins of Xamarin.Essentials, Akavache and Plugin.Media;
// what the app hands to other apps (browser, launcher, maps, dialler) is shown on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using Akavache;
using Plugin.Media;
using Xamarin.Essentials;

namespace Galdadex.Host
{
    public sealed class PhoneSettings
    {
        /// <summary>The phone's storage; kept between runs, so a login survives a restart.</summary>
        public string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "Galdadex.Host");
        /// <summary>Where the phone is: by default in Milan's centre, near the chain's stores.</summary>
        public Location Location { get; set; } = new Location(45.4642, 9.1900);
        /// <summary>Places the geocoder knows (cities searched by name, stores' surroundings).</summary>
        public List<Placemark> Places { get; } = new List<Placemark>
        {
            new Placemark { Locality = "Milano", Location = new Location(45.4642, 9.1900) },
            new Placemark { Locality = "Torino", Location = new Location(45.0703, 7.6869) },
        };

        // a 1x1 PNG: the photo in the gallery
        static readonly byte[] Photo = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        internal void Apply(string platform)
        {
            DeviceInfo.Platform = platform == Xamarin.Forms.Device.iOS ? DevicePlatform.iOS : DevicePlatform.Android;
            BlobCache.BaseFolder = Path.Combine(DataFolder, "cache");
            VersionTracking.HistoryFile = Path.Combine(DataFolder, "versions.txt");
            VersionTracking.Reset();
            var gallery = Path.Combine(DataFolder, "gallery");
            Directory.CreateDirectory(gallery);
            if (Directory.GetFiles(gallery).Length == 0) File.WriteAllBytes(Path.Combine(gallery, "photo.png"), Photo);
            CrossMedia.Current.GalleryFolder = gallery;
            CrossMedia.Current.AppFolder = Path.Combine(DataFolder, "media");
            Permissions.Answer = _ => PermissionStatus.Granted;
            Geolocation.CurrentLocation = Location;
            lock (Geocoding.Places) { Geocoding.Places.Clear(); Geocoding.Places.AddRange(Places); }
            Browser.Handler = (uri, mode) => Host.Current?.Note("browser: " + uri);
            Launcher.Handler = uri => Host.Current?.Note("opened: " + uri);
            Map.Handler = (location, options) => Host.Current?.Note($"maps: {options?.Name} at {location.Latitude:0.0000},{location.Longitude:0.0000}{(options?.NavigationMode == NavigationMode.Driving ? ", driving" : "")}");
            PhoneDialer.Handler = number => Host.Current?.Note("calling: " + number);
        }
    }
}
