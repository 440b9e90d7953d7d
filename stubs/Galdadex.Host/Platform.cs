// Stands in for what Xamarin.Forms.Platform.Android gives Xamarin.Forms at Forms.Init: the platform services
// (main thread, timers, ticker, named sizes, text metrics, app storage, opening URIs), the screen's facts
// (Device.Info: a 360x640 phone), the system styles, and the store behind Application.Properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Galdadex.Host
{
    public sealed class PlatformServices : IPlatformServices
    {
        readonly Dispatcher _loop;
        static readonly HttpClient Http = new HttpClient();

        public PlatformServices(Dispatcher loop, string platform) { _loop = loop; RuntimePlatform = platform; }

        public List<Uri> OpenedUris { get; } = new List<Uri>();
        public bool QuitRequested { get; private set; }
        public string RuntimePlatform { get; }
        public bool IsInvokeRequired => Thread.CurrentThread != _loop.Thread;
        /// <summary>
        /// Always Light here, whereas Xamarin.Forms on Android reads the theme from the system's
        /// night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop.StartTimer(interval, callback);
        public Ticker CreateTicker() => new LoopTicker(_loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Hex(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Hex(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public void OpenUriAction(Uri uri) => OpenedUris.Add(uri);
        public void QuitApplication() => QuitRequested = true;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Caption => 12,
            _ => 14,
        };

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            if (uri.IsFile) return File.OpenRead(uri.LocalPath);
            var response = await Http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        /// <summary>
        /// This is one fixed folder under the system temp path, shared by all runs and separate
        /// from the phone's data folder; Android gives each app its own storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Path.Combine(Path.GetTempPath(), "galdadex-host-store"));

        /// <summary>Text metrics: a character is half the font size wide, a line 1.2 font sizes high; wraps to the width.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Android measures the renderer's native view instead. For example, a 20-character
            // Label at font size 14 is 140 wide, so a 100 width constraint gives 2 lines: 100 wide
            // and 33.6 high.
            var (text, font) = view switch
            {
                Label l => (l.Text ?? l.FormattedText?.ToString(), l.FontSize),
                Button b => (b.Text, b.FontSize + 16),
                Entry e => (e.Text ?? e.Placeholder ?? " ", e.FontSize + 16),
                Editor e => (e.Text ?? e.Placeholder ?? " ", e.FontSize + 16),
                _ => (null, 40.0),
            };
            if (text == null) return new SizeRequest(new Size(font, font));
            var width = text.Length * font / 2;
            var lines = double.IsInfinity(widthConstraint) || width <= widthConstraint ? 1 : Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), lines * font * 1.2));
        }
    }

    /// <summary>Animations finish at the next 16 ms tick of the loop.</summary>
    sealed class LoopTicker : Ticker
    {
        readonly Dispatcher _loop;
        bool _enabled;
        public LoopTicker(Dispatcher loop) { _loop = loop; }
        protected override void EnableTimer()
        {
            if (_enabled) return;
            _enabled = true;
            _loop.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (_enabled) SendFinish(); return _enabled; });
        }
        protected override void DisableTimer() => _enabled = false;
    }

    /// <summary>
    /// The sizes are fixed whatever the machine, whereas Android takes them from the display's
    /// metrics.
    /// </summary>
    public sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>The platform's system styles (Device.Styles.*).</summary>
    public sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            void Add(string key, double size) => dictionary[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            Add(Device.Styles.TitleStyleKey, 24); Add(Device.Styles.SubtitleStyleKey, 16); Add(Device.Styles.BodyStyleKey, 14);
            Add(Device.Styles.CaptionStyleKey, 12); Add(Device.Styles.ListItemTextStyleKey, 16); Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return dictionary;
        }
    }

    /// <summary>Keeps Application.Properties for the life of the process.</summary>
    public sealed class MemoryDeserializer : IDeserializer
    {
        IDictionary<string, object> _saved = new Dictionary<string, object>();
        /// <summary>
        /// The Xamarin.Forms deserializer writes the properties to a file in app storage, but
        /// nothing here reaches disk, so they are lost at exit.
        /// </summary>
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(_saved));
        public Task SerializePropertiesAsync(IDictionary<string, object> properties) { _saved = new Dictionary<string, object>(properties); return Task.CompletedTask; }
    }

    /// <summary>The app's private storage, a folder.</summary>
    sealed class FolderStorage : IIsolatedStorageFile
    {
        readonly string _root;
        public FolderStorage(string root) { _root = root; Directory.CreateDirectory(root); }
        string P(string path) => Path.Combine(_root, path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(P(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(P(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(P(path), mode, access, share));
    }
}
