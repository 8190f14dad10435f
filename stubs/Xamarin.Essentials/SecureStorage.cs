// Stand-in for Xamarin.Essentials.SecureStorage: the values are kept in one JSON file in the app's
// data folder (see StandIns.AppDataFolder), so they survive a restart. Nothing is encrypted.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials.StandIns;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Reads and rewrites the whole JSON file on every call, under one lock. A null value or an
    /// empty or blank key is kept here, whereas Xamarin.Essentials throws ArgumentNullException for
    /// them.
    /// </summary>
    public static class SecureStorage
    {
        private const string FileName = "SecureStorage.json";
        private static readonly object _gate = new object();

        public static Task<string> GetAsync(string key)
        {
            lock (_gate)
            {
                Load().TryGetValue(key, out var value);
                return Task.FromResult(value);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (_gate)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether the key was there.
        /// </summary>
        public static bool Remove(string key)
        {
            lock (_gate)
            {
                var values = Load();
                if (!values.Remove(key))
                    return false;

                Save(values);
                return true;
            }
        }

        private static string FilePath => Path.Combine(AppDataFolder.Path, FileName);

        private static Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();

            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                ?? new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(AppDataFolder.Path);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
