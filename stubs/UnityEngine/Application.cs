// Stand-in for Unity's UnityEngine.Application (engine not available here): an Android phone.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // $GAME_DATA_DIR, else save/ in the current folder.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.GetFullPath("save") : dir;
            }
        }
    }
}
