// Part of the Xamarin.Forms Android platform stand-in: Application.Properties kept in the file
// PropertyStore.forms in the app's data folder (Xamarin.Essentials.StandIns.AppDataFolder), so they
// survive a restart as on a phone. Values keep their types (DataContractSerializer). A missing or
// unreadable file gives no properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Essentials.StandIns;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class Deserializer : IDeserializer
    {
        private const string FileName = "PropertyStore.forms";

        private static string FilePath => Path.Combine(AppDataFolder.Path, FileName);

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            try
            {
                if (!File.Exists(FilePath))
                    return Task.FromResult<IDictionary<string, object>>(null);

                using (var stream = File.OpenRead(FilePath))
                    return Task.FromResult((IDictionary<string, object>)Serializer().ReadObject(stream));
            }
            catch (Exception ex) when (ex is IOException || ex is SerializationException || ex is System.Xml.XmlException)
            {
                Log.Warning("Xamarin.Forms PropertyStore", $"Exception while reading Application properties: {ex}");
                return Task.FromResult<IDictionary<string, object>>(null);
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(AppDataFolder.Path);
            var temp = FilePath + ".tmp";
            using (var stream = File.Create(temp))
                Serializer().WriteObject(stream, new Dictionary<string, object>(properties));
            File.Copy(temp, FilePath, true);
            File.Delete(temp);
            return Task.CompletedTask;
        }

        private static DataContractSerializer Serializer() => new DataContractSerializer(typeof(Dictionary<string, object>));
    }
}
