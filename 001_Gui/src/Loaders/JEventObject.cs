/*
 * Places an event object by key with a list of event activations and a spawn box serialized as
 * "box"; position and rotation carry no JSON field attribute.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Loaders
{
    public class JEventObject
    {
        [Json.JsonField(JsonName = "event_activation")]
        public List<string> eventActivation;

        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;

        [Json.JsonField(JsonName = "key")]
        public string key = string.Empty;

        [Json.JsonField(JsonName = "box")]
        public Vector3 spawnBox = Vector3.one;
    }
}
