/*
 * Holds the client's view of the galaxy map: sector descriptions keyed by id, each faction's RCP
 * score, the capital ship cost and the active capital ship event per faction. A UniverseProtocol
 * created and registered in the constructor feeds it through the setters, so Game's protocol
 * manager must exist before a Galaxy is built. GetScalingMultiplier combines the RCP gap with a
 * threshold table to give a signed multiplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Network;
using UnityEngine;

public class Galaxy
{
	private Dictionary< uint, SectorDesc > galaxyStars = null;
	/// <summary>
	/// Both factions are seeded in the constructor, so the RCP properties can be read before any
	/// server update.
	/// </summary>
	private Dictionary< Faction, float > RCP = new Dictionary< Faction, float >();
	private UniverseProtocol protocol = null;
	private int capitalShipCost = 0;
	/// <summary>
	/// -1 means no active event; UnSetShipEvent restores it.
	/// </summary>
	public int pegasusSectorId = -1;
	public int basestarSectorId = -1;
	/// <summary>
	/// Maps a minimum absolute RCP difference to a multiplier; a repeated key replaces the earlier
	/// value.
	/// </summary>
	private Dictionary< int, int > sectorScalingMultiplier = new Dictionary<int, int>();

	public Galaxy()
	{
		RCP[Faction.Colonial] = 0.0f;
		RCP[Faction.Cylon] = 0.0f;
		
		galaxyStars = new Dictionary< uint, SectorDesc >();
		protocol = new UniverseProtocol( this );
		Game.ProtocolManager.RegisterProtocol( protocol );
	}

	public int BaseScalingMultiplier
	{
		get;
		set;
	}

	public DateTime BasestarExpire
	{
		get;
		private set;
	}
	
	public DateTime PegasusExpire
	{
		get;
		private set;
	}
	
	public float ColonialRCPoints
	{
		get { return RCP[Faction.Colonial]; }
	}
	
	public float CylonRCPoints
	{
		get { return RCP[Faction.Cylon]; }
	}
	
	public int CapitalShipCost
	{
		get { return capitalShipCost; }
	}
	
	public void UnSetShipEvent(Faction faction)
	{
		switch (faction)
		{
			case Faction.Colonial:
				pegasusSectorId = -1;
				PegasusExpire = DateTime.MinValue;
				break;
			case Faction.Cylon:
				basestarSectorId = -1;
				BasestarExpire = DateTime.MinValue;
				break;
		}
	}
	
	public void AddSectorScalingMultiplier(int rcpDifference, int multiplier)
	{
		sectorScalingMultiplier[rcpDifference] = multiplier;
	}
	
	public bool GalaxyLoaded
	{
		// True once any sector is known, including one created only by SetSectorOP.
		get { return galaxyStars.Count > 0; }
	}
	
	public float GetRemainingCapitalTime(Faction faction)
	{
		// Other factions log an error and keep the local UTC clock, so the result is roughly the
		// local-to-server clock gap; after UnSetShipEvent the expiry is DateTime.MinValue, giving
		// a large negative result.
		DateTime expires = DateTime.UtcNow;;
		switch (faction)
		{
			case Faction.Colonial:
				expires = PegasusExpire;
				break;
			case Faction.Cylon:
				expires = BasestarExpire;
				break;
			default:
				Debug.LogError("[Galaxy] Invalid faction for GetRemainingCapitalTime: " + faction);
				break;
		}
		return (float) (expires - Game.TimeSync.ServerDateTime).TotalSeconds;
	}
	
	public int GetScalingMultiplier()
	{
		// A player of any faction other than Colonial is scored on the Cylon side.
		float myRCP = Game.Me.Faction == Faction.Colonial ? RCP[Faction.Colonial] : RCP[Faction.Cylon];
		float enemyRCP = Game.Me.Faction == Faction.Colonial ? RCP[Faction.Cylon] : RCP[Faction.Colonial];
		
		float RCPDifference = myRCP - enemyRCP;
		float absRCPDifference = Mathf.Abs(RCPDifference);
		
		// Keys are scanned from largest to smallest and the first threshold not above the gap
		// wins; no match leaves 0. Example: table {0:1, 10:2, 25:3}, BaseScalingMultiplier 5, own
		// RCP 40 and enemy 20 give gap 20, key 10, 2 x 5 = 10, negated to -10.
		List<int> keys = sectorScalingMultiplier.Keys.ToList();
		keys.Sort();
		keys.Reverse();
		
		int result = 0;
		
		foreach(int key in keys)
		{
			if(absRCPDifference >= key)
			{
				result = sectorScalingMultiplier[key];
				break;
			}
		}
		
		result *= BaseScalingMultiplier;
		
		// Leading gives a negative multiplier and trailing a positive one; a tie stays positive.
		if(RCPDifference > 0.0f)
			result *= -1;
		
		return result;
	}
	
	public void SetShipEvent(Faction faction, int sectorId, DateTime expireTime)
	{
		switch (faction)
		{
			case Faction.Colonial:
				pegasusSectorId = sectorId;
				PegasusExpire = expireTime;
				break;
			case Faction.Cylon:
				basestarSectorId = sectorId;
				BasestarExpire = expireTime;
				break;
		}
	}
	
	public void SetStars( SectorDesc[] starDescs )
	{
		foreach( SectorDesc desc in starDescs )
		{
			// Overwrites entries by id but never removes sectors missing from the array.
			galaxyStars[ desc.Id ] = desc;
		}
	}
	
	public void SetRCP(Faction faction, float rcp)
	{
		RCP[faction] = rcp;
	}
	
	public void SetCapitalShipCost(int price)
	{
		capitalShipCost = price;
	}
	
	public void SetSectorOP(uint sectorID, Faction faction, int OP)
	{
		// Creates a bare sector entry when outpost points arrive before its description.
		if (!galaxyStars.ContainsKey(sectorID))
			galaxyStars.Add(sectorID, new SectorDesc(sectorID));
		// Any faction other than Colonial writes the Cylon points.
		if (faction == Faction.Colonial)
			galaxyStars[sectorID].ColonialOutpostPoints = OP;
		else
			galaxyStars[sectorID].CylonOutpostPoints = OP;
	}
	
	public IEnumerable< SectorDesc > GetStars()
	{
		// Returns the live value collection, so it reflects later updates.
		return galaxyStars.Values;
	}

	public SectorDesc GetStar( uint id )
	{
		if( galaxyStars.ContainsKey( id ) )
		{
			return galaxyStars[ id ];
		}
		
		return null;
	}
	
	public void SubscribeGalaxyMap()
	{
		// Neutral players never subscribe or unsubscribe.
		if (Game.Me.Faction == Faction.Neutral)
			return;
		
		protocol.SubscribeGalaxyMap();
	}
	
	public void UnsubscribeGalaxyMap()
	{
		if (Game.Me.Faction == Faction.Neutral)
			return;
		
		protocol.UnsubscribeGalaxyMap();
	}
}
