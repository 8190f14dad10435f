namespace Talvoto.BeatMyTeam.XF.Helpers
{
    /// <summary>
    /// The store the app is published in, parsed from BeatMyTeamService.ProviderType.
    /// </summary>
    public enum ProviderType { GooglePlay, CafeBazaar }
}
