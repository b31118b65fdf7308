/*
 * Parses JSON text into JsonData through a StringReader. Read consumes one token, Peek looks at
 * the next structural character without taking it, and ReadValue builds values recursively from
 * those tokens. Scalars come back as raw text and are checked only when JsonData is built from the
 * token. Parse reads one value and stops, so anything after it is ignored.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Globalization;

namespace Json
{
	public class JsonReader
	{
		StringReader reader;
		/// <summary>
		/// String values end at a quote. Numbers, null and booleans end before a comma or closing
		/// bracket, which is left unread for ReadValue.
		/// </summary>
		char[] stringTerminators = new char[]{'"'};
		char[] munericOrValueTerminators = new char[]{',', ']', '}'};
		public JsonReader(string json)
		{
			reader = new StringReader(json);
		}
		
		static CultureInfo cultureInfo = CultureInfo.GetCultureInfo("en-US");
		
		/// <summary>
		/// Whitespace before the token is consumed for good. Returns null for anything that is not
		/// a bracket, brace, comma or colon, including the start of a string or number and the end
		/// of input.
		/// </summary>
		public JsonItem Peek()
		{
			char c = (char)reader.Peek();
			while (c == ' ' || c == '\t' || c == '\n' || c == '\r')
			{
				reader.Read();
				c = (char)reader.Peek();
			}
			if (c == '[')
				return new JsonItem(JsonItemType.ArrayStart, null);
			if (c ==  ',')
				return new JsonItem(JsonItemType.ArrayObjectNext, null);
			if (c == ']')
				return new JsonItem(JsonItemType.ArrayEnd, null);
			if (c ==  '{')
				return new JsonItem(JsonItemType.ObjectStart, null);
			if (c ==  '}')
				return new JsonItem(JsonItemType.ObjectEnd, null);
			if (c ==  ':')
				return new JsonItem(JsonItemType.KeyValueSeparator, null);
			
			return null;
		}
		
		JsonItem Read()
		{
			bool existsDefinition = false;
			while (!existsDefinition)
			{
				// At end of input reader.Read returns -1, which casts to a character no case
				// matches, so the loop throws.
				char c = (char)reader.Read();
				if (c == ' ')
					continue;
				if (c == '\r')
					continue;
				if (c == '\n')
					continue;
				if (c == '\t')
					continue;
				if (c == '[')
					return new JsonItem(JsonItemType.ArrayStart, null);
				if (c ==  ',')
					return new JsonItem(JsonItemType.ArrayObjectNext, null);
				if (c == ']')
					return new JsonItem(JsonItemType.ArrayEnd, null);
				if (c ==  '{')
					return new JsonItem(JsonItemType.ObjectStart, null);
				if (c ==  '}')
					return new JsonItem(JsonItemType.ObjectEnd, null);
				if (c ==  ':')
					return new JsonItem(JsonItemType.KeyValueSeparator, null);
				if (c == '"')
					return new JsonItem(JsonItemType.String,  ReadString());
				if (char.IsDigit(c) || c == '-')
					return new JsonItem(JsonItemType.Decimal, ReadDecimal(c));
				// A word starting with n must spell null in any case, such as "NULL", or CheckNull
				// throws; a word starting with t or f is read as a boolean.
				if (char.ToLower(c) == 'n' && CheckNull(c))
					return new JsonItem(JsonItemType.Null, null);
				if (char.ToLower(c) == 't' || char.ToLower(c) == 'f')
					return new JsonItem(JsonItemType.Boolean, ReadBoolean(c));
				
				throw new Exception("Wrong: \"" + c.ToString() + "\"");
			}
			return null;
		}
		
		string ReadString()
		{
			return ReadString(stringTerminators, true);
		}
		
		string ReadDecimal(char firstCharacter)
		{
			string result = firstCharacter.ToString() + ReadString(this.munericOrValueTerminators, false);
			try {
				// decimal.Parse here only logs bad text; the text is returned either way, and the
				// JsonData constructor is what rejects a non-number.
				decimal.Parse(result, NumberStyles.Float | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign, cultureInfo);
			} catch (Exception e) {
				Debug.LogError(e.Message);
			}
			return result;
		}

		bool CheckNull(char firstCharacter)
		{
			string result = firstCharacter.ToString() + ReadString(this.munericOrValueTerminators, false);
			// Trim is needed because whitespace before the terminator stays in the text, so "null
			// ]" reads as "null ".
			if (result.ToString().ToLower().Trim() != "null")
				throw new Exception("Wrong");
			return true;
		}
		
		string ReadBoolean(char firstCharacter)
		{
			string result = firstCharacter.ToString() + ReadString(this.munericOrValueTerminators, false);
			try {
				// As with numbers, a bad word is only logged here; JsonData throws when it builds
				// the node.
				bool.Parse(result);
			} catch (Exception e) {
				Debug.LogError(e.Message);
			}
			return result;
		}
		
		/// <summary>
		/// With eatTerminator set, characters are read and the terminator is consumed. Otherwise
		/// each character is peeked and taken only after it is kept, so the terminator stays in the
		/// stream for the caller. Running out of input throws.
		/// </summary>
		string ReadString(char[] terminators, bool eatTerminator)
		{
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				int c;
				if (eatTerminator)
					c = reader.Read();
				else
					c = reader.Peek();
				if (c == -1)
					throw new Exception("Unexpected ending");
				char t = (char)c;
				
				// The terminator check runs before escape handling, so an escaped quote does not
				// end a string.
				if (Array.IndexOf(terminators, t) != -1)
					return sb.ToString();
				
				if (t == '\\')
				{
					c = reader.Read();
					if (c == -1)
						throw new Exception("Unexpected ending");
					
					
					if (c == 'u')
					{
						string vv = "U+";
						for (int i = 0; i < 4; i++)
						{
							vv += (char)reader.Read();
							if (c == -1)
								throw new Exception("Unexpected ending");
						}
						try {  
							c = int.Parse(vv.Substring(2), NumberStyles.HexNumber);  
						} catch (Exception e) {
							Debug.LogError(e.Message);
						}
					}
					else if (c == 'n')
						c = '\n';
					else if (c == 't')
						c = '\t';
					else if (c == 'r')
						c = '\r';
					else if (c == 'b')
						c = '\b';
					else if (c == 'f')
						c = '\f';
					t = (char)c;
				}
				sb.Append(t);
				if (!eatTerminator)
					reader.Read();
			}
		}

		public static JsonData Parse(string json)
		{
			return ReadValue(new JsonReader(json));
		}

		/// <summary>
		/// Each call consumes exactly one value, including any nested arrays or objects.
		/// </summary>
		static JsonData ReadValue(JsonReader reader)
		{
			JsonItem item = reader.Read();
			switch (item.token)
			{
			case JsonItemType.String: 
			case JsonItemType.Decimal: 
			case JsonItemType.Boolean: 
			case JsonItemType.Null: 
				return new JsonData(item);
			case JsonItemType.ArrayStart:
				JsonData newData = JsonData.CreateArray;

				while (true)
				{
					// Peeking for a closing bracket before each element lets "[]" end at once and
					// also accepts a trailing comma, as in "[1,]".
					if (reader.Peek() != null)
					{
						if (reader.Peek().token == JsonItemType.ArrayEnd)
						{
							reader.Read();
							return newData;
						}
					}
					
					JsonData valueData = ReadValue(reader);
					newData.Array.Add(valueData);
					
					// After each element only a comma or a closing bracket may follow.
					JsonItem nextToken = reader.Read();

					if (nextToken.token == JsonItemType.ArrayEnd)
						break;
					if (nextToken.token != JsonItemType.ArrayObjectNext)
						throw new Exception( "Wrong array separator.");
				}
				return newData;
			case JsonItemType.ObjectStart:
				JsonData objData = JsonData.CreateObject;
				
				while (true)
				{
					if (reader.Peek() != null)
					{
						if (reader.Peek().token == JsonItemType.ObjectEnd) 
						{
							reader.Read();
							return objData;
						}
					}
					
					// The key is read as a full value and must turn out to be a string.
					JsonData keyData = ReadValue(reader) ;
					if (!keyData.IsString)
						throw new Exception("Property name should be a string.");
					if (reader.Read().token != JsonItemType.KeyValueSeparator)
						throw new Exception("Wrong key/value separator."); 
					JsonData valueData   = ReadValue(reader);
					// For a repeated key the first value is kept and later ones are dropped.
					if (!objData.Object.ContainsKey(keyData.String))
					{
						objData.Object.Add(keyData.String, valueData);
					}
					
					JsonItem nextToken = reader.Read();
					if (nextToken.token == JsonItemType.ObjectEnd)
						break;
					if (nextToken.token != JsonItemType.ArrayObjectNext)
						throw new Exception("Wrong object separator.");
				}
				return objData;
			default:
				throw new Exception( "Wrong Json Format.");
			}
		}
	}
}
