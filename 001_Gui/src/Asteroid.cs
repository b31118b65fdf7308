/*
 * An asteroid comes either from the server, whose Read takes position, rotation, radius and
 * rotation speed and derives the scale from the radius, or from a type name with a locally
 * generated id. A successful scan stores the reward as its resource and announces AsteroidScanned.
 * The rotation speed is pushed to every Revolving component of the model when it is set and when
 * the model scripts start.
 */
using System;
using Gui;
using Json;
using UnityEngine;

[JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual, ConstructorArgs = new string[] { "type" })]
public class Asteroid : SpaceObject
{
    [JsonField(JsonName = "type")]
    public string type;

    [JsonField(JsonName = "radius")]
    public float Radius;

    [JsonField(JsonName = "rotationSpeed")]
    private float rotationSpeed;

    // Map icon group the system map put this asteroid in, -1 while it has none.
    public int island = -1;

    private ItemCountable resource;

    public Asteroid(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    // An asteroid placed by the sector editor, with a local id.
    public Asteroid(string type) : this((uint)SpaceEntityType.Asteroid | IdGenerator.GenerateId())
    {
        this.type = type;
    }

    public override string Name
    {
        get { return BsgoLocalization.Get("%$bgo.common.asteroid%"); }
    }

    public ItemCountable Resource
    {
        get { return resource; }
    }

    public bool WasScanned
    {
        get { return resource != null; }
    }

    public void SetRotationSpeed(float speed)
    {
        rotationSpeed = speed;
        ApplyRotationSpeed();
    }

    public Asteroid Clone()
    {
        // The clone gets a new generated id through the type constructor and copies type, radius,
        // rotation speed and transform. It does not copy the scanned resource or the island.
        Asteroid clone = new Asteroid(type);
        clone.Radius = Radius;
        clone.rotationSpeed = rotationSpeed;
        clone.Position = Position;
        clone.Rotation = Rotation;
        clone.Scale = Scale;
        return clone;
    }

    public void InformBeingScanned(ItemCountable commonReward, bool success, Price price, DateTime endServerTime)
    {
        // A failed scan or a missing reward leaves Resource as it was and sends no message.
        if (!success || commonReward == null)
        {
            return;
        }
        resource = commonReward;
        FacadeFactory.GetInstance().SendMessage(Message.AsteroidScanned, this);
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
        Radius = r.ReadSingle();
        rotationSpeed = r.ReadSingle();
        // Scale follows radius, so a radius of 200 gives a scale of 10.
        Scale = Radius * 0.05f;
    }

    public override void InitModelScripts()
    {
        base.InitModelScripts();
        // The model exists now, so a speed read or set before it loaded takes effect here.
        ApplyRotationSpeed();
    }

    private void ApplyRotationSpeed()
    {
        // Before the model loads, the speed is only stored.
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
