/*
 * Names upgrade levels one through ten, each valued at its own number, so casting an int from 1 to
 * 10 gives the matching level.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Bundles.BundleContents
{
    #region Player Upgrade Contents

    /// <summary>
    /// User provided person upgrade levels
    /// </summary>
    public enum PlayerLevel
    {
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        Level9 = 9,
        Level10 = 10
    }

    #endregion
}
