/*
 * Holds a ship camera's zoom range, its starting zoom and two tremble speeds. Read overwrites all
 * five values from the server data without calling the base Read.
 */
using System;

public class CameraCard : Card
{
    public float MinZoom;
    public float MaxZoom;
    public float DefaultZoom;
    public float SoftTrembleSpeed;
    public float HardTrembleSpeed;

    public CameraCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: MinZoom, MaxZoom, DefaultZoom, SoftTrembleSpeed, HardTrembleSpeed.
    public override void Read(BgoProtocolReader r)
    {
        MinZoom = r.ReadSingle();
        MaxZoom = r.ReadSingle();
        DefaultZoom = r.ReadSingle();
        SoftTrembleSpeed = r.ReadSingle();
        HardTrembleSpeed = r.ReadSingle();
    }
}
