using Json;

namespace CouchDB
{
	/// <summary>
	/// A stored document: its id is the "_id" member of its JSON.
	/// </summary>
	public class CouchDocumentBase
	{
		[JsonField(JsonName = "_id", SkipNull = true)]
		protected string id;

		public string Id
		{
			get { return id; }
		}
	}
}
