using System.Collections.Generic;
using Assets.Scripts.EffectSystem.Effects;
using UnityEngine;

namespace Assets.Scripts.EffectSystem
{
	/// <summary>
	/// Defines a group of object and effects that act on them in certain event situations.
	/// Provides effect dispatching for events.
	/// </summary>
    public class EffectGroup
    {
        public EffectGroup()
        {
            // Maps event type to the effect instances fired for it; event types exist only after
            // RegisterEventType.
            effects = new Dictionary<string, List<IEffect>>();
        }
        
		/// <summary>
		/// Gets the name of the group. Must be an unique name to use for addressing a group in the catalog.
		/// </summary>
		/// <value>The name.</value>
        public string Name
        {
            get;
            set;
        }
		
		/// <summary>
		/// Helper that checks if the effect group name valiadtates the given instance (i.e. is not an invalid name).
		/// </summary>
		/// <returns><c>true</c> if it is a valid name, <c>false</c> otherwise.</returns>
		/// <param name="allNames">All currently available group names.</param>
		/// <param name="groupName">The group name to verify.</param>
		public bool CheckValidEffectGroupName(List<string> allNames, string groupName)
        {
            // An empty allNames list always returns true, even for an empty groupName, because the
            // empty check sits inside the loop.
            bool isValidEffectGroupName = true;
            foreach (string name in allNames)
            {
                // Ordinal comparison makes names case-sensitive: "Menu" and "menu" both count as
                // distinct.
                if (string.Empty == groupName || string.CompareOrdinal(name, groupName) == 0)
                {
                    isValidEffectGroupName = false;
                    break;
                }
            }
            return isValidEffectGroupName;
        }
		
		/// <summary>
		/// Determines whether an event type exists. Event types contain the effects that will be triggered on specific event fired from the EffectListeners attached to the targets.
		/// </summary>
		/// <returns><c>true</c> if event type exists; otherwise, <c>false</c>.</returns>
		/// <param name="eventType">Identifier for an event type.</param>
		public bool EventTypeExists(string eventType)
        {
            return effects.ContainsKey(eventType);
        }
		
		/// <summary>
		/// Registers a new event type with no effects yet. Effects can be registered later with AddEffect method.
		/// </summary>
		/// <param name="eventType">Identifier for an event type.</param>
		public void RegisterEventType(string eventType)
        {
            if (!EventTypeExists(eventType))
            {
                // Registering an existing type is a no-op, so its effects are kept.
                effects.Add(eventType, new List<IEffect>());
            }
        }
		
		/// <summary>
		/// Adds an effect to a registered event type. If the event type does not exist, nothing happens. The effect can be any object that implements the IEffect interface and has been instantiated already (i.e. effect must be valid and defined).
		/// </summary>
		/// <param name="eventType">Identifier string for an event type.</param>
		/// <param name="effect">Effect object.</param>
		public void AddEffect(string eventType, IEffect effect)
        {
            // Unregistered event types and null effects are dropped silently; the same instance
            // may be added more than once and then runs once per entry.
            if (EventTypeExists(eventType) && effect != null)
            {
                effects[eventType].Add(effect);
            }
        }
		
		/// <summary>
		/// Removes the effect from the group under the given event type.
		/// </summary>
		/// <param name="eventType">Event type.</param>
		/// <param name="effect">Effect object.</param>
		public void RemoveEffect(string eventType, IEffect effect)
        {
            if (EventTypeExists(eventType) && effect != null)
            {
                effects[eventType].Remove(effect);
            }
        }
		
		/// <summary>
		/// Dispatches all effects in this group that are mapped under the given event type. The specified targets will be passed to all effects that will then be executed with the given event parameters.
		/// </summary>
		/// <param name="targetObjects">All targets for the effects.</param>
		/// <param name="eventType">Identifier for an event type. Effects mapped under this event type will be executed.</param>
		public void ExecuteEffectsByEventType(List<GameObject> targetObjects, string eventType)
        {
            // The indexer throws KeyNotFoundException for an unregistered event type; check
            // EventTypeExists first.
            foreach (IEffect effect in effects[eventType])
            {
                effect.DoEffect(targetObjects);
            }
        }
		
		/// <summary>
		/// Dispatches all effects in this group that are mapped under the given event type AND have the given event name. The specified targets will be passed to all matching effects
		/// that will then be executed with the given event parameters.
		/// </summary>
		/// <param name="targetObjects">All targets for the effects.</param>
		/// <param name="eventType">Identifier for an event type. Effects mapped under this event type will be executed if the event name also matches.</param>
		/// <param name="eventName">Name of the event. Only effects that have the same name as given in this argument will be triggered.</param>
		public void ExecuteEffectsByEventTypeAndName(List<GameObject> targetObjects, string eventType, string eventName)
        {
            // Filters on the effect config's Name, which need not be unique, so several effects
            // can match. An effect with a null Config throws here.
            foreach (IEffect effect in effects[eventType])
            {
                if (effect.Config.Name == eventName)
                {
                    effect.DoEffect(targetObjects);
                }
            }
        }
		
		/// <summary>
		/// Public and mutable; outside changes bypass the null and registration checks of
		/// AddEffect.
		/// </summary>
		public Dictionary<string, List<IEffect>> effects;
    }
}
