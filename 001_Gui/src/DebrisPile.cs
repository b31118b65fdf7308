/// <summary>
/// A space object shown as a spinning debris pile with its stats hidden. Read takes the pile's
/// placement and spin speed after the base fields. The speed goes to every Revolving component in
/// the model, both at script setup and whenever RotationSpeed is set.
/// </summary>
public class DebrisPile : SpaceObject
{
    private float rotationSpeed;

    public DebrisPile(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public float RotationSpeed
    {
        get { return rotationSpeed; }
        set
        {
            rotationSpeed = value;
            ApplyRotationSpeed();
        }
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
        Scale = r.ReadSingle();
        // Sets the field, not the property, because the model may not exist yet; InitModelScripts
        // applies the speed later.
        rotationSpeed = r.ReadSingle();
    }

    public override void InitModelScripts()
    {
        base.InitModelScripts();
        ApplyRotationSpeed();
    }

    private void ApplyRotationSpeed()
    {
        if (Model == null)
        {
            return;
        }
        foreach (Revolving revolving in Model.GetComponentsInChildren<Revolving>())
        {
            revolving.Velocity = rotationSpeed;
        }
    }
}
