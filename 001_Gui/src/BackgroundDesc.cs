using UnityEngine;

// One layer of the sector's sky (nebula, stars); the prefab is looked up by name.
public class BackgroundDesc : Desc
{
    public string prefabName;
    public Color color = Color.white;

    // For the JSON loader, which fills in the prefab name afterwards.
    public BackgroundDesc() : this(string.Empty)
    {
    }

    public BackgroundDesc(string prefabName) : base(prefabName)
    {
        this.prefabName = prefabName;
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        prefabName = r.ReadString();
        color = r.ReadColor();
    }
}
