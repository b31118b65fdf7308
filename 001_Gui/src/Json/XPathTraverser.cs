/*
 * Walks a JsonData tree along a slash-separated path of object keys and returns the node at its
 * end. Missing keys are added as new objects on the way, so a lookup also builds the path; empty
 * segments are dropped, so "/a//b/" walks a then b.
 */
using System;
using System.Collections.Generic;


namespace Json
{
	public class XPathTraverser
	{
		public static JsonData Traverse(JsonData json, string xpath)
		{
			if (json == null)
			{
				throw new ArgumentException("Traverse XPath: json is null.");
			}

			if (string.IsNullOrEmpty(xpath))
			{
				throw new ArgumentException(xpath + " is null or empty.");
			}

			string[] parts = xpath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			Queue<string> queue = new Queue<string>(parts);

			return Traverse(json, queue);
		}

		public static JsonData Traverse(JsonData json, Queue<string> xpath)
		{
			// Reaching a non-object before the path ends throws.
			if (xpath.Count == 0)
			{
				return json;
			}

			string key = xpath.Dequeue();

			if (json.IsObject)
			{
				if (!json.Object.ContainsKey(key))
				{
					json.Object.Add(key, JsonData.CreateObject);
				}

				return Traverse(json.Object[key], xpath);
			}

			throw new Exception("Wrong xpath or json object - can't traverse. " + json);
		}
	}
}
