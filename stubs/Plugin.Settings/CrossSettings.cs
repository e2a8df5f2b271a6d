// Stands in for Plugin.Settings' CrossSettings: settings kept in <LocalApplicationData>/<entry assembly>/settings.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        sealed class FileSettings : ISettings
        {
            readonly object _gate = new object();

            /// <summary>Computed at each use, so a changed data folder gives a fresh install.</summary>
            static string FilePath => Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                Assembly.GetEntryAssembly()?.GetName().Name ?? "app", "settings.json");

            static Dictionary<string, JToken> Read(string path) =>
                File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) : new Dictionary<string, JToken>();

            T Get<T>(string key, T defaultValue)
            {
                // The whole file is read on every get and rewritten on every set, whereas the
                // plugin keeps values in the platform's own preferences store.
                lock (_gate)
                    return Read(FilePath).TryGetValue(key, out var value) && value.Type != JTokenType.Null ? value.ToObject<T>() : defaultValue;
            }

            void Set(string key, JToken value)
            {
                lock (_gate)
                {
                    var path = FilePath;
                    var values = Read(path);
                    values[key] = value;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
                }
            }

            public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
            public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
            public decimal GetValueOrDefault(string key, decimal defaultValue) => Get(key, defaultValue);
            public void AddOrUpdateValue(string key, string value) => Set(key, value);
            public void AddOrUpdateValue(string key, bool value) => Set(key, value);
            public void AddOrUpdateValue(string key, decimal value) => Set(key, value);
        }
    }
}
