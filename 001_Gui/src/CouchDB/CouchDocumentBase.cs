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

		// Set by documents that keep their category here (JSectorDescription); the others have
		// their own Category field, and a null one is not written.
		[JsonField(JsonName = "Category", SkipNull = true)]
		protected string _category;

		public string Id
		{
			get { return id; }
		}
	}
}
