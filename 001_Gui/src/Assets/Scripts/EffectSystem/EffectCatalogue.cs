/*
 * Builds effect groups on demand from named group configurations and caches them by name. The
 * configurations live in catalogueSettings, which LoadSettings fills by XML-deserializing a text
 * resource. GetEffectGroup returns a cached group, or assembles one by registering each event id
 * of its configuration and adding one effect instance per effect config. The configuration methods
 * pass straight through to the settings, and RemoveGroupConfig also drops the cached group. The
 * constructor leaves catalogueSettings null, so LoadSettings must run, or the field must be
 * assigned, before any lookup.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.EffectSystem.Effects;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.EffectSystem
{
  public class EffectCatalogue
  {
    public EffectCatalogueSettings catalogueSettings;
    /// <summary>
    /// Holds only the groups assembled so far, keyed by group name.
    /// </summary>
    private Dictionary<string, EffectGroup> EffectGroups { get; set; }

    public EffectCatalogue()
    {
      EffectGroups = new Dictionary<string, EffectGroup>();
    }

    public EffectGroup GetEffectGroup(string name)
    {
      EffectGroup result = null;
      // When a name has neither a cached group nor a configuration, the method returns null and
      // caches nothing, so a configuration added later can still be assembled on a later call.
      if (!EffectGroups.ContainsKey(name))
      {
        if (catalogueSettings.HasConfigForGroup(name))
        {
          EffectGroups[name] = AssembleGroup(name);
          result = EffectGroups[name];
        }
      }
      else
      {
        result = EffectGroups[name];
      }
      return result;
    }

    protected EffectGroup AssembleGroup(string name)
    {
      EffectGroupConfig groupConfig = catalogueSettings.GetGroup(name);
      EffectGroup result = new EffectGroup();
      result.Name = name;
      foreach (string key in groupConfig.GetEventIds())
      {
        // The event id is registered even when it lists no effects.
        result.RegisterEventType(key);
        foreach (EffectConfig effectConfig in groupConfig.GetEffectsForEventId(key))
        {
          IEffect instance = effectConfig.CreateEffectInstance();
          result.AddEffect(key, instance);
        }
      }
      return result;
    }

    public bool HasGroupConfig(string name)
    {
      return catalogueSettings.HasConfigForGroup(name);
    }

    public EffectGroupConfig AddGroupConfig(string name)
    {
      return catalogueSettings.AddGroup(name);
    }

    public EffectGroupConfig GetGroupConfig(string name)
    {
      return catalogueSettings.GetGroup(name);
    }

    public List<EffectGroupConfig> GetAllGroupConfigs()
    {
      return catalogueSettings.GetAllGroups();
    }

    public void RemoveGroupConfig(string name)
    {
      catalogueSettings.RemoveGroup(name);
      // Dropping the cached group makes a later GetEffectGroup rebuild it if a configuration with
      // this name is added again.
      if (EffectGroups.ContainsKey(name))
      {
        EffectGroups.Remove(name);
      }
    }

    public bool LoadSettings()
    {
      bool result = false;
      // The path is relative to a Resources folder and has no file extension.
      TextAsset textAsset = Resources.Load("Settings/EffectCatalogue", typeof(TextAsset)) as TextAsset;
      if (textAsset != null && textAsset.text != null)
      {
        MemoryStream input = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(textAsset.text));
        XmlTextReader reader = new XmlTextReader(input);
        // With no resolver set, external entities and DTD references in the XML are not fetched.
        reader.XmlResolver = null;
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(EffectCatalogueSettings));
        // Malformed XML throws out of this method, and catalogueSettings keeps its previous value.
        EffectCatalogueSettings settings = (EffectCatalogueSettings)xmlSerializer.Deserialize(reader);
        catalogueSettings = settings;
        result = true;
      }
      else
      {
        // With no resource, empty settings replace the null field so later calls still work, and
        // the method returns false.
        catalogueSettings = new EffectCatalogueSettings();
      }
      return result;
    }
  }
}
