/// <summary>
/// Client-made buff icon for party members. One shared ShipBuff, whose ID, ability and GUI card all
/// use the same GUID, is built lazily on first access and then reused by every instance.
/// </summary>
public class GroupBuff : ClientBuffIcon
{
	private static ShipBuff groupBuff;

	private static ShipBuff GroupShipBuff
	{
		get
		{
			if (groupBuff == null)
			{
				groupBuff = new ShipBuff();
				groupBuff.ServerID = (groupBuff.AbilityGuid = 12924519u);
				groupBuff.GuiCard = (GUICard)Game.Catalogue.FetchCard(12924519u, CardView.GUI);
				// Max and end times are float.MaxValue, so the buff never runs out.
				groupBuff.MaxTime = 3.40282347E+38f;
				groupBuff.EndTime = 3.40282347E+38f;
				groupBuff.IsLoaded.Depend(new ILoadable[]
				{
					groupBuff.GuiCard
				});
				groupBuff.IsLoaded.Set();
			}
			return groupBuff;
		}
	}

	public override ShipBuff ClientBuff
	{
		get
		{
			return GroupBuff.GroupShipBuff;
		}
	}

	public override bool Applies(SpaceObject spaceObject)
	{
		PlayerShip playerShip = spaceObject as PlayerShip;
		// Only player ships count, and only while the local player has a party and the ship's
		// player ID passes IsIdMemberOrMe.
		return playerShip != null && Game.Me.Party.HasParty && Game.Me.Party.IsIdMemberOrMe(playerShip.Player.ServerID);
	}
}
