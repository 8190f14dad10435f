namespace Talvoto.BeatMyTeam.XF.Extensions
{
    /// <summary>
    /// The named font sizes of FontSizeExtension, from the smallest to the largest.
    /// </summary>
    public enum FontSizeType
    {
        XXXXXXSmall,
        XXXXXSmall,
        XXXXSmall,
        XXXSmall,
        XXSmall,
        XSmall,
        Small,
        Medium,
        Large,
        XLarge,
        XXLarge,
        XXXLarge,
        XXXXLarge,
        XXXXXLarge,
        XXXXXXLarge,
        XXXXXXXLarge
    }
}
