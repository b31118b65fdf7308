using System.Collections.Generic;
using Json;
using UnityEngine;

// A sector editor point where power-ups appear; the sector file keeps its position, box and the
// power-ups it may spawn.
[JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual)]
[JsonClassDesc("gameObject/transform/position", JsonName = "position")]
[JsonClassDesc("gameObject/transform/localScale", JsonName = "box")]
public class PowerUpRespawnPoint
{
    public GameObject gameObject;

    [JsonField(JsonName = "powerups")]
    public List<JPowerup> Powerups = new List<JPowerup>();

    public PowerUpRespawnPoint()
    {
        gameObject = new GameObject("PowerUpRespawnPoint");
        Color color = Color.cyan;
        color.a = 0.5f;
        gameObject.AddComponent<RespawnPointRenderer>().color = color;
        gameObject.AddComponent<EditorRootScript>().EditorObject = this;
        gameObject.transform.localScale = new Vector3(300, 300, 300);
    }
}
