/*
 * Marks a field or property for JSON, setting its key name and whether it is written or read.
 */
using System;

namespace Json
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonFieldAttribute : Attribute
	{
		public string JsonName;
		public bool SkipNull;
		public bool serialize = true;
		public bool deserialize = true;
	}
}
