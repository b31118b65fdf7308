using System.IO;
using Json;
using Xunit;

namespace Tests.Player
{
    public class ContentDBTests
    {
        // BSGOConfig reads bsgo.config from the working directory once, on first use, so the file is
        // written before BSGOConfig is touched.
        private static readonly string folder = Path.Combine(Path.GetTempPath(), "contentdb-tests");

        static ContentDBTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "editor"));
            // Documents for these tests sit in the editor subfolder of the configured content
            // path.
            File.WriteAllText("bsgo.config",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><BSGOConfigReader><contentDBPath>" + folder + "</contentDBPath></BSGOConfigReader>");
        }

        [Fact]
        public void UpdateAtAPathChangesOnlyThatPartOfTheDocument()
        {
            File.WriteAllText(Path.Combine(folder, "editor", "sector7.json"), "{\"Name\":\"Seven\",\"Ships\":{\"count\":1}}");

            // The path "/Ships/" replaces the whole Ships object with a string, and Name is left
            // as it was.
            ContentDB.UpdateDocumentJson("sector7", "/Ships/", new JsonData("viper"));

            JsonData document = ContentDB.GetDocumentRaw("sector7");
            Assert.Equal("Seven", document.Object["Name"].String);
            Assert.Equal("viper", document.Object["Ships"].String);
            // GetFiles takes a wildcard pattern and lists names without the .json extension.
            Assert.Contains("sector7", ContentDB.GetFiles("sector*"));
            Assert.False(ContentDB.DocumentExists("sector8"));
        }
    }
}
