// Stand-in for XNA 3.1's storage (Microsoft.Xna.Framework.Storage), which MonoGame does not have:
// the one device is the user's home folder, and each container is a real folder in it,
// ~/SavedGames/<container name>, created when opened.

using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal static string RootPath
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SavedGames"); }
        }

        public bool IsConnected
        {
            get { return Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)); }
        }

        public StorageContainer OpenContainer(string mTitleName)
        {
            return new StorageContainer(System.IO.Path.Combine(RootPath, mTitleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        internal StorageContainer(string mPath)
        {
            Directory.CreateDirectory(mPath);
            Path = mPath;
        }

        public void Dispose()
        {
        }
    }
}
