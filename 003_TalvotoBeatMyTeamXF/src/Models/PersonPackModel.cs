/*
 * Builds translation keys from a pack type's enum name; a type named X looks up
 * "PersonPack_X_Title" and "PersonPack_X_Image". Name and Image hold the resolved values.
 */
using DTOs = Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Translations = Talvoto.BeatMyTeam.XF.Helpers.Translations;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class PersonPackModel
    {
        public string Name { get; set; }

        public string Image { get; set; }

        public static string GetName(DTOs.PackType type)
        {
            return Translations.Get("PersonPack_" + type.ToString() + "_Title");
        }

        public static string GetInfoIcon(DTOs.PackType type)
        {
            return Translations.Get("PersonPack_" + type.ToString() + "_Image");
        }
    }
}
