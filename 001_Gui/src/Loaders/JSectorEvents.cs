/*
 * A JSON record of one sector event: its id, level, faction, origin, interval and variance, chance
 * and activation list. Init fills the record from a SectorEventObjects scene object and takes the
 * origin from that object's transform.
 */
using Json;
using UnityEngine;
using System.Collections.Generic;


namespace Loaders {
public class JSectorEvents: IJsonEvent
{
        [JsonField(JsonName="event")]
        public string eventId;

        [JsonField(JsonName="level")]
        public int level;

        [JsonField(JsonName="faction")]
        public string faction;
        
        [JsonField(JsonName="origin")]
        public Origin pos;
			
        [JsonField(JsonName="interval")]
        public int interval;
			
        [JsonField(JsonName="variance")]
        public int variance;
			
        [JsonField(JsonName="chance")]
        public float chance;

        [JsonField(JsonName="event_activation")]
        public List<string> eventActivation = new List<string>();

        /// <summary>
        /// Nests the position one level down, so the JSON holds origin as an object with a position
        /// field.
        /// </summary>
        public class Origin
        {
            [JsonField(JsonName="position")]
            public Vector3 position;
        }

		public JSectorEvents() {}

        public JSectorEvents(string eventname) {}

        public void Init(SectorEventObjects events)
        {
            eventId = events.eventId;
            chance = events.chance;
            faction = events.faction;
            interval = events.interval;
            level = events.level;
            pos = new Origin();
            pos.position = events.gameObject.transform.position;
            variance = events.variance;
            // Assigns the same list object, so later edits made on either side show in both.
            eventActivation = events.eventActivation;
        }

        public override string ToString()
        {
            // pos stays null until Init or deserialization fills it, so one of those must run
            // before ToString.
            string orig_s = pos.position.ToString();
            return string.Format("EventId: {0}, Level: {1}, Faction: {2}, Origin: {3}, Interval: {4}, Variance: {5}, Chance: {6}"
                ,eventId,level,faction,orig_s,interval,variance,chance);
        }

        public void AfterSerialize() {}
}
}
