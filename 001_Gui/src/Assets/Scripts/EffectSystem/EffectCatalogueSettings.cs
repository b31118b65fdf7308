using System.Collections.Generic;
using System.Xml.Serialization;

namespace Assets.Scripts.EffectSystem
{
    // The root node for the catalogue
		/// <summary>
		/// Class defines the user configuration for all configurable elements (uses xml serialization).
		/// </summary>
		[XmlRootAttribute("settings")]
		[System.Serializable]
    public class EffectCatalogueSettings
    {
        /// <summary>
        /// New settings are initialized with an empty group list (i.e. no effects).
        /// </summary>
        public EffectCatalogueSettings()
        {
            GroupList = new List<EffectGroupConfig>();
        }
  
		/// <summary>
		/// Catalogue settings consist of a list of groups (which include event to effect mapping),
		/// each with an unique name.
		/// </summary>
		/// <value>The group list.</value>
        [XmlArray("groups")]
        [XmlArrayItem("group")]
        public List<EffectGroupConfig> GroupList
        {
            get;
            set;
        }
  
        /// <summary>
        /// Name-keyed index over GroupList, built lazily on first use. Assigning GroupList
        /// afterwards (as deserialization can) leaves this cache stale, since nothing resets it.
        /// </summary>
        private Dictionary<string, EffectGroupConfig> groups;

        private Dictionary<string, EffectGroupConfig> Groups
        {
            get 
            {
                if (null == groups)
                {
                    groups = new Dictionary<string, EffectGroupConfig>();
                    foreach (EffectGroupConfig groupConfig in GroupList)
                    {
                        // Indexer assignment, not Add: when two groups in GroupList share a name,
                        // the later one wins here while both stay in the list.
                        groups[groupConfig.Name] = groupConfig;
                    }
                }
                return groups;
            }
        }
		
		/// <summary>
		/// Adds a group configuration to the settings. If a group with the same name exists, it will be overwritten silently.
		/// </summary>
		/// <returns>The new group.</returns>
		/// <param name="name">Name of the group configuration.</param>
		public EffectGroupConfig AddGroup(string name)
		{
			// overwrite silently if exists
			RemoveGroup(name);
			
			EffectGroupConfig config = new EffectGroupConfig();
			config.Name = name;
			GroupList.Add(config);
			Groups[name] = config;
			return config;
		}
		
		/// <summary>
		/// Gets the configuration of a group with given name.
		/// </summary>
		/// <returns>The group.</returns>
		/// <param name="name">Name.</param>
		public EffectGroupConfig GetGroup(string name)
		{
			EffectGroupConfig result = null;
			if (Groups.ContainsKey(name))
			{
				result = Groups[name];
			}
			return result;
		}
		
		/// <summary>
		/// Gets all group configurations of this settings.
		/// </summary>
		/// <returns>The all groups.</returns>
		public List<EffectGroupConfig> GetAllGroups()
		{
			// Returns a copy so callers can change the result without bypassing the name index;
			// the group objects themselves are shared.
			return new List<EffectGroupConfig>(GroupList);
		}
	
		/// <summary>
		/// Removes a group configuration from the settings. If the group does not exist, nothing happens.
		/// </summary>
		/// <param name="name">Name of the group to remove.</param>
		public void RemoveGroup(string name)
		{		 
			if (Groups.ContainsKey(name))
			{
				// Only the instance held by the index is taken out of GroupList; a duplicate-named
				// entry that lost the indexer race stays in the list.
				EffectGroupConfig config = Groups[name];
				GroupList.Remove(config);
				Groups.Remove(name);
			}
		}
		
		/// <summary>
		/// Determines whether this settings contain a group configuration with given name.
		/// </summary>
		/// <returns><c>true</c> if this instance has config for group the specified name; otherwise, <c>false</c>.</returns>
		/// <param name="name">Name.</param>
		public bool HasConfigForGroup(string name)
		{
			return Groups.ContainsKey(name);
		}
    }
}
