/// <summary>
/// Client-made buff icon for stealth ships in sectors where their faction's threat is low. One
/// shared ShipBuff is built lazily and never expires.
/// </summary>
public class MagneticStorm : ClientBuffIcon
{
	/// <summary>
	/// A faction's threat level must stay below this value for the buff to show.
	/// </summary>
	public const int STEALTH_THREAT_THRESHOLD = 12;

	private static ShipBuff magneticStormBuff;

	private static ShipBuff MagneticStormBuff
	{
		get
		{
			if (magneticStormBuff == null)
			{
				magneticStormBuff = new ShipBuff();
				magneticStormBuff.ServerID = (magneticStormBuff.AbilityGuid = 226742606u);
				magneticStormBuff.GuiCard = (GUICard)Game.Catalogue.FetchCard(226742606u, CardView.GUI);
				magneticStormBuff.MaxTime = 3.40282347E+38f;
				magneticStormBuff.EndTime = 3.40282347E+38f;
				magneticStormBuff.IsLoaded.Depend(new ILoadable[]
				{
					magneticStormBuff.GuiCard
				});
				magneticStormBuff.IsLoaded.Set();
			}
			return magneticStormBuff;
		}
	}

	public override ShipBuff ClientBuff
	{
		get
		{
			return MagneticStorm.MagneticStormBuff;
		}
	}

	/// <summary>
	/// Needs a ship with the stealth role and a galaxy star for the current space level's ID. The
	/// ship's faction threat must also be below the threshold; for example, Colonial threat 11
	/// applies. Any faction other than Colonial or Cylon never applies.
	/// </summary>
	public override bool Applies(SpaceObject spaceObject)
	{
		Ship ship = spaceObject as Ship;
		if (ship == null)
		{
			return false;
		}
		if (!ship.ShipCardLight.HasRole(ShipRole.Stealth))
		{
			return false;
		}
		// The current space level's ID is used as the key to look up its star in the galaxy.
		uint serverID = SpaceLevel.GetLevel().ServerID;
		SectorDesc star = Game.Galaxy.GetStar(serverID);
		if (star == null)
		{
			return false;
		}
		switch (ship.Faction)
		{
		case Faction.Colonial:
			// A level of exactly STEALTH_THREAT_THRESHOLD does not apply.
			return star.ColonialThreatLevel < STEALTH_THREAT_THRESHOLD;
		case Faction.Cylon:
			return star.CylonThreatLevel < STEALTH_THREAT_THRESHOLD;
		default:
			return false;
		}
	}
}
