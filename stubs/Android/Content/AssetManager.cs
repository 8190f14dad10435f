// Stand-in for Android.Content.Res.AssetManager: the app's bundled assets are the files in the Assets
// folder beside the running program (where a build copies the Android head's Assets/ folder).
using System;
using System.IO;

namespace Android.Content.Res
{
    public class AssetManager
    {
        private readonly string _root;

        internal AssetManager(string root)
        {
            _root = root;
        }

        /// <summary>
        /// A missing asset throws an IOException (FileNotFoundException), as on a phone.
        /// </summary>
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(_root, fileName));
        }
    }
}
