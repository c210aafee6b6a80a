// Stand-in for the Slc.Ddw.Framework.IO (UnifiedIO) plug-in: files under Application.persistentDataPath via System.IO.
// UnifiedIO is reached without the namespace's import too (PlayersManager), so it sits in the global namespace.
using System.IO;
using UnityEngine;

namespace Slc.Ddw.Framework.IO
{
    public static class UnifiedPath
    {
        /// <summary>The file system path of a plug-in path like "/notes/x.note".</summary>
        public static string Full(string path)
        {
            return Path.Combine(Application.persistentDataPath, path.TrimStart('/'));
        }
    }
}

public static class UnifiedIO
{
    public static class Directory
    {
        public static void Create(string path)
        {
            System.IO.Directory.CreateDirectory(Slc.Ddw.Framework.IO.UnifiedPath.Full(path));
        }
    }

    public static class File
    {
        public static bool Exists(string path)
        {
            return System.IO.File.Exists(Slc.Ddw.Framework.IO.UnifiedPath.Full(path));
        }

        public static string ReadText(string path)
        {
            return System.IO.File.ReadAllText(Slc.Ddw.Framework.IO.UnifiedPath.Full(path));
        }

        public static void WriteText(string path, string text)
        {
            System.IO.File.WriteAllText(Slc.Ddw.Framework.IO.UnifiedPath.Full(path), text);
        }
    }
}
