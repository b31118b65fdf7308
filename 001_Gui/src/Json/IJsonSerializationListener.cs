/*
 * Lets an object take part in its own JSON serialization and deserialization.
 */
namespace Json
{
	public interface IJsonSerializationListener
	{
		void JsonBeforeSerialization();

		void JsonSerialization(JsonData json);

		void JsonDeserialization(JsonData json);
	}
}
