/*
 * Describes a placed decoration by key, rotation speed and scale, with position and rotation
 * carrying no JSON field attribute. As a serialization listener it only acts after reading: JSON
 * that has a PrefabName entry gets its key rebuilt as "decoration_" followed by that name,
 * replacing any key read before.
 */
using System;
using Json;
using UnityEngine;

namespace BsgoEditor
{
	public class JDecorationDescription: IJsonSerializationListener
	{
        [Json.JsonField(JsonName = "key")]
	    public string key = string.Empty;

        public Vector3 position;
        public Quaternion rotation;

        [Json.JsonField(JsonName = "rotationSpeed")]
        public float rotationSpeed;

        [Json.JsonField(JsonName = "scale")]
        public Vector3 scale = new Vector3(1, 1, 1);

        public void JsonSerialization(JsonData json)
        {
           
        }

        public void JsonDeserialization(JsonData json)
        {
            if (json.Object.ContainsKey("PrefabName"))
            {
                key = "decoration_" + json.Object["PrefabName"].String;
            }
        }

        public void JsonBeforeSerialization()
        {
        }
    }
}
