using Json;
using UnityEngine;

// A player starting point in the sector editor, coloured by the faction it belongs to. The
// sector file keeps its position.
[JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual)]
[JsonClassDesc("gameObject/transform/position", JsonName = "position")]
public class PlayerRespawnPoint
{
    public GameObject gameObject;
    private readonly RespawnPointRenderer renderer;

    public PlayerRespawnPoint()
    {
        gameObject = new GameObject("PlayerRespawnPoint");
        renderer = gameObject.AddComponent<RespawnPointRenderer>();
        gameObject.AddComponent<EditorRootScript>().EditorObject = this;
        gameObject.transform.localScale = new Vector3(100, 10, 200);
    }

    public Color ColonialColor
    {
        get { return new Color(0.1f, 0.25f, 1f, 0.5f); }
    }

    public Color CylonColor
    {
        get { return new Color(1f, 0.15f, 0.1f, 0.5f); }
    }

    public Color Color
    {
        set { renderer.color = value; }
    }
}
