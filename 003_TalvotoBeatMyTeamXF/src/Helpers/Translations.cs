/*
 * Looks up localized strings in the embedded Resources set and picks a culture-specific JSON file
 * name through the platform file service. Both use the current culture, and a missing entry falls
 * back to English or to the key itself.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using Talvoto.BeatMyTeam.Resources;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Helpers
{
    public class Translations
    {
        /// <summary>
        /// Lazy, so the ResourceManager is built on the first lookup; the assembly is taken from
        /// the Translation type.
        /// </summary>
        public static readonly Lazy<ResourceManager> resourceManager = new Lazy<ResourceManager>(
           () => new ResourceManager("Talvoto.BeatMyTeam.Resources.Resources", typeof(Translation).GetTypeInfo().Assembly));

        /// <summary>
        /// A null or empty key gives null. A key without a resource value, such as "Gold", comes
        /// back unchanged, so the caller gets the key rather than an empty string.
        /// </summary>
        public static string Get(string prm)
        {
            if (String.IsNullOrEmpty(prm))
                return null;

            var responseText = resourceManager.Value.GetString(prm, CultureInfo.CurrentCulture);
            if (String.IsNullOrEmpty(responseText))
                return prm;

            return responseText;
        }

        /// <summary>
        /// Returns a file name, not a bool. When the file service finds it, the name is
        /// name_&lt;culture&gt;.json with the culture name lowercased, so "rules" under de-DE gives
        /// rules_de-de.json. Otherwise it returns name_en.json, which is not itself checked.
        /// </summary>
        public static string IsFileExists(string name)
        {
            var network = DependencyService.Get<Interfaces.IFileService>();
            bool isExist = network.IsFileExists(name + "_" + Thread.CurrentThread.CurrentCulture.Name.ToLower() + ".json");
            if (!isExist)
                return name + "_en" + ".json";
            else
                return name + "_" + Thread.CurrentThread.CurrentCulture.Name.ToLower() + ".json";
        }
    }
}
