/*
 * Copies values from one JSON tree into another of the same shape, walking objects and arrays in
 * step and overwriting leaves through WriteRawValue. The target keeps its own containers and any
 * keys or elements the source lacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Json
{
	public static class JsonUtil
	{
		//------------------------------------------------------------------- Copy Json Objects and Arrays ------------------------------------------------------//
		
		/// <summary>
		/// Copy source Dictionary to target.
		/// </summary>
		public static void CopyJsonObject(Dictionary<string, JsonData> target, Dictionary<string, JsonData> source)
		{   
			foreach (KeyValuePair<string, JsonData> datEntry in source)
			{
				// Every source key must already exist in the target, or the dictionary indexer
				// throws KeyNotFoundException. The source's kind chooses the case, so the target
				// entry must be the same kind of container.
				switch (datEntry.Value.JsonType)
				{
				case JsonType.Array:
					CopyJsonArray(target[datEntry.Key].Array, source[datEntry.Key].Array);
					break;
				case JsonType.Object:
					CopyJsonObject(target[datEntry.Key].Object, source[datEntry.Key].Object);
					break;
				default:
					CopyJsonEntry(target[datEntry.Key], source[datEntry.Key]);
					break;
				}
			} 
		}
		
		/// <summary>
		/// Copy source List to target.
		/// </summary>
		public static void CopyJsonArray(List<JsonData> target, List<JsonData> source)
		{
			for (int i = 0; i < source.Count; i++)
			{
				// The target needs at least source.Count elements. Here the target element's kind
				// chooses the case, and the source element must match it or its getter throws.
				switch (target[i].JsonType)
				{
				case JsonType.Array:
					CopyJsonArray(target[i].Array, source[i].Array);
					break;
				case JsonType.Object:
					CopyJsonObject(target[i].Object, source[i].Object);
					break;
				default:
					CopyJsonEntry(target[i], source[i]);
					break;
				}
			}
		}
		
		/// <summary>
		/// Copy JsonData to target.
		/// </summary>
		public static void CopyJsonEntry(JsonData target, JsonData source)
		{
            // The target takes the source's kind and text, so a leaf may change kind, for example
            // from Int to String.
            target.WriteRawValue(source);
		}
	}
}
