/*
 * Converts object graphs to JsonData trees and back by reflection. Serialize dispatches on the
 * runtime type: the listed primitives become scalars, string-keyed dictionaries become objects,
 * arrays and lists become arrays, and enums become their names. Other classes and structs become
 * objects built from the fields GetSerializableMembers selects, with their keys sorted.
 * Deserialize mirrors this from a target Type, creating instances through InstantiateObject and
 * filling fields through DeserializeObject. IJsonSerializationListener hooks run around the work
 * in both directions, and JsonClassInstantiationAttribute, JsonClassDescAttribute and
 * JsonFieldAttribute decide which fields take part and under which JSON names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Json;

namespace CouchDB
{
	public class JsonSerializator
	{
		public JsonSerializator ()
		{
			
		}

		public static JsonData Serialize(object obj)
		{
			// Null becomes a JSON null straight away, so no listener hook runs for it.
			if (obj == null) {
				return new JsonData(JsonType.Null);
			}
			// JsonBeforeSerialization runs before any conversion, even when the value then turns
			// out to be a scalar.
			if (obj is IJsonSerializationListener) {
				(obj as IJsonSerializationListener).JsonBeforeSerialization();
			}
			Type objectType = obj.GetType();
			// The order of checks matters: string is tested before the IsClass branch and enums
			// before the IsValueType branch, so each type lands in its own case.
			if (objectType == typeof(string))
			{
				return new JsonData((string)obj);
			}
			if (objectType == typeof(int)) 
			{
				return new JsonData((int)obj);
			}
			if (objectType == typeof(uint)) 
			{
				// uint, byte, short and ushort are all stored through the int constructor, so
				// Deserialize reads them back through Int32.
				return new JsonData((int)(uint)obj);
			}
			if (objectType == typeof(byte))
			{
				return new JsonData((int)(byte)obj);
			}
			if (objectType == typeof(short)) 
			{
				return new JsonData((int)(short)obj);
			}
			if (objectType == typeof(ushort)) 
			{
				return new JsonData((int)(ushort)obj);
			}
			if (objectType == typeof(float)) 
			{
				return new JsonData((float)obj);
			}
			if (objectType == typeof(double)) 
			{
				return new JsonData((double)obj);
			}
			if (objectType == typeof(bool)) 
			{
				return new JsonData((bool)obj);
			}
			// Only generic dictionaries whose first type argument is string are accepted, so
			// Dictionary<string,int> passes and Dictionary<int,string> throws. Each value is
			// serialized recursively under its key, and keys are not sorted in this branch.
			if (objectType.GetInterface("System.Collections.IDictionary", true) != null) 
			{
				Type[] interfaces = objectType.GetGenericArguments();
				if (interfaces[0] != typeof(string))
				{
					throw new Exception("The type " + objectType.FullName + " is a strange Dictionary.");
				}
				JsonData newData = JsonData.CreateObject;
				System.Collections.IDictionary dico = (System.Collections.IDictionary)obj;
				foreach (string key in dico.Keys) {
					JsonData newInsideData = JsonSerializator.Serialize(dico[key]);
					newData.Object.Add(key, newInsideData);
				}
				if (obj is IJsonSerializationListener) {
					(obj as IJsonSerializationListener).JsonSerialization(newData);
				}
				return newData;
			}
			// Arrays and IList types become JSON arrays in enumeration order, with each element
			// serialized recursively; null elements become JSON null.
			if (objectType.IsArray || (objectType.GetInterface("System.Collections.IList", true) != null))
			{ // arrays & IList
				JsonData newData = JsonData.CreateArray;
				foreach (object item in (System.Collections.IEnumerable)obj)
				{
					newData.Array.Add(Serialize(item));
				}
				if (obj is IJsonSerializationListener) {
					(obj as IJsonSerializationListener).JsonSerialization(newData);
				}
				return newData;
			}
			if (objectType.IsEnum) 
			{
				// Enums are written by their name, not their number, and DeserializeEnum parses
				// that name back.
				return new JsonData(Enum.GetName(obj.GetType(), obj));
			}
			// The listener runs before SortKeys, so keys it adds are sorted too; fields zeta and
			// alpha come out as alpha, zeta.
			if (objectType.IsClass || objectType.IsValueType)
			{
				JsonData newData = SerializeObject(obj);
				if (obj is IJsonSerializationListener) {
					(obj as IJsonSerializationListener).JsonSerialization(newData);
				}
				
				newData.SortKeys();
				return newData;
			}
			throw new Exception("The type " + objectType.FullName + " is not supported");
		}
		
		/// <summary>
		/// A null field is left out when its SkipNull is set, which is the default for fields
		/// without JsonFieldAttribute; otherwise it is written as JSON null.
		/// </summary>
		static JsonData SerializeObject(object obj)
		{
			Type objectType = obj.GetType();
			List<SerProperty> members = GetSerializableMembers(objectType, true);
			JsonData newData = JsonData.CreateObject;
			foreach (SerProperty member in members)
			{
				object insideObject = member.GetValue(obj);
				if (insideObject == null && member.SkipNull)
				{
					continue;
				}
				JsonData insideData;
				
				insideData = Serialize(insideObject);
				// Two fields mapped to the same JSON name make the whole call throw, for example a
				// field named id and another with JsonName id. The message includes the object
				// built so far.
				if (newData.Object.ContainsKey(member.JsonName))
				{
					throw new Exception("Property " + member.JsonName + " already exists in " + obj.GetType().ToString() + ". " + newData.ToJsonString(string.Empty));
				}
				newData.Object.Add(member.JsonName, insideData);
			}
			
			
			return newData;
		}
		
		#region Deserialize

		/// <summary>
		/// When the JSON is null the result is null, and casting that to a non-nullable value type
		/// T throws.
		/// </summary>
		public static T Deserialize<T>(JsonData json) 
		{
			return (T)Deserialize(typeof(T), json);
		}
		
		public static object Deserialize(Type type, JsonData json)
		{
			// A JSON null yields null for every target type, before any listener or event hook
			// runs.
			if (json.IsNull)
			{
				return null;
			}
			//BasicTypes
			if (type == typeof(string))
			{
				// Strings that begin with "bgo." are returned wrapped as "%$" + text + "%", so
				// "bgo.x" becomes "%$bgo.x%"; all other strings pass through unchanged.
				string prefabString = json.String;
				if (json.String.StartsWith("bgo.")) {
					prefabString = "%$" + json.String + "%";
				}
				return prefabString;
			}
			if (type == typeof(int))
			{
				// Integer targets need a JSON Int; a number stored as Double, such as 2.5, makes
				// Int32 throw InvalidCastException. The narrower types are cast from the int
				// value.
				return json.Int32;
			}
			if (type == typeof(uint))
			{
				return (uint)json.Int32;
			}
			if (type == typeof(short))
			{
				return (short)json.Int32;
			}
			if (type == typeof(ushort))
			{
				return (ushort)json.Int32;
			}
			if (type == typeof(byte))
			{
				return (byte)json.Int32;
			}
			if (type == typeof(byte))
			{
				return (byte)json.Int32;
			}
			if (type == typeof(float))
			{
				// Float and Double accept both Int and Double JSON numbers.
				return json.Float;
			}
			if (type == typeof(double))
			{
				return json.Double;
			}
			if (type == typeof(bool))
			{
				return json.Boolean;
			}
			//Data structs
			object data;
			// The dictionary type needs a parameterless constructor and a string first type
			// argument, and values are deserialized to its second type argument.
			if (type.GetInterface("System.Collections.IDictionary", true) != null)
			{ // dictionaries
				
				Type[] interfaces = type.GetGenericArguments();
				if (interfaces[0] != typeof(string)) {
					throw new Exception("The type " + type.FullName + " is a strange Dictionary.");
				}
				
				System.Collections.IDictionary dico = (System.Collections.IDictionary)Activator.CreateInstance(type);
				foreach (string key in json.Object.Keys)
				{
					dico.Add(key, Deserialize(interfaces[1], json.Object[key]));
				}
				data = dico;
			}
			else if (type.IsArray) 
			{ // arrays
				// The array length is the JSON array's count, and each element is deserialized to
				// the element type in place.
				Array array = Array.CreateInstance(type.GetElementType(), json.Array.Count);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Deserialize(type.GetElementType(), json.Array[i]), i);
				}
				data = array;
			}
			else if (type.GetInterface("System.Collections.IList", true) != null) 
			{ // IList, like List<T>
				// The element type is taken from the first generic argument, so the list type
				// needs a parameterless constructor and at least one generic parameter.
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				Type innerType = type.GetGenericArguments()[0];
				foreach (JsonData item in json.Array)
				{
					list.Add(Deserialize(innerType, item));
				}
				data = list;
			}
			else if (type.IsEnum && json.JsonType != JsonType.Object)
			{ // enum
				// An enum given object JSON skips this branch and goes to DeserializeObject,
				// because enums are value types.
				data = DeserializeEnum(type, json);
			}
			else if (type.IsClass || type.IsValueType) 
			{ // anything else
				data = DeserializeObject(type, json, null);
			}
			else 
			{
				throw new Exception("The type is not supported");
			}
			// Hooks run only for dictionaries, arrays, lists, enums and objects, because the
			// scalar branches above return first. JsonDeserialization sees the source JSON before
			// AfterSerialize is called.
			if (data is IJsonSerializationListener) {
				(data as IJsonSerializationListener).JsonDeserialization(json);
			}
			if (data is IJsonEvent) {
				(data as IJsonEvent).AfterSerialize();
			}

			return data;
		}
		
		/// <summary>
		/// Accepts only a JSON string and matches it to an enum name ignoring case, so "red"
		/// matches Red. A non-string is logged and gives null; an unknown name is logged and the
		/// exception is thrown again.
		/// </summary>
		public static object DeserializeEnum(Type type, JsonData json)
		{
			if (!json.IsString)
			{
                Debug.Log("Error deserializing Enum... jsondata is no string. Type: " + type + " --- has JsonType: " + json.JsonType);
				return null;
			}
			try 
			{
                return Enum.Parse(type, json.String, true);
            }
			catch (Exception e)
			{
				Debug.LogError("DeserializeEnum had an exception\n The type " + type.ToString() + " had an error\n" + e.Message + "\n" + e.StackTrace);
				throw e;
			}
		}

		/// <summary>
		/// Fills objectToFill when one is given, otherwise creates an instance through
		/// InstantiateObject. Each field whose JSON name is present is deserialized to the field's
		/// type and set, and fields missing from the JSON keep their current value.
		/// </summary>
		static public object DeserializeObject(Type type, JsonData json, object objectToFill) 
		{
			try
			{
				List<SerProperty> members = GetSerializableMembers(type, false);
				object result = objectToFill;
				if (result == null)
				{
					result = InstantiateObject(type, members, json);
				}
				foreach (SerProperty member in members)
				{
					if (!json.Object.ContainsKey(member.JsonName))
					{
						continue;
					}
					// A failure on one field is swallowed, so that field keeps its value and the
					// rest still load.
					try 
					{
						object insideValue = Deserialize(member.GetPropertyType(), json.Object[member.JsonName]);
						member.SetValue(result, insideValue);
					}
					catch 
					{
						
					}
				}
				return result;
			}
			catch (Exception e)
			{
				// Errors outside the per-field step, such as json not being an object, are logged
				// with the type and then rethrown.
				Debug.LogError("DeserializeObject had an exception\n The type " + type.ToString() + " had an error\n" + e.Message + "\n" + e.StackTrace);
				throw;
			}
		}
		
		/// <summary>
		/// Uses the parameterless constructor unless JsonClassInstantiationAttribute on the type
		/// itself (not its bases) lists constructor arguments. Arguments are passed in order: first
		/// each ConstructorArgs entry, deserialized to the type of the field with that JSON name,
		/// then each ConstructorJsonDataArgs entry as raw JsonData. ConstructorArgs {"id"} with
		/// ConstructorJsonDataArgs {"extra"} calls a constructor taking (id's field type,
		/// JsonData).
		/// </summary>
		static object InstantiateObject(Type type, List<SerProperty> members, JsonData json) 
		{
			JsonClassInstantiationAttribute attribute = GetAttribute<JsonClassInstantiationAttribute>(type, false);
			
			//default constructor
			bool useDefault = attribute == null || (attribute.ConstructorArgs == null || attribute.ConstructorArgs.Length == 0) && attribute.ConstructorJsonDataArgs == null;
			if (useDefault) 
			{
				return Activator.CreateInstance(type);
			}
			
			//parameter constructor
			List<object> @params = new List<object>();
			if (attribute.ConstructorArgs != null)
			{
				foreach (string arg in attribute.ConstructorArgs) 
				{
					string param = arg;
					// Each listed name must be a JSON key, or construction throws. It must also be
					// the JSON name of a selected field, since that field supplies the type, and
					// DeserializeObject later sets the same value on that field again.
					if (!json.Object.ContainsKey(param)) 
					{
						throw new Exception("Can't construct type " + type.ToString() + ": can't find parameters required: " + param);
					}
					SerProperty member = members.Find((SerProperty cand) => cand.JsonName == param);
					object convParam = Deserialize (member.GetPropertyType (), json.Object [param]);
					@params.Add(convParam);
				}
			}
			if (attribute.ConstructorJsonDataArgs != null)
			{
				foreach (string arg in attribute.ConstructorJsonDataArgs) 
				{
					if (!json.Object.ContainsKey(arg)) 
					{
						throw new Exception("Can't construct type " + type.ToString() + ": can't find parameters required: " + arg);
					}
					@params.Add(json.Object[arg]);
				}
			}

			// Activator picks the constructor whose parameters fit the runtime types of the
			// collected arguments.
			object result = Activator.CreateInstance(type, @params.ToArray());
			return result;
		}
		
		/// <summary>
		/// The serialize flag picks which direction's include flags apply. Manual mode, read from
		/// JsonClassInstantiationAttribute including inherited ones, limits the list to described
		/// and attributed fields; otherwise every instance field takes part unless its attribute
		/// excludes it.
		/// </summary>
		static List<SerProperty> GetSerializableMembers(Type type, bool serialize)
		{
			JsonClassInstantiationAttribute classAttrs = GetAttribute<JsonClassInstantiationAttribute>(type, true);
			bool plainManualSerialization = classAttrs != null && classAttrs.mode == JsonClassInstantiationAttribute.Modes.Manual;
			if (plainManualSerialization) 
			{
				return GetSerializableMembersManual(type, serialize);
			}
			return GetSerializableMembersAuto(type, serialize, false);
		}
		
		/// <summary>
		/// First adds one entry for each class-level JsonClassDescAttribute enabled for this
		/// direction, naming a field and an optional JSON name, then adds the fields that carry
		/// JsonFieldAttribute. A field listed both ways gives two entries, and SerializeObject
		/// throws if their JSON names collide.
		/// </summary>
		static List<SerProperty> GetSerializableMembersManual(Type type, bool serialize) 
		{
			MemberInfo[] members = type.FindMembers(MemberTypes.Field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, null);
			List<SerProperty> fields = new List<SerProperty>(members.Length);
			
			JsonClassDescAttribute[] classDescs = (JsonClassDescAttribute[])type.GetCustomAttributes(typeof(JsonClassDescAttribute), true);
			foreach (JsonClassDescAttribute classDesc in classDescs)
			{
				bool cond = classDesc != null && ((serialize && classDesc.serialize) || (!serialize && classDesc.deserialize));
				if (cond) 
				{
					string json = (classDesc != null && !string.IsNullOrEmpty(classDesc.JsonName)) ? classDesc.JsonName : classDesc.FieldName;
					SerProperty sp = new SerProperty(type, classDesc.FieldName, json, classDesc == null ? true : classDesc.SkipNull);
					fields.Add(sp);
				}
			}
			
			List<SerProperty> autoFields = GetSerializableMembersAuto(type, serialize, true);
			
			fields.AddRange(autoFields);
			
			return fields;
		}
		
		/// <summary>
		/// Scans public and non-public instance fields. A field without JsonFieldAttribute is
		/// skipped when withAttrsOnly is set, and otherwise included under its own name with
		/// SkipNull true. An attributed field is included only when its flag for this direction is
		/// set, under its JsonName when that is not empty.
		/// </summary>
		static List<SerProperty> GetSerializableMembersAuto(Type type, bool serialize, bool withAttrsOnly)
		{
			MemberInfo[] members = type.FindMembers(MemberTypes.Field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, null);
			
			List<SerProperty> fields = new List<SerProperty>(members.Length);
			foreach (MemberInfo member in members) 
			{
				JsonFieldAttribute attr = GetAttribute<JsonFieldAttribute>(member, true);
				
				if (withAttrsOnly && attr == null) 
				{
					continue;
				}
				
				bool cond = attr == null || (serialize && attr.serialize) || (!serialize && attr.deserialize);
				if (!cond) 
				{
					continue;
				}
				string json = (attr != null && !string.IsNullOrEmpty(attr.JsonName)) ? attr.JsonName : member.Name;
				SerProperty sp = new SerProperty(type, member.Name, json, attr == null ? true : attr.SkipNull);
				fields.Add(sp);
			}
			
			return fields;
		}
		
		/// <summary>
		/// Returns the single attribute of type TT, returns null when there is none, and throws
		/// when there are two or more.
		/// </summary>
		static TT GetAttribute<TT>(ICustomAttributeProvider member, bool inherit) where TT: Attribute
		{
			TT[] arr = (TT[])member.GetCustomAttributes(typeof(TT), inherit);
			if (arr.Length > 1) 
			{
				throw new Exception("2 or more attributes.");
			}
			if (arr.Length == 0) 
			{
				return null;
			}
			return arr[0];
		}
		
		#endregion
	}
}
