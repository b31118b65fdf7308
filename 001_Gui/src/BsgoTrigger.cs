using UnityEngine;

// A story trigger area in space; while it is the active waypoint its model is shown.
public class BsgoTrigger : SpaceObject
{
    private bool isActiveWaypoint;

    public BsgoTrigger(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public bool IsActiveWaypoint
    {
        get { return isActiveWaypoint; }
        set
        {
            isActiveWaypoint = value;
            if (value)
            {
                UnhideModel();
            }
            else
            {
                HideModel();
            }
        }
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
    }
}
