/*
 * Reads and writes one field or property of an object by a slash-separated member path, using
 * reflection, and reports that member's declared type. Each public method first walks the path
 * with TraverseXPath, which resolves one segment per recursion level against the declared type of
 * the previous member; GetPropertyType walks it with no instance, so only types are resolved.
 * SetXPath writes from the innermost member outward so that struct members, which reflection reads
 * as boxed copies, are written back into their parents. The object passed in must be exactly
 * ObjType, so an instance of a derived type is rejected.
 */
using System;
using System.Reflection;


namespace CouchDB
{
	internal class SerProperty
	{
		public string JsonName;
		/// <summary>
		/// Member names joined by '/', such as "Pos/x", resolved downward from ObjType.
		/// </summary>
		public string MemberXPath;
		private Type ObjType;

		public bool Read = true;
		public bool Write = true;
		public bool SkipNull = true;

		public SerProperty(Type type, string memberXPath, string JsonName, bool skipNull)
		{
			ObjType = type;
			this.JsonName = JsonName;
			MemberXPath = memberXPath;
			SkipNull = skipNull;
		}

		public void SetValue(object obj, object value)
		{
			if (obj.GetType() != ObjType)
			{
				throw new Exception("SetValue error: " + ObjType.ToString() + " expected. Got " + obj.GetType().ToString());
			}

			MemberInfo member;
			object memberValue, parentValue;
			// Walking the whole path first makes an unknown segment throw before anything is
			// written.
			TraverseXPath(ObjType, MemberXPath, obj, out member, out memberValue, out parentValue);
			// Sets the member on its direct parent; struct parents are written back up the path.
			SetXPath(ObjType, MemberXPath, obj, value);
		}

		public object GetValue(object obj)
		{
			if (obj.GetType() != ObjType)
			{
				throw new Exception("GetValue error: " + ObjType.ToString() + " expected. Got " + obj.GetType().ToString());
			}

			MemberInfo member;
			object memberValue, parentValue;
			TraverseXPath(ObjType, MemberXPath, obj, out member, out memberValue, out parentValue);
			return memberValue;
		}

		public Type GetPropertyType()
		{
			MemberInfo member;
			object memberValue, parentValue;
			// With a null instance the walk still resolves member types but yields null values, so
			// only the member is used.
			TraverseXPath(ObjType, MemberXPath, null, out member, out memberValue, out parentValue);
			return MGetType(member);
		}

		/// <summary>
		/// Recurses one segment at a time; for "Pos/x" with Pos a struct it reads Pos as a box,
		/// sets x on that box, then stores the box back into Pos, because setting x on the box
		/// alone would not reach obj. A reference-type parent is changed in place, so nothing is
		/// written back.
		/// </summary>
		private void SetXPath(Type type, string propertyName, object obj, object value)
		{
			string[] parts = propertyName.Split(new char[] { '/' }, 2);
			MemberInfo member;
			object memberValue, parentValue;
			TraverseXPath(type, parts[0], obj, out member, out memberValue, out parentValue);
			if (parts.Length > 1)
			{
				SetXPath(MGetType(member), parts[1], memberValue, value);
				if (!MGetType(member).IsValueType)
				{
					return;
				}
				value = memberValue;
			}
			MSetValue(obj, member, value);
		}

		private void TraverseXPath(Type type, string propertyName, object obj, out MemberInfo memberInfo, out object objValue, out object parentValue)
		{
			string[] parts = propertyName.Split(new char[] { '/' }, 2);

			// Matches fields and properties, public or not, by exact name; if several share the
			// name, the first one returned is used.
			MemberInfo[] members = type.FindMembers(
				MemberTypes.Field | MemberTypes.Property,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				(candidate, part) => candidate.Name == part.ToString(),
				parts[0]);

			if (members.Length == 0)
			{
				throw new Exception(ObjType.ToString() + ": Invalid XPath: " + propertyName + ". Type = " + type.ToString());
			}

			MemberInfo member = members[0];

			// Only the first '/' splits here; the rest is resolved against the member's declared
			// type, not the runtime type of its value.
			if (parts.Length > 1)
			{
				// A null parent gives a null child, so deeper segments still resolve types but
				// yield null values.
				object childValue = obj == null ? null : MGetValue(obj, member);
				TraverseXPath(MGetType(member), parts[1], childValue, out memberInfo, out objValue, out parentValue);
			}
			else
			{
				if (member.Name == propertyName)
				{
					memberInfo = member;
					if (obj != null)
					{
						objValue = MGetValue(obj, member);
					}
					else
					{
						objValue = null;
					}
					// The object that directly owns the final member.
					parentValue = obj;
					return;
				}

				throw new Exception();
			}
		}

		private Type MGetType(MemberInfo member)
		{
			if (member is FieldInfo)
			{
				return (member as FieldInfo).FieldType;
			}

			if (member is PropertyInfo)
			{
				return (member as PropertyInfo).PropertyType;
			}

			throw new Exception("MGetType: wrong MemberInfo: " + member.Name);
		}

		private object MGetValue(object obj, MemberInfo member)
		{
			if (member is FieldInfo)
			{
				return (member as FieldInfo).GetValue(obj);
			}

			if (member is PropertyInfo)
			{
				return (member as PropertyInfo).GetValue(obj, null);
			}

			throw new Exception("MGetValue: wrong MemberInfo: " + member.Name);
		}

		private void MSetValue(object obj, MemberInfo member, object value)
		{
			if (member is FieldInfo)
			{
				(member as FieldInfo).SetValue(obj, value);
			}
			else if (member is PropertyInfo)
			{
				(member as PropertyInfo).SetValue(obj, value, null);
			}
			else
			{
				throw new Exception("MSetValue: wrong MemberInfo: " + member.Name + " " + member.GetType().ToString());
			}
		}
	}
}
