/*
 * The kind of value a JSON node holds, with integers kept apart from doubles.
 */
namespace Json
{
	public enum JsonType
	{
		Null,
		Object,
		Array,
		String,
		Int,
		Double,
		Boolean
	}
}
