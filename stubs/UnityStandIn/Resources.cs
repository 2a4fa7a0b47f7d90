// Stand-in for Unity's Resources (not Unity's code): the Resources folder is Data/Resources under the data root;
// Load finds a file by its path without the extension: WAV files load as AudioClips, other files as TextAssets.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static string Root => Path.Combine(Application.dataPath, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>Null when no file has that path.</summary>
        public static Object Load(string path)
        {
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            string name = Path.GetFileName(path);
            string file = Directory.GetFiles(folder).OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
            if (file == null) return null;
            if (Path.GetExtension(file).ToLowerInvariant() == ".wav") return AudioClip.FromWav(file);
            return new TextAsset(File.ReadAllText(file)) { name = name };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
