/*
 * Holds id, key and value strings, each starting empty rather than null.
 */
namespace CouchDB
{
	public class ViewItem
	{
		public string _id = string.Empty;
		public string _key = string.Empty;
		public string _value = string.Empty;
	}
}
