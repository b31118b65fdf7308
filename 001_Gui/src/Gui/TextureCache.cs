using UnityEngine;
using System.Collections.Generic;

namespace Gui
{
	/// <summary>
	/// Caches 1x1 solid-colour textures keyed by colour.
	/// </summary>
	public class TextureCache
	{
		public Dictionary<UnityEngine.Color, UnityEngine.Texture2D> cache = new Dictionary<UnityEngine.Color, UnityEngine.Texture2D>();
		private static readonly TextureCache fallbackCache = new TextureCache();
		
		public TextureCache()
		{	
		}
		
		/// <summary>
		/// Without a running level and GUI manager, a shared fallback cache is used, so
		/// textures are reused across calls.
		/// </summary>
		public static UnityEngine.Texture2D Get(UnityEngine.Color color)
		{
			TextureCache texCache = null;
			if (GameLevel.Instance != null && Game.GUIManager != null)
			{ texCache = Game.GUIManager.TextureCache; }
			else
			{ texCache = fallbackCache; }
			UnityEngine.Texture2D tex = null;
			// A cached entry whose texture was destroyed compares equal to null and is rebuilt.
			if (texCache.cache.TryGetValue(color, out tex) && tex != null )
			{ return tex; }
			tex = new UnityEngine.Texture2D(1, 1);
			if (!UnityEngine.Application.isPlaying)
			{tex.hideFlags = HideFlags.HideAndDontSave;} // this is done so that unity editor do not save created texture after window closing
			tex.SetPixel(0, 0, color);
			tex.Apply();
			texCache.cache[color] = tex;
			return tex;
		}
	}
}
