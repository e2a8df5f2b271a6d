// Stands in for MonkeyCache.FileStore's Barrel: one JSON file per key, with its expiry, in <LocalApplicationData>/<ApplicationId>/.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        public static string ApplicationId { get; set; }

        public static IBarrel Current { get; } = new Barrel();

        readonly object _gate = new object();

        /// <summary>Computed at each use, so a changed data folder gives a fresh install.</summary>
        static string Folder => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            ApplicationId ?? throw new InvalidOperationException("Barrel.ApplicationId is not set."));

        /// <summary>Keys are any text, so the file name is the key in hex.</summary>
        static string PathOf(string key) =>
            Path.Combine(Folder, string.Concat(Encoding.UTF8.GetBytes(key).Select(b => b.ToString("x2"))) + ".json");

        class Entry
        {
            public DateTime ExpiresUtc { get; set; }
            public string Contents { get; set; }
        }

        Entry Read(string key)
        {
            var path = PathOf(key);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry { ExpiresUtc = DateTime.UtcNow.Add(expireIn), Contents = JsonConvert.SerializeObject(data) };
            lock (_gate)
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(PathOf(key), JsonConvert.SerializeObject(entry));
            }
        }

        /// <summary>The stored value even when expired (as IsExpired and Exists are separate); default when none.</summary>
        public T Get<T>(string key)
        {
            lock (_gate)
            {
                var entry = Read(key);
                return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Contents);
            }
        }

        public bool Exists(string key)
        {
            lock (_gate) return File.Exists(PathOf(key));
        }

        /// <summary>True when the entry's expiry has passed, or when there is no entry.</summary>
        public bool IsExpired(string key)
        {
            lock (_gate)
            {
                var entry = Read(key);
                return entry == null || entry.ExpiresUtc < DateTime.UtcNow;
            }
        }

        public void Empty(params string[] key)
        {
            lock (_gate)
                foreach (var k in key) File.Delete(PathOf(k));
        }

        public void EmptyAll()
        {
            lock (_gate)
                foreach (var file in Files()) File.Delete(file);
        }

        public void EmptyExpired()
        {
            lock (_gate)
                foreach (var file in Files())
                    if (JsonConvert.DeserializeObject<Entry>(File.ReadAllText(file)).ExpiresUtc < DateTime.UtcNow) File.Delete(file);
        }

        static string[] Files() => Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.json") : Array.Empty<string>();
    }
}
