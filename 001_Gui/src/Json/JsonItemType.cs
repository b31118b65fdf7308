/*
 * Kinds of JSON token: structural marks, separators and the value kinds.
 */
namespace Json
{
	public enum JsonItemType
	{
		ObjectStart,
		ObjectEnd,
		ArrayStart,
		ArrayObjectNext,
		ArrayEnd,
		KeyValueSeparator,
		String,
		Decimal,
		Boolean,
		Null
	}
}
