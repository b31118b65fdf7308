/*
 * A JSON value node whose kind is held in type. Scalars keep their text in value, such as 1.5 as
 * "1.5" and true as "true", and the typed getters parse that text on every read, throwing
 * InvalidCastException on the wrong kind. Arrays keep a list and objects a dictionary, handed out
 * directly through Array and Object for in-place edits. JsonReader builds nodes from tokens and
 * JsonSerializator from objects, while ToJsonString turns a node back into tab-indented text.
 * Fractional numbers are formatted and parsed with en-US, so a point is the separator whatever the
 * machine's culture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
namespace Json
{
	public class JsonData  : IEquatable<JsonData>
	{
		public string FileID { get; set; }
		
		private List<JsonData> valueArray;
		private Dictionary<string, JsonData> valueObject;
		
		private string value;
		private JsonType type;
		
		private static CultureInfo cultureInfo = CultureInfo.GetCultureInfo("en-US");
		#region Constructors.
		
		/// <summary>
		/// A new node defaults to the empty string.
		/// </summary>
		public JsonData ()
		{
			this.type = JsonType.String;
			value = String.Empty;
		}
		
		public JsonData (string obj)
		{
			this.type = JsonType.String;
			this.value = obj;
		}
		
		public JsonData(int obj) 
		{
			this.type = JsonType.Int;
			this.value = obj.ToString();
		}

		public JsonData(float obj) 
		{
			this.type = JsonType.Double;
			this.value = obj.ToString(cultureInfo);
		}

		public JsonData(double obj) 
		{
			this.type = JsonType.Double;
			this.value = obj.ToString(cultureInfo);
		}

		public JsonData(bool obj) 
		{
			this.type = JsonType.Boolean;
			this.value = obj.ToString().ToLower();
		}

		/// <summary>
		/// The dictionary is kept as given, not copied, so later changes to it show in this node.
		/// </summary>
		public JsonData(Dictionary<string,JsonData> obj)
		{
			this.type = JsonType.Object;
			valueObject = obj;
		}
		
		/// <summary>
		/// Builds a scalar from a reader token and keeps the token's text as written.
		/// </summary>
		public JsonData (JsonItem item)
		{
			switch (item.token) {
			case JsonItemType.Null: 
				type = JsonType.Null;
				value = null;
				break;
			case JsonItemType.String:
				type = JsonType.String;
				value = item.Value;
				break;
			case JsonItemType.Decimal:
				int integerValue = 0;
				double doubleValue = 0;
				// A number is Int when its text also parses as int, otherwise Double: "42" is Int,
				// while "4.2", "1e3" and "3000000000" are Double. Text that is not a number
				// throws.
				if (double.TryParse (item.Value, NumberStyles.Float, cultureInfo, out doubleValue)) {
					if (int.TryParse (item.Value, out integerValue)) {
						type = JsonType.Int;
					} else {
						type = JsonType.Double;
					}
				} else {
					throw new Exception ("Numeric value expected.");
				}
				value = item.Value;
				break;
			case JsonItemType.Boolean:
				bool booleanValue = true;
				// bool.TryParse ignores case, so "True" is accepted and kept as written;
				// ToJsonString lowercases it on output.
				if (!bool.TryParse(item.Value, out booleanValue)){
					throw new Exception ("Boolean value expected.");
				}
				type = JsonType.Boolean;
				value = item.Value;
				break;
			default:
				throw new Exception (typeof(JsonItemType) + item.token.ToString () + " is not supported.");
			}
		}

		/// <summary>
		/// Collections start empty, Int and Double start as "0", and Boolean starts as "True",
		/// which the getter parses back.
		/// </summary>
		public JsonData (JsonType type)
		{
			this.type = type;
			switch (type) {
			case JsonType.Array: valueArray = new List<JsonData>(); break;
			case JsonType.Object: valueObject = new Dictionary<string, JsonData>(); break;
			case JsonType.Int:
			case JsonType.Double:
				value = 0.ToString();
				break;
			case JsonType.Boolean:
				value = true.ToString();
				break;
			}
		}

		#endregion
		#region Static properties
		/// <summary>
		/// Each access returns a fresh node.
		/// </summary>
		public static  JsonData CreateArray
		{
			get
			{
				return new JsonData (JsonType.Array);
			}
		}

		public static  JsonData CreateObject 
		{
			get
			{
				return new JsonData (JsonType.Object);
			}
		}
		
		public static  JsonData CreateNull
		{
			get
			{
				return new JsonData (JsonType.Null);
			}
		}
		#endregion
		
		#region Properties
		
		
		
		public bool Boolean
		{
			get 
			{
				if (type != JsonType.Boolean)
					throw new InvalidCastException("Instance of JsonData doesn't hold a boolean. It holds " + type);
				return bool.Parse(value);
			}
		}
		
		/// <summary>
		/// Goes through Double, so an Int node can also be read as a float.
		/// </summary>
		public float Float
		{
			get 
			{
				return (float)Double;
			}
		}
		
		public Double Double
		{
			get 
			{
				if (type != JsonType.Int && type != JsonType.Double)
					throw new InvalidCastException("Instance of JsonData doesn't hold a double. It holds " + type);
				
				return double.Parse(value, cultureInfo);
			}
		}

		public Int32 Int32
		{
			get
			{
				if (type != JsonType.Int)
					throw new InvalidCastException("Instance of JsonData doesn't hold an integer. It holds " + type);
				// Only Int nodes qualify, so a Double node holding "2.0" throws.
				return int.Parse(value);
			}
		}

		/// <summary>
		/// Returns the raw text for any kind without a type check, such as "42" for an Int node and
		/// null for a Null node.
		/// </summary>
		public string String
		{
			get 
			{
				return value;
			}
		}

		public List<JsonData> Array
		{
			get
			{
				if (type == JsonType.Array) 
					return valueArray ;
				throw new InvalidCastException("The JsonData instance has to be initialized first.");
			}
		}

		public Dictionary<string,JsonData> Object
		{
			get
			{
				if (type == JsonType.Object) 
				{
					return valueObject;
				}
				throw new InvalidCastException("Instance of JsonData is not an object. " + ToJsonString(string.Empty) + " it is " + type);
			}
		}
		
		public bool IsNull
		{
			get 
			{
				return type == JsonType.Null;
			}
		}

		
		public bool IsArray
		{
			get 
			{
				return type == JsonType.Array;
			}
		}
		
		public bool IsBoolean
		{
			get 
			{
				return type == JsonType.Boolean;
			}
		}
		
		public bool IsDouble
		{
			get 
			{
				return type == JsonType.Double;
			}
		}
		
		public bool IsInt
		{
			get 
			{
				return type == JsonType.Int;
			}
		}
		
		public bool IsObject
		{
					get 
					{
							return type == JsonType.Object;
					}
		}
		
		public bool IsString
		{
			get 
			{
				return type == JsonType.String;
			}
		}

		public bool IsNumeric
		{
			get {
				return type == JsonType.Int || type == JsonType.Double;
			}
		}

		public JsonType  JsonType
		{
			get 
			{
				return type;
			}
		}
		
		#endregion
		/// <summary>
		/// Removing a key that is absent does nothing; a node that is not an object throws.
		/// </summary>
		public void DeleteDataset(string key)
		{
			if (type == JsonType.Object)
			{
				valueObject.Remove(key);
				return;
			}
			throw new InvalidCastException("Instance of JsonData is not an object. " + ToJsonString(string.Empty) + " it is " + type);
		}
		
		#region IEquatable
		/// <summary>
		/// Nodes of different kinds never match, so Int 1 and Double 1.0 differ, and scalars
		/// compare their text, so "1.0" and "1" differ too. Objects and arrays use the collections'
		/// own Equals, which for List and Dictionary compares references, so two such nodes match
		/// only when they hold the same collection, for example after WriteRawValue.
		/// </summary>
		public bool Equals(JsonData x)
		{
			if (x == null)
			{
				return false;
			}
			if (x.type != type)
			{
				return false;
			}
			switch (type)
			{
			case JsonType.Null: return true;
			case JsonType.Object: return valueObject.Equals(x.valueObject);
			case JsonType.Array: return valueArray.Equals(x.valueArray);
			case JsonType.String:
			case JsonType.Int:
			case JsonType.Double:
			case JsonType.Boolean: return value.Equals(x.value);
			default:
				return false;
			}
		}
		#endregion
		/// <summary>
		/// Escapes the backslash first, then double quotes and the control characters that
		/// JsonReader reads back.
		/// </summary>
		private string ReplaceQuotes(string str)
		{
			return str.Replace("\\", "\\\\").Replace("\"","\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t").Replace("\b", "\\b").Replace("\f", "\\f");
		}
		/// <summary>
		/// Empties an array or object in place and keeps its kind; scalars are left as they are.
		/// Any other node sharing the same collection sees it emptied too.
		/// </summary>
		public void NullIt()
		{
			if (type == JsonType.Array) 
			{
				this.valueArray.Clear();
			}
			
			if (type == JsonType.Object) 
			{
				this.valueObject.Clear();
			}
		}
		#region ToJsonString
		/// <summary>
		/// Each nesting level indents by one more tab, and each item ends with a comma that is
		/// removed after the last one. An object holding a = 1 at indent "" gives "{", a newline, a
		/// tab, "a": 1, a newline and "}".
		/// </summary>
		public string ToJsonString(string indent = "")
		{
			
			string closingIndent = indent + "\t";
			StringBuilder sb = new StringBuilder();
			if (this.type == JsonType.Null){
				return "null";
			}
			if (this.type == JsonType.Boolean) {
				// Lowercasing is needed because a node read from text may hold "True".
				return this.value.ToLower();
			}
			
			if (IsNumeric) {
				return this.value;
			}
			if (this.type == JsonType.String){
				return "\"" + ReplaceQuotes(value) + "\"";
			}
			if (this.type == JsonType.Array) 
			{
				sb.Append("[");
				foreach( JsonData obj in this.valueArray)
				{
					sb.Append("\n" + closingIndent + obj.ToJsonString(closingIndent) + ",");
				}
				if (this.valueArray.Count > 0)
				{
					sb.Remove(sb.Length-1, 1);
				}
				sb.Append("\n" + indent + "]");
				return sb.ToString();
			}
			
			if (this.type == JsonType.Object)
			{
				sb.Append("{");
				foreach(KeyValuePair<string, JsonData> obj in this.valueObject)
				{
					sb.Append("\n" + closingIndent + "\"" + obj.Key + "\": " + obj.Value.ToJsonString(closingIndent) + ",");
				}
				if (this.valueObject.Count > 0)
				{
					sb.Remove(sb.Length-1, 1);
				}
				sb.Append("\n" + indent + "}");
				return sb.ToString();
			}
			throw new Exception("o_O");
		}
		#endregion
		
		
		/// <summary>
		/// Replaces only the text and keeps the kind, so the new text must suit it, such as digits
		/// for an Int node.
		/// </summary>
		public void WriteRawValue(string rawValue)
		{
			this.value = rawValue;
		}
		
		/// <summary>
		/// Takes over the source's kind, text and collections; the collections are then shared
		/// rather than copied. FileID stays as it was.
		/// </summary>
		public void WriteRawValue(JsonData rawData)
		{
			this.value = rawData.value;
			this.valueObject = rawData.valueObject;
			this.type = rawData.type;
			this.valueArray = rawData.valueArray;
		}
		
		/// <summary>
		/// Looks up a value by a list of keys matched in any order rather than as a fixed path.
		/// With one key it returns jObj's child under that key, or jObj itself when the key is
		/// absent. With more, every key found at this level is removed from a copy of the list and
		/// the search goes on in that child; for an array this is done in each element, which must
		/// be an object. The last match wins, and jObj is returned when nothing matches. Keys
		/// ["a","b"] on {"b":{"a":5}} find b, then a, and return 5.
		/// </summary>
		public static JsonData ParseJData (List<string> itemPath, JsonData jObj)
		{
			JsonData data = jObj;
			if (itemPath.Count == 1) 
			{
				if (jObj.Object.ContainsKey(itemPath[0]))
				{
					JsonData d = jObj.Object[itemPath[0]];
					if (d != null) {
						data = d;	
					}
					
				}
				
			} 
			else 
			{
				if (jObj.IsArray)
				{
					foreach (JsonData jo in jObj.Array) 
					{
						for (int i = 0; i < itemPath.Count; i++) 
						{
							if (jo.Object.ContainsKey(itemPath[i])){
								JsonData d = jo.Object[itemPath[i]];
								// A copy, so the caller's list and this loop's indexes stay as they are.
								List<string> clist = new List<string>(itemPath);
								clist.Remove(itemPath[i]);
								data = ParseJData(clist, d);
							}
						}
					}
				}
				if (jObj.IsObject) 
				{
					for (int i = 0; i < itemPath.Count; i++) 
					{
						if (jObj.Object.ContainsKey(itemPath[i]))
						{
							JsonData d = jObj.Object[itemPath[i]];
							List<string> clist = new List<string>(itemPath);
							clist.Remove(itemPath[i]);
							data = ParseJData(clist, d);
						}
					}
				}
			}
			return data;
		}
		
		public override string ToString ()
		{
			return this.ToJsonString(string.Empty);
		}

		/// <summary>
		/// Rebuilds this object's dictionary by inserting its keys in ordinal order, so "B" comes
		/// before "a" because uppercase letters have lower codes. Only this level is sorted.
		/// </summary>
		public void SortKeys()
		{
			switch (this.type) {
			case JsonType.Object:
				Dictionary<string, JsonData> newData = new Dictionary<string, JsonData>();
				List<string> keys = new List<string>(this.valueObject.Keys);
				keys.Sort(StringComparer.Ordinal);
				for (int i = 0; i < keys.Count; i++) {
					newData.Add(keys[i], this.valueObject[keys[i]]);
				}
				this.valueObject = newData;
				break;
            case JsonType.Array:
			case JsonType.String:
			case JsonType.Int:
			case JsonType.Double:
			case JsonType.Boolean:
			case JsonType.Null:
			default:
				break;
			}
		}
	}
}
