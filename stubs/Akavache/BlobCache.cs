// Stand-in for the Akavache package (not served by any registry here): the members JalsaLio calls.
// BlobCache.Secure and BlobCache.UserAccount keep each object as a JSON file named by its key, with
// an optional expiry, in <BaseFolder>/<ApplicationName>/<cache name>, so stored values survive a
// restart. Reads of a missing or expired key fail with KeyNotFoundException, as Akavache's do. Results
// come after the caller's await, never inline, as Akavache's do: posted to the caller's
// SynchronizationContext (the UI loop) when it has one, else on the task pool.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Akavache
{
    public static class Registrations
    {
        /// <summary>Names the application; its caches live in a folder of that name.</summary>
        public static void Start(string applicationName)
        {
            BlobCache.ApplicationName = applicationName;
        }
    }

    public static class BlobCache
    {
        static readonly Dictionary<string, JsonBlobCache> caches = new Dictionary<string, JsonBlobCache>();

        /// <summary>Folder the host names for the caches; the temp folder by default.</summary>
        public static string BaseFolder { get; set; } = Path.Combine(Path.GetTempPath(), "Akavache");

        public static string ApplicationName { get; set; } = "Akavache";

        public static JsonBlobCache Secure => Get("Secure");

        public static JsonBlobCache UserAccount => Get("UserAccount");

        static JsonBlobCache Get(string name)
        {
            var folder = Path.Combine(BaseFolder, ApplicationName, name);
            lock (caches)
            {
                if (!caches.TryGetValue(folder, out var cache))
                    caches[folder] = cache = new JsonBlobCache(folder);
                return cache;
            }
        }
    }

    /// <summary>One cache: a folder of JSON files, one per key.</summary>
    public class JsonBlobCache
    {
        class Entry
        {
            public DateTimeOffset? Expiration { get; set; }
            public JToken Value { get; set; }
        }

        // Its own settings, so the app's JsonConvert.DefaultSettings do not change what is stored.
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings());

        readonly object gate = new object();

        public JsonBlobCache(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; }

        static IScheduler Later => SynchronizationContext.Current is SynchronizationContext context ? new SynchronizationContextScheduler(context) : (IScheduler)TaskPoolScheduler.Default;

        string PathOf(string key) => Path.Combine(Folder, Uri.EscapeDataString(key) + ".json");

        /// <summary>Stores the value under the key; with an expiration it can be read until then.</summary>
        public IObservable<Unit> InsertObject<T>(string key, T value, TimeSpan? expiration = null)
        {
            try
            {
                var entry = new Entry
                {
                    Expiration = expiration.HasValue ? DateTimeOffset.UtcNow + expiration.Value : (DateTimeOffset?)null,
                    Value = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer)
                };
                lock (gate)
                {
                    Directory.CreateDirectory(Folder);
                    File.WriteAllText(PathOf(key), JObject.FromObject(entry, serializer).ToString(Formatting.None), Encoding.UTF8);
                }
                return Observable.Return(Unit.Default, Later);
            }
            catch (Exception e)
            {
                return Observable.Throw<Unit>(e, Later);
            }
        }

        /// <summary>Reads the value of the key; fails with KeyNotFoundException when it is missing or expired.</summary>
        public IObservable<T> GetObject<T>(string key)
        {
            try
            {
                Entry entry = null;
                lock (gate)
                {
                    var path = PathOf(key);
                    if (File.Exists(path))
                    {
                        // Dates stay text until read as the caller's type.
                        using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(path, Encoding.UTF8))) { DateParseHandling = DateParseHandling.None })
                            entry = JObject.Load(reader).ToObject<Entry>(serializer);
                        if (entry.Expiration.HasValue && entry.Expiration.Value <= DateTimeOffset.UtcNow)
                        {
                            File.Delete(path);
                            entry = null;
                        }
                    }
                }
                if (entry == null)
                    return Observable.Throw<T>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."), Later);
                return Observable.Return(entry.Value.ToObject<T>(serializer), Later);
            }
            catch (Exception e)
            {
                return Observable.Throw<T>(e, Later);
            }
        }

        /// <summary>Removes the key; removing a missing key is no error.</summary>
        public IObservable<Unit> InvalidateObject<T>(string key)
        {
            try
            {
                lock (gate)
                {
                    var path = PathOf(key);
                    if (File.Exists(path))
                        File.Delete(path);
                }
                return Observable.Return(Unit.Default, Later);
            }
            catch (Exception e)
            {
                return Observable.Throw<Unit>(e, Later);
            }
        }
    }
}
