// Stand-in for Unity's AssetBundle (not Unity's code). A bundle is a folder: LoadAsset<GameObject>(name) builds a
// prefab asset `name` whose children are the files of the folder `name/`, each a child named after the file with an
// AudioSource holding its AudioClip (read from the WAV header). Unload(true) destroys the assets it made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        /// <summary>
        /// Bundles are folders here: each opened bundle goes in a static list that a host reset
        /// empties, and LoadAsset builds a prefab from a subfolder's files, keeping what it makes
        /// so that Unload(true) can destroy it.
        /// </summary>
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly List<Object> assets = new List<Object>();
        string folder;

        static AssetBundle()
        {
            Host.Resetting += () => loaded.Clear();
        }

        /// <summary>Null, with an error logged, when the folder is not there.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle { folder = path, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // Completes at once, unlike Unity, where the request finishes on a later frame.
            var request = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            request.Complete();
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            string path = Path.Combine(folder, name);
            if (destroyed || !Directory.Exists(path) || !type.IsAssignableFrom(typeof(GameObject))) return null;
            GameObject root = Host.Prefab(name);
            assets.Add(root);
            foreach (string file in Directory.GetFiles(path).OrderBy(f => f, StringComparer.Ordinal))
            {
                var child = new GameObject(Path.GetFileNameWithoutExtension(file));
                child.transform.SetParent(root.transform, false);
                if (Path.GetExtension(file).ToLowerInvariant() == ".wav")
                {
                    AudioClip clip = AudioClip.FromWav(file);
                    assets.Add(clip);
                    child.AddComponent<AudioSource>().clip = clip;
                }
            }
            return root;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest { asset = LoadAsset(name, type) };
            request.Complete();
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in assets) DestroyNow(asset);
            }
            assets.Clear();
            loaded.Remove(this);
            destroyed = true;
        }
    }

    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
