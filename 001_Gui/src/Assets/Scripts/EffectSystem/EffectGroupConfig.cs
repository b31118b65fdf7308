using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Assets.Scripts.EffectSystem.Effects;
using UnityEngine;

namespace Assets.Scripts.EffectSystem
{
	/// <summary>
	/// Configuration for an effect group.
	/// </summary>
	[XmlRootAttribute("group")]
	[System.Serializable]
	
    public class EffectGroupConfig
    {
		public EffectGroupConfig()
		{
			EffectList = new List<EffectConfig>();
		}
		
		/// <summary>
		/// Gets the name of the group configuration.
		/// </summary>
		/// <value>The name.</value>
		[XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }
	
		/// <summary>
		/// All effect configurations that belong to this group.
		/// </summary>
		/// <value>The effect list.</value>
		[XmlArray("effects")]
        [XmlArrayItem("effect")]
        public List<EffectConfig> EffectList
        {
            get;
            set;
        }
    
        /// <summary>
        /// Event id to configs, built lazily from EffectList; it is not rebuilt if EffectList is
        /// replaced.
        /// </summary>
        private Dictionary<string, List<EffectConfig>> effectMap;
        
		private Dictionary<string, List<EffectConfig>> Effects
        {
            get
            {
                if (null == effectMap)
                {
                    effectMap = new Dictionary<string, List<EffectConfig>>();
                    foreach (EffectConfig config in EffectList)
                    {
                        // Configs keep EffectList order within each event id; a null EventId
                        // throws ArgumentNullException.
                        if (!effectMap.ContainsKey(config.EventId))
                        {
                            effectMap[config.EventId] = new List<EffectConfig>();
                        }
                        effectMap[config.EventId].Add(config);
                    }
                }
                return effectMap;
            }
        }
		
				
		/// <summary>
		/// Adds a new configuration for an effect.
		/// </summary>
		/// <param name="tEffectClass">The effect class to use.</param>
		/// <param name="eventId">Identifier for used event types (e.g. EffectListener.ACTION_CLICK).</param>
		/// <param name="name">Name of the new effect configuration (e.g "Do on click"). Names are not mandantory to be unique and are only for human reference.</param>
		public EffectConfig AddEffect(Type tEffectClass, string eventId, string name)
        {
            EffectConfig newEffectConfig = new EffectConfig();
            newEffectConfig.EffectType = tEffectClass;   
            newEffectConfig.EventId = eventId;
            newEffectConfig.Name = name;

            // Both the map and EffectList get the same instance, so later edits through either
            // path are seen by both.
            if (!Effects.ContainsKey(eventId))
            {
                Effects[eventId] = new List<EffectConfig>();
            }
            Effects[eventId].Add(newEffectConfig);
            EffectList.Add(newEffectConfig);
            return newEffectConfig;
        }
		
		/// <summary>
		/// Determines whether this instance has an effect for event identifier.
		/// </summary>
		/// <param name="tEffectClass">The effect class to look for.</param>
		/// <param name="eventId">The event identifier.</param>
		public bool HasEffectForEventId(Type tEffectClass, string eventId)
        {
            // Matches exact types only; a subclass of tEffectClass does not count.
            bool result = Effects.ContainsKey(eventId) && Effects[eventId].Any(config => tEffectClass == config.EffectType);
            return result;
        }		
		
		/// <summary>
		/// Determines whether this instance has an effect for the event identifier.
		/// </summary>
		/// <returns><c>true</c> if this instance has an effect for event identifier; otherwise, <c>false</c>.</returns>
		/// <param name="eventId">Event identifier.</param>
		public bool HasEffectsForEventId(string eventId)
        {
            return Effects.ContainsKey(eventId);	
        }	
		
		/// <summary>
		/// Removes the effect configurations for given effect class and event identifier.
		/// </summary>
		/// <returns>The removed effect configuration.</returns>
		/// <param name="tEffectClass">Effect class for which to remove a configuration with given event identifier.</param>
		/// <param name="eventId">Event identifier of the effect configuration to remove.</param>
		/// <param name="index">Index in case of muliple configurations.</param>
		public EffectConfig RemoveEffectForEventId(Type tEffectClass, string eventId, int index)
        {
            EffectConfig result = null;
            if (HasEffectForEventId(tEffectClass, eventId))
            {
                // When several configs of the same class share this event id, index picks one.
                List<EffectConfig> matches = Effects[eventId].Where(Config => tEffectClass == Config.EffectType).ToList();
                result = matches.Count > 1 ? matches[index] : matches[0];
                Effects[eventId].Remove(result);
                EffectList.Remove(result);
                
                // Empty buckets are dropped so HasEffectsForEventId stays false once the last
                // effect is gone.
                if (Effects[eventId].Count < 1)
                {
                    Effects.Remove(eventId);
                }
            }
            return result;
        }
		
		/// <summary>
		/// Removes an effect configuration by index.
		/// </summary>
		/// <returns>The removed effect configuration.</returns>
		/// <param name="index">Index of the effect configuration to remove.</param>
		public EffectConfig RemoveEffectAtIndex(int index)
        {
            EffectConfig result = null;
            if (index <= EffectList.Count-1 && index >= 0)
            {
                // Removes from EffectList and, once built, from the event-id map.
                result = EffectList[index];
                EffectList.RemoveAt(index);
                if (null != effectMap && null != result.EventId && effectMap.ContainsKey(result.EventId))
                {
                    effectMap[result.EventId].Remove(result);
                    if (effectMap[result.EventId].Count < 1)
                    {
                        effectMap.Remove(result.EventId);
                    }
                }
            }
            return result;
        }
		
			
		/// <summary>
		/// Gets the effects configurations for event identifier.
		/// </summary>
		/// <returns>The effects configurations for event identifier that will trigger the effects.</returns>
		/// <param name="eventId">Event identifier.</param>
		public List<EffectConfig> GetEffectsForEventId(string eventId)
        {
            // Unknown ids yield null, not an empty list, so callers must null-check.
            List<EffectConfig> result = null;
            if (Effects.ContainsKey(eventId))
            {
                // A copy is returned, so changing it does not alter the group.
                result = new List<EffectConfig>(Effects[eventId]);
            }
            return result;
        }
		
		
		/// <summary>
		/// Gets the event identifiers defined in this group.
		/// </summary>
		/// <returns>The event identifiers.</returns>
		public List<string> GetEventIds()
        {
            // Keys appear in first-seen order, because the map is filled from EffectList and
            // buckets are never reordered.
            return Effects.Keys.ToList();
        }		
	}
}
