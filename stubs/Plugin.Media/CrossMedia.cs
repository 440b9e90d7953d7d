// Stand-in for the Xam.Plugin.Media package (not served by any registry here): the members the
// support page calls. The phone's gallery is a folder the host names (GalleryFolder); picking a
// photo asks the host's Chooser (the newest image when none is set) and copies the chosen file into
// the app's own folder, as the plugin does. Images are copied unscaled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Media Current { get; } = new Media();
    }

    public class Media
    {
        static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" };

        /// <summary>The gallery: a folder of images the host names. No folder means no gallery.</summary>
        public string GalleryFolder { get; set; }

        /// <summary>Where picked photos are copied to.</summary>
        public string AppFolder { get; set; } = Path.Combine(Path.GetTempPath(), "Plugin.Media");

        /// <summary>The user's choice among the gallery's images (full paths); null means cancelled.</summary>
        public Func<IReadOnlyList<string>, Task<string>> Chooser { get; set; }

        public bool IsPickPhotoSupported { get; private set; }

        public Task<bool> Initialize()
        {
            IsPickPhotoSupported = GalleryFolder != null && Directory.Exists(GalleryFolder);
            return Task.FromResult(true);
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            if (!IsPickPhotoSupported)
                throw new NotSupportedException("No gallery on this device.");
            var images = Directory.GetFiles(GalleryFolder)
                .Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderByDescending(File.GetLastWriteTimeUtc)
                .ToList();
            var chosen = Chooser != null ? await Chooser(images) : images.FirstOrDefault();
            if (chosen == null)
                return null;
            Directory.CreateDirectory(AppFolder);
            var copy = Path.Combine(AppFolder, Path.GetFileName(chosen));
            File.Copy(chosen, copy, true);
            return new MediaFile(copy);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public bool SaveMetaData { get; set; } = true;
        public int? MaxWidthHeight { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStreamWithImageRotatedForExternalStorage() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }
}
