/*
 * Declares one check: whether a file with the given name exists.
 */
namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    public interface IFileService
    {
        bool IsFileExists(string fileName);
    }
}
