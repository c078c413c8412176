// Stand-in for the Unity engine (UnityEngine): Resources and AssetBundle (text data loads as TextAsset, missing art as a blank placeholder).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object o;
            if (_cache.TryGetValue(path, out o) && o) return o;
            string name = Path.GetFileName(path);
            string dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
            byte[] bytes = null;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, name + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) { bytes = File.ReadAllBytes(f); break; }
            // Unlike Unity, which returns null for a missing asset, a missing file still yields an
            // object here: a blank texture or a placeholder.
            o = AssetBundle.AssetFromBytes(name, bytes);
            _cache[path] = o;
            return o;
        }
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// Does nothing here, whereas Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        internal static void ClearCache() { _cache.Clear(); }
    }

    public class AssetBundle : Object
    {
        public Object mainAsset;

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return FromBytes("", binary); }

        internal static AssetBundle FromBytes(string name, byte[] bytes)
        {
            AssetBundle ab = new AssetBundle();
            ab.name = name;
            ab.mainAsset = AssetFromBytes(name, bytes);
            return ab;
        }

        internal static Object AssetFromBytes(string name, byte[] bytes)
        {
            if (bytes != null && bytes.Length > 0 && Array.IndexOf(bytes, (byte)0) < 0) return new TextAsset(name, bytes);
            // A missing texture bundle ("<name>_png") is a blank texture.
            if (name.EndsWith("_png")) { Texture2D blank = new Texture2D(64, 64); blank.name = name; return blank; }
            return GameObject.Placeholder(name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset != null) DestroyImmediate(mainAsset, true);
            _destroyed = true;
        }
    }
}
