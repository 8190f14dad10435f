namespace Talvoto.BeatMyTeam.Resources
{
    /// <summary>
    /// Named entries of the app's string table, read through Helpers.Translations, so an entry
    /// without text shows its key.
    /// </summary>
    public static class Strings
    {
        public static string UI_Max => XF.Helpers.Translations.Get("UI_Max");
    }
}
