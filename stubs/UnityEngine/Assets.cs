// Stand-in for the Unity engine's asset loading and storage: Resources (files under Resources/
// beside the binaries), TextAsset, WWW on local files (there is no network), AssetBundle built from
// a prefab file, and PlayerPrefs kept in one file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public static class Resources
    {
        static Dictionary<string, Object> loaded_ = new Dictionary<string, Object>();

        /// <summary>Resources/&lt;path&gt;.txt: a TextAsset under Data/, a prefab GameObject elsewhere; null when absent.</summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded_.TryGetValue(path, out asset) && asset != null) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            string name = Path.GetFileName(path);
            if (path.StartsWith("Data/")) asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
            else asset = Prefab.Load(File.ReadAllText(file), name);
            loaded_[path] = asset;
            return asset;
        }

        public static void UnloadUnusedAssets() { }

        internal static void Forget() { loaded_.Clear(); }
    }

    /// <summary>Reads local files at once; an http(s) address fails at once, since there is no network.</summary>
    public class WWW : IDisposable
    {
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string url { get; private set; }
        AssetBundle assetBundle_;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                error = "no network: " + url;
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!Path.IsPathRooted(path)) path = Path.Combine(AppContext.BaseDirectory, path);
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "file not found: " + url;
        }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url) { }

        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (assetBundle_ == null && bytes != null)
                {
                    assetBundle_ = new AssetBundle(Prefab.Load(text, Path.GetFileNameWithoutExtension(url)));
                }
                return assetBundle_;
            }
        }

        public void Dispose() { bytes = null; }
    }

    public class WWWForm
    {
        StringBuilder fields_ = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields_.Length > 0) fields_.Append('&');
            fields_.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields_.ToString()); } }
    }

    /// <summary>A bundle whose main asset is the object its prefab file describes; a texture asked
    /// for by the main asset's name is a blank texture of that name.</summary>
    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        internal AssetBundle(Object mainAsset) { this.mainAsset = mainAsset; }

        public Object Load(string name, Type type)
        {
            if (destroyed_ || mainAsset.name != name) return null;
            if (!typeof(Texture).IsAssignableFrom(type)) return mainAsset;
            Object texture = (Object)Activator.CreateInstance(type);
            texture.name = name;
            return texture;
        }

        /// <summary>Frees the bundle; with unloadAllLoadedObjects false the assets taken from it stay.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed_ = true;
            if (unloadAllLoadedObjects) Player.DestroyNow(mainAsset);
        }
    }

    /// <summary>Keys and values kept in PlayerPrefs.json under Application.persistentDataPath, written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values_;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values_ == null)
                {
                    string file = FilePath();
                    values_ = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return values_;
            }
        }

        static string FilePath() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(FilePath(), JsonSerializer.Serialize(values_));
        }

        internal static void Forget() { values_ = null; }
    }
}
