/*
 * Galaxy map document holding the sector list, stored as Stars in JSON. AddNewSector creates a
 * JSector with the lowest unused id, and the SectorId setter also sets its key to "sector" plus
 * that id, before appending it. GetSectors returns the live list, so changes a caller makes to it
 * change the document directly.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

namespace Loaders
{
    public class JGalaxyMapDescription : CouchDB.CouchDocumentBase
    {
        [Json.JsonField(JsonName = "Stars")]
        private List<JSector> Stars = new List<JSector>();

        public JGalaxyMapDescription() : base()
        {
        }

        public List<JSector> GetSectors()
        {
            return this.Stars;
        }

        public JSector AddNewSector()
        {
            var newSector = new JSector();
            newSector.SectorId = GetNextId();

            this.GetSectors().Add(newSector);

            return newSector;
        }

        /// <summary>
        /// Counts up from 0 to the first id no sector uses; with ids 0, 1 and 3 present it returns
        /// 2. Each probe scans the whole list.
        /// </summary>
        private uint GetNextId()
        {
            uint newId = 0;
            while (TryIdExists(newId))
            {
                newId++;
            }
            return newId;
        }

        private bool TryIdExists(uint id)
        {
            foreach (var sector in this.Stars)
            {
                if (sector.SectorId == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removing a sector frees its id for reuse by the next AddNewSector call.
        /// </summary>
        public void Remove(JSector sector)
        {
            Stars.Remove(sector);
        }

        public class JSector
        {
            /// <summary>
            /// Assigning this field directly skips the key update that the SectorId setter
            /// performs.
            /// </summary>
            [Json.JsonField(JsonName = "id")]
            public uint sectorId = 0;

            [Json.JsonField(JsonName = "key")]
            public string SectorKey = string.Empty;

            [Json.JsonField(JsonName = "type")]
            public int textureIndex = 0;

            [Json.JsonField(JsonName = "position")]
            public float2 Position = new float2(0.0f, 0.0f);

            /// <summary>
            /// Excluded from JSON in both directions.
            /// </summary>
            [Json.JsonField(serialize = false, deserialize = false)]
            public BsgoEditor.GUI.Image texture;

            public uint SectorId
            {
                get
                {
                    return this.sectorId;
                }

                set
                {
                    this.sectorId = value;
                    this.SectorKey = "sector" + this.sectorId;
                }
            }

            /// <summary>
            /// Holds one value per side, each starting at default(T).
            /// </summary>
            public class RaceChar<T>
            {
                public T colonial = default(T);

                public T cylon = default(T);
            }
        }
    }
}
