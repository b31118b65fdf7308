/*
 * Loads Unity resources by path, with a per-level cache and faction-specific variants. While a
 * level exists, Load uses the GUI manager's loader and its cache; otherwise it uses a fresh,
 * uncached loader. LoadResource applies the fallbacks: plain Resources.Load before login, Greek
 * font substitution, and a _cylon or _human subfolder beside the requested file depending on the
 * player's faction.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using BsgoEditor.GUIEditor;

    public class ResourceLoader {
        /// <summary>
        /// Maps each requested path to its loaded object. Only the loader owned by the GUI manager
        /// fills it.
        /// </summary>
        private readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string file) {
            Object obj = null;

            if(GameLevel.Instance) {                
                ResourceLoader loader = null;

                loader = GameLevel.Instance.GUIManager.ResourceLoader;
                
                // Reloads when the path is unknown, or when the cached object has since been
                // destroyed, which Unity's bool conversion reports as false.
                if(!loader.cache.TryGetValue(file, out obj) || !obj) {
                    obj = loader.LoadResource(file);
                    loader.cache[file] = obj;
                }
            } else {
                // Creating a new ResourceLoader on each Load call is inefficient but probably
                // OK since it happens the menus only.
                obj = new ResourceLoader().LoadResource(file);
            }
           
             if(!obj) {
                Log.DebugInfo("The file, " + file + ", was not loaded. Make sure the asset exists.");
            } else { // Set name of asset so it doesn't end is (Clone) strings
                obj.name = file;
            }

            return obj;
        }

        public static T Load<T>(string file) where T : Object {
            // Returns null both when loading fails and when the asset is not a T.
            return Load(file) as T;
        }

        private Object LoadResource(string file) {
            if(string.IsNullOrEmpty(file)) {
                Log.DebugInfo("Invalid filename specified " + file);
                return null;
            }

            // Some flows load resources before login.
            // Therefore, we need a fallback to the original
            // resource location.
            if (Game.Me == null) {
                return Resources.Load(file);
            }

            // When the language is Greek, fonts under GUI/Fonts go through GreekFontHack; other
            // paths are untouched.
            if (Game.Language == "el") {
                if (file.StartsWith("GUI/Fonts/") || file.StartsWith("/GUI/Fonts/")) {
                    file = GreekFontHack(file);
                }
            }

            string dir = Path.GetDirectoryName(file);
            string filename = Path.GetFileName(file);
            Object obj = null;

            // Cylon players prefer the variant in a _cylon folder beside the file and fall back to
            // the shared path. All other players prefer the shared path and fall back to a _human
            // folder beside it.
            if(Game.Me.Faction == Faction.Cylon) {
                obj = Resources.Load(dir + "/_cylon/" + filename);
                if(!obj) {
                    obj = Resources.Load(file);
                }
            } else {
                obj = Resources.Load(file);
                if(!obj) {
                    obj = Resources.Load(dir + "/_human/" + filename);
                }
            }

            if(!obj) {
                UnityEngine.Debug.LogWarning("Resource doesn't exist: " + file);
            }

            return obj;
        }

        /// <summary>
        /// Maps four font names, matched by suffix, to the same replacement font. Any other path is
        /// returned unchanged.
        /// </summary>
        private string GreekFontHack(string path) {
            if (path.EndsWith("BGM BT")) {
                return "GUI/Fonts/VoxPro-Bold";
            }
            if (path.EndsWith("DS-DIGIB")) {
                return "GUI/Fonts/VoxPro-Bold";
            }
            if (path.EndsWith("DS EF M")) {
                return "GUI/Fonts/VoxPro-Bold";
            }
            if (path.EndsWith("DS EF B")) {
                return "GUI/Fonts/VoxPro-Bold";
            }
            return path;
        }
    }
