/*
 * Loads and saves story mission descriptions in the content database. Load returns null when the
 * document is missing or reading it throws, and logs either case. Save writes the same description
 * twice: first as an editor document named with an "_editor" suffix and a meta category, then as
 * the game document under the plain name. It then rewrites the game document's raw JSON to drop
 * deactivated triggers.
 */
using System.Collections.Generic;
using Json;
using UnityEngine;
using System;


namespace Loaders
{
    public class JDescription
    {

        [JsonField(JsonName = "Category")]
        public string _category = "story";

        [JsonField(JsonName = "Description")]
        public string description = "Description";

        [JsonField(JsonName = "Name")]
        public string name = "Name";

        [JsonField(JsonName = "Receiver")]
        public string receiver = "undefined";

        [JsonField(JsonName = "Sector")]
        public int sector = 0;

        [JsonField(JsonName = "TemplateShip")]
        public string shipTemplate = "undefined";
        
        [JsonField(JsonName = "LockPlayerInDialog")]
        public bool lockPlayerInDialog = false;

        [JsonField(JsonName = "SpecialShip")]
        public bool useSpecialShip = false;

        [JsonField(JsonName = "GearScore")]
        public bool useGearScore = false;

        [JsonField(JsonName = "Statistics")]
        public bool useStatistics = false;
        
        [JsonField(JsonName = "Triggers")]
        public List<JStory> Stories = new List<JStory>();

        [JsonField(JsonName = "RewardBronze")]
        public Dictionary<string, int> rewardBronze = new Dictionary<string, int>();

        [JsonField(JsonName = "RewardSilver")]
        public Dictionary<string, int> rewardSilver = new Dictionary<string, int>();

        [JsonField(JsonName = "RewardGold")]
        public Dictionary<string, int> rewardGold = new Dictionary<string, int>();
        
        [JsonField(JsonName = "RewardPlatinum")]
        public Dictionary<string, int> rewardPlatinum = new Dictionary<string, int>();
        
        [JsonField(JsonName = "MinPointsSilver")]
        public int minPointsSilver = 0;
        
        [JsonField(JsonName = "MinPointsGold")]
        public int minPointsGold = 0;
        
        [JsonField(JsonName = "MinPointsPlatinum")]
        public int minPointsPlatinum = 0;

        /// <summary>
        /// Lists only the scalar settings; triggers, rewards and point thresholds are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Category: {0}\n Description: {1}\n Name: {2}\n Sector: {3}\n Receiver: {4}\n ShipTemplate: {5}\n LockPlayerInDialog: {6}\n UseSpecialShip: {7}\n UseGearScore: {8}\n UseStatistics: {9}", _category, description, name, sector, receiver, shipTemplate, lockPlayerInDialog, useSpecialShip, useGearScore, useStatistics);
        }
    }

    public class StoryMissionLoaders
    {

        /// <summary>
        /// Callers must check for null, which stands for both a missing document and a failed read.
        /// </summary>
        public static JDescription Load(string name)
        {
            if (!ContentDB.DocumentExists(name))
            {
                Debug.Log("Document " + name + " doesn't exist.");
                return null;
            }

            try
            {
                JDescription jDescription = ContentDB.GetDocument<JDescription>(name);
                Debug.Log("Document " + name + " loaded");
                
                return jDescription;
            }
            catch (Exception e)
            {
                Debug.Log("Exception happenned: " + e.Message);
                return null;
            }
        }

        public static void Save(JDescription desc, string name)
        {
            // Only the editor copy is created under this folder; the game document is created
            // without a path argument.
            string filepath = ContentDB.ContentDBPath + "editor/story/";
            // The category is switched before each write, so the editor copy is tagged as meta and
            // the game copy as story; the caller's object is left holding "story".
            desc._category = "story_editor_meta";
            if (ContentDB.DocumentExists(name + "_editor"))
            {
                ContentDB.UpdateDocument(name + "_editor", "/", desc);
            }
            else
            {
                ContentDB.CreateDocument(desc, name + "_editor", filepath);
            }
            
            Debug.Log("Document " + name + " saved");
            desc._category = "story";
            if (ContentDB.DocumentExists(name))
            {
                ContentDB.UpdateDocument(name, "/", desc);
            }
            else
            {
                ContentDB.CreateDocument(desc, name);
            }

            // The cleanup works only on the raw JSON of the game document, so the editor copy
            // keeps deactivated triggers and their flags.
            JsonData docRaw = ContentDB.GetDocumentRaw(name);
            List<JsonData> triggers = docRaw.Object["Triggers"].Array;
            // Deactivated triggers are collected here and removed after the loop, because removing
            // from the list while enumerating it with foreach would throw.
            List<JsonData> removeList = new List<JsonData>();
            foreach (var trigger in triggers)
            {
                if (trigger.Object["_deactivated"].Boolean)
                {
                    removeList.Add(trigger);
                }

                // The flag is stripped from every trigger, kept or not; for triggers A (false) and
                // B (true), the saved array is just A without its flag.
                trigger.Object.Remove("_deactivated");
            }

            foreach (var removeElt in removeList)
            {
                triggers.Remove(removeElt);
            }

            ContentDB.UpdateDocumentRaw(name, docRaw);
            Debug.Log("Document " + name + " saved");
        }
    }
}
