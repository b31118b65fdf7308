/*
 * Translates texts built from %$key% tokens using one static table, shared by every instance and
 * by the static Get. Whichever language InitLanguage loaded last applies to all. InitLanguage
 * replaces the whole table, falling back to English and then to an empty table. Get first tries
 * the whole text as a bare key, then replaces each token it can translate, then applies
 * string.Format arguments.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Texts carry their translatable parts as %$key% tokens; the translations of the current
	/// language are read from Resources/localization/&lt;language&gt; (one "key=value" a line).
	/// A key without a translation is shown as written.
	/// </summary>
	public class BsgoLocalization
	{
		private const string DefaultLanguage = "en";

		/// <summary>
		/// The key is one or more characters that are neither % nor whitespace, so
		/// %$bgo.common.cancel% yields bgo.common.cancel.
		/// </summary>
		private static readonly Regex Token = new Regex(@"%\$([^%\s]+)%");
		private static Dictionary<string, string> translations = new Dictionary<string, string>();

		public BsgoLocalization()
		{
			InitLanguage(DefaultLanguage);
		}

		public void InitLanguage(string language)
		{
			TextAsset asset = Resources.Load("localization/" + language) as TextAsset;
			if (asset == null && language != DefaultLanguage)
			{
				Debug.LogWarning("No localization for '" + language + "', using " + DefaultLanguage);
				asset = Resources.Load("localization/" + DefaultLanguage) as TextAsset;
			}
			translations = asset != null ? Parse(asset.text) : new Dictionary<string, string>();
		}

		private static Dictionary<string, string> Parse(string text)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (string line in text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				// Skips lines without '=', lines with an empty key (starting with '='), and
				// comment lines starting with #.
				if (separator <= 0 || line.StartsWith("#"))
				{
					continue;
				}
				// The value keeps its spaces and any further '=' signs; only a trailing CR from
				// CRLF files is cut, and a literal \n becomes a newline.
				result[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
			return result;
		}

		public bool TryGetTranslation(string text, out string translation)
		{
			Match match = Token.Match(text);
			// Only a text that is exactly one token is looked up by its inner key; anything else
			// is looked up as written.
			if (match.Success && match.Length == text.Length)
			{
				return TryGet(match.Groups[1].Value, out translation);
			}
			return TryGet(text, out translation);
		}

		public static bool TryGet(string key, out string translation)
		{
			return translations.TryGetValue(key, out translation);
		}

		public static string Get(string text, params object[] args)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			// A bare key stands for its translation as well.
			string result;
			if (!TryGet(text, out result))
			{
				result = Token.Replace(text, match =>
				{
					string translation;
					return TryGet(match.Groups[1].Value, out translation) ? translation : match.Value;
				});
			}
			if (args == null || args.Length == 0)
			{
				return result;
			}
			// If the braces in the translation don't match args, string.Format throws, and the
			// unformatted text is returned instead.
			try
			{
				return string.Format(result, args);
			}
			catch (FormatException)
			{
				return result;
			}
		}

		public static string GetForLevel(string key, int level)
		{
			return Get("%$" + key + "." + level + "%");
		}

		public static string GetShipName(string shipKey)
		{
			return Get("%$bgo." + shipKey + ".Name%");
		}
	}
}
