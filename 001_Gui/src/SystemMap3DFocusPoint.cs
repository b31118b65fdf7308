/*
 * A fixed focus point on the 3D sector map that is always in map range and has no icon.
 */
using UnityEngine;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;

public class SystemMap3DFocusPoint : SpacePosition
{
	public SystemMap3DFocusPoint()
	{

	}

	public override bool IsInMapRange
	{
		get { return true; }
	}

	protected override sbyte IconIndex
	{
		// A negative index makes the SpacePosition icon getters return null.
		get { return - 1; }
	}

	public override SpaceEntityType SpaceEntityType
	{
		get { return SpaceEntityType.SectorMap3DFocusPoint; }
	}
}
