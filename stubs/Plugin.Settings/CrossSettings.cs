// Stand-in for the Xam.Plugins.Settings package (not served here): only what Settings.cs calls.
// The values live in a JSON file in the app's data folder (LocalApplicationData/MistaksInHaramin),
// read again at every call, so they survive a restart as phone preferences do.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            readonly object gate = new object();

            static string FilePath
            {
                get
                {
                    var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MistaksInHaramin");
                    Directory.CreateDirectory(folder);
                    return Path.Combine(folder, "settings.json");
                }
            }

            JObject Load()
            {
                var path = FilePath;
                return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (gate)
                {
                    var token = Load()[key];
                    return token == null ? defaultValue : token.ToObject<T>();
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (gate)
                {
                    var values = Load();
                    values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                    File.WriteAllText(FilePath, values.ToString());
                    return true;
                }
            }
        }
    }
}
