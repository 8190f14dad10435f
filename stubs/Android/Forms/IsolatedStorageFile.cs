// Part of the Xamarin.Forms Android platform stand-in: the app's own storage that Xamarin.Forms keeps its
// files in (UriImageSource's image cache): a folder "IsolatedStorage" in the app's data folder.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials.StandIns;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class IsolatedStorageFile : IIsolatedStorageFile
    {
        private static string Root => Path.Combine(AppDataFolder.Path, "IsolatedStorage");

        private static string Full(string path) => Path.Combine(Root, path.TrimStart('/', '\\'));

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            // Missing parent folders are created here, which
            // System.IO.IsolatedStorage.IsolatedStorageFile.OpenFile does not do; it throws
            // DirectoryNotFoundException instead.
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
