using System;
using System.Collections.Generic;

/// <summary>
/// The little other players need to know about a ship kind: its tier and roles.
/// </summary>
public class ShipCardLight : Card
{
    public byte Tier;
    public ShipRoleDeprecated ShipRoleDeprecated;
    private List<ShipRole> roles = new List<ShipRole>();

    public ShipCardLight(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public bool HasRole(ShipRole role)
    {
        return roles.Contains(role);
    }

    // Wire order: Tier, ShipRoleDeprecated, roles (length + bytes).
    public override void Read(BgoProtocolReader r)
    {
        Tier = r.ReadByte();
        ShipRoleDeprecated = (ShipRoleDeprecated)r.ReadByte();
        roles = new List<ShipRole>();
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            roles.Add((ShipRole)r.ReadByte());
        }
    }
}
