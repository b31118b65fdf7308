/*
 * Stores a string dictionary in an asset as two parallel arrays, a form Unity serializes, and
 * converts in both directions.
 */
using System.Collections.Generic;

using UnityEngine;


public class DictionaryHolder : ScriptableObject
{
	[SerializeField] string[] keys = new string[0];
	[SerializeField] string[] values = new string[0];


	public void ToArrays(Dictionary<string, string> dict)
	{
		keys = new string[dict.Count];
		values = new string[dict.Count];

		int i = 0;
		foreach (var kvp in dict)
		{
			keys[i] = kvp.Key;
			values[i] = kvp.Value;
			i++;
		}
	}

	public Dictionary<string, string> ToDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();

		for (int i=0; i<keys.Length; i++)
		{
			// Dictionary.Add throws if the arrays hold a repeated key.
			dict.Add(keys[i], values[i]);
		}

		return dict;
	}
}
