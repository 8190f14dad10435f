/*
 * Generic contract pairing a PrepareData step with a GetData read of T.
 */
namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ICachedDataProvider<T>
    {
        void PrepareData();
        T GetData();
    }
}
