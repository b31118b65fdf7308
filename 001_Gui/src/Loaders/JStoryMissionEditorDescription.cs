/*
 * Story mission document holding editor waypoints and position triggers, both starting empty and
 * stored under the same JSON names the sector description uses for its waypoints and triggers.
 */
using System.Collections.Generic;

namespace Loaders
{
    public class JStoryMissionEditorDescription : CouchDB.CouchDocumentBase
    {
        [Json.JsonField(JsonName = "WayPoints")]
        public List<BsgoEditor.WayPointStoryMissionEditor> WayPoints = new List<BsgoEditor.WayPointStoryMissionEditor>();

        [Json.JsonField(JsonName = "PositionTriggers")]
        public List<BsgoEditor.TriggerPointStoryMissionEditor> TriggerPoints = new List<BsgoEditor.TriggerPointStoryMissionEditor>();
    }
}
