/*
 * Checks ContentDB against JSON documents written into the editor subfolder of a temporary content
 * folder. The tests cover updating a value at a slash-separated path, reading an escaped string
 * back, listing and existence checks, and sizing a cruiser marker from its ship's document. The
 * static constructor creates the folder and writes the config that points at it.
 */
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
            File.WriteAllText("bsgo.config",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><BSGOConfigReader><contentDBPath>" + folder + "</contentDBPath></BSGOConfigReader>");
        }

        [Fact]
        public void UpdateAtAPathChangesOnlyThatPartOfTheDocument()
        {
            File.WriteAllText(Path.Combine(folder, "editor", "sector7.json"), "{\"Name\":\"Seven\",\"Ships\":{\"count\":1}}");

            // The path "/Ships/" replaces the whole Ships object, {"count":1}, with the string
            // "viper", while Name stays "Seven".
            ContentDB.UpdateDocumentJson("sector7", "/Ships/", new JsonData("viper"));

            JsonData document = ContentDB.GetDocumentRaw("sector7");
            Assert.Equal("Seven", document.Object["Name"].String);
            Assert.Equal("viper", document.Object["Ships"].String);
            // GetFiles takes a wildcard pattern and gives names without the .json extension;
            // sector8 was never written.
            Assert.Contains("sector7", ContentDB.GetFiles("sector*"));
            Assert.False(ContentDB.DocumentExists("sector8"));
        }

        [Fact]
        public void AStringWithABackslashAndALineBreakIsReadBackAsWritten()
        {
            File.WriteAllText(Path.Combine(folder, "editor", "sector9.json"), "{\"Name\":\"Nine\"}");

            // The backslash, quotes and line break have to survive both the update and the later
            // read unchanged.
            ContentDB.UpdateDocumentJson("sector9", "/Name/", new JsonData("Nine \\ \"Deep\"\nSpace"));

            Assert.Equal("Nine \\ \"Deep\"\nSpace", ContentDB.GetDocumentRaw("sector9").Object["Name"].String);
        }

        // The cruiser marker takes its size from the ship's collider at children/collider/size; here
        // only the second child has one.
        [Fact]
        public void ACruiserMarkerIsSizedFromItsShipsCollider()
        {
            File.WriteAllText(Path.Combine(folder, "editor", "cruiser3.json"), "{\"Ship\":\"ship3\"}");
            File.WriteAllText(Path.Combine(folder, "editor", "ship3.json"),
                "{\"Name\":\"Three\",\"Collider\":{\"children\":[{\"collider\":{\"radius\":5}},{\"collider\":{\"size\":{\"x\":10,\"y\":20,\"z\":30}}}]}}");
            BsgoEditor.CruiserSP marker = new BsgoEditor.CruiserSP();
            marker.Type = "cruiser3";
            try
            {
                // LateInit follows cruiser3's Ship field to ship3 and sets the marker's local
                // scale from that collider size.
                marker.LateInit();

                Assert.Equal(new UnityEngine.Vector3(10, 20, 30), marker.gameObject.transform.localScale);
            }
            finally
            {
                // Destroyed even when an assertion fails, so the marker does not stay in the
                // scene.
                UnityEngine.Object.DestroyImmediate(marker.gameObject);
            }
        }
    }
}
