/*
 * A single token from JsonReader, holding its kind plus the raw text for strings, numbers and
 * booleans; ToString shows the kind and, for those three kinds, the text.
 */
using System;

namespace Json
{
	public class JsonItem
	{
		public JsonItemType token;
		public string Value;
		
		public JsonItem(JsonItemType token, string value)
		{
			this.token = token;
			this.Value = value;
		}

		public override string ToString ()
		{
			string returnString = this.token.ToString();
			if (token == JsonItemType.String || token == JsonItemType.Boolean || token == JsonItemType.Decimal) {
				returnString += ": " + Value;
			}
			return returnString;
		}
	}
}
