/*
 * Static scroll offsets for the inventory and deck views, held for the life of the process. The
 * internal setters accept writes only from this assembly.
 */
namespace Talvoto.BeatMyTeam.XF.Helpers
{
  public static class SharedStatics
  {
    public static double PersonInventoryYScrollValue { get; set; } = 0;
    public static double PersonDeckYScrollValue { get; set; } = 0;
    public static double BoosterDeckYScrollValue { get; internal set; } = 0;
    public static double ScrolledInventoryValue { get; internal set; } = 0;
    public static double ScrolledDeckValue { get; internal set; } = 0;
  }
}
