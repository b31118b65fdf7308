/*
 * Marks an area, drawn as a red transparent cube with no collider and named after its key. It
 * carries per-tick damage, speed debuff, energy drain and dradis range values, which are saved
 * through the class-level Json descriptions.
 */
using Json;
using UnityEngine;

[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
[JsonClassDescAttribute("dmgPerTick", JsonName = "dmgPerTick")]
[JsonClassDescAttribute("speedDebuff", JsonName = "speedDebuff")]
[JsonClassDescAttribute("energyDrain", JsonName = "energyDrain")]
[JsonClassDescAttribute("dradisRange", JsonName = "dradisRange")]
public class DotArea
{
    public GameObject gameObject;
	public Vector3 position = Vector3.zero;
    public float dmgPerTick = 50f;
	public float speedDebuff = 10f;
    public float energyDrain = 10f;
    public float dradisRange = 15f;

    [JsonFieldAttribute(JsonName = "key")]
	public string key = string.Empty;
	
    public DotArea()
    {
		this.Init();
    }

	public DotArea(string _key)
    {
		this.key = _key;
        this.Init();
    }

	public void Init()
	{
		Log.Add("Key of Element == " + this.key);
		this.gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		this.gameObject.name = key;

		var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
		editorItemScript.EditorObject = this;

		this.gameObject.GetComponent<Renderer>().material.color = Color.red;
		this.gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
		// Init runs inside the constructor, so the cube is placed at the field's initial value of
		// zero; changing position later does not move it.
		this.gameObject.transform.position = this.position;
		Object.Destroy(this.gameObject.GetComponent<Collider>());
	}
}
