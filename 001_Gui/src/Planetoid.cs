/*
 * A planetoid asteroid whose root transform is scaled uniformly to its Radius after each Read.
 */
using Gui;
using UnityEngine;
public class Planetoid : Asteroid
{
	public Planetoid() : this(0)
	{
		HideStats = true;
	}
	
	/// <summary>
	/// The constant is OR-ed into the generated id's high bits, the bits that SectorFactory masks
	/// with 0x1F000000 to choose the class.
	/// </summary>
	public Planetoid(string type) : this(0x0E000000u | IdGenerator.GenerateId())
	{
		this.type = type;
	}

	public Planetoid(uint objectID) : base(objectID)
    {
    }
	
	public override string Name
	{
		get { return BsgoLocalization.Get("%$bgo.common.planetoid%"); }
	}
	
	public override void Read(BgoProtocolReader r)
    {
		base.Read(r);
		var r1 = Radius;
		
		// The same value goes on all three axes; for example, a Radius of 12 gives a scale of (12,
		// 12, 12).
		Root.gameObject.transform.localScale = new Vector3(r1, r1, r1);
	}
}
