using System;

namespace Json
{
	// Describes a member reached by a path from the class (e.g. "gameObject/transform/position")
	// for classes serialized in the manual mode.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class JsonClassDescAttribute : Attribute
	{
		public JsonClassDescAttribute(string fieldName)
		{
			FieldName = fieldName;
		}

		public string FieldName { get; private set; }
		public string JsonName;
		public bool SkipNull;
		public bool serialize = true;
		public bool deserialize = true;
	}
}
