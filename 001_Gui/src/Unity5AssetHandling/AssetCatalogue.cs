using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Unity5AssetHandling
{
    // Loads assets by their catalogue name ("name.prefab", "name.mat", ...) from Resources. The
    // asset map, a text resource of "name path" lines, says where a name lives; a name that is not
    // in the map is looked up under its own name without extension.
    public class AssetCatalogue
    {
        private const string DefaultMapName = "AssetMap";

        private static AssetCatalogue instance;

        private readonly Dictionary<string, string> paths = new Dictionary<string, string>();
        private readonly Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

        public static AssetCatalogue Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AssetCatalogue();
                }
                return instance;
            }
        }

        public bool IsReady { get; private set; }

        public bool UseLocalFiles { get; set; }

        public void LoadAssetMap(string mapName)
        {
            paths.Clear();
            TextAsset map = Resources.Load(string.IsNullOrEmpty(mapName) ? DefaultMapName : mapName) as TextAsset;
            if (map != null)
            {
                foreach (string line in map.text.Split('\n'))
                {
                    string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 2)
                    {
                        paths[parts[0].ToLowerInvariant()] = parts[1].Trim();
                    }
                }
            }
            IsReady = true;
        }

        public AssetRequest Request(string assetName, bool removeFromLoadedList = true)
        {
            AssetRequest request = new AssetRequest(assetName);
            string key = assetName.ToLowerInvariant();

            UnityEngine.Object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                string path;
                if (!paths.TryGetValue(key, out path))
                {
                    path = Path.ChangeExtension(assetName, null);
                }
                asset = Resources.Load(path, GetAssetType(key));
            }

            // Kept assets are answered from memory next time; the others are dropped once handed out.
            if (removeFromLoadedList)
            {
                loaded.Remove(key);
            }
            else if (asset != null)
            {
                loaded[key] = asset;
            }

            request.Complete(asset);
            return request;
        }

        // The extension of a catalogue name tells what kind of asset it is.
        private static System.Type GetAssetType(string assetName)
        {
            switch (Path.GetExtension(assetName))
            {
                case ".prefab":
                    return typeof(GameObject);
                case ".mat":
                    return typeof(Material);
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return typeof(AudioClip);
                case ".png":
                case ".jpg":
                case ".tga":
                    return typeof(Texture2D);
                default:
                    return typeof(Object);
            }
        }
    }
}
