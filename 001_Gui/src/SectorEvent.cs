/*
 * A sector event whose card is fetched by GUID in Read, after which the event is marked
 * constructed and subscribed. Server state updates set its position, radius, bounds, owner faction
 * and state, then fire OnStateUpdate. Each frame, UpdateRadius measures the player's distance
 * against the card radius and sends a message whenever the player crosses the border. The map and
 * bracket views share one icon sprite built lazily from the card texture.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

public class SectorEvent : SpaceObject
{
	/// <summary>
	/// Null until the first check, so a nullable comparison makes the first UpdateRadius always
	/// send a message.
	/// </summary>
	private bool? isInRadius = null;
	
	public SectorEvent(uint objectId) : base(objectId)
	{
		AutoSubscribe = true;
	}

	private Sprite _icon;
    public SectorEventCard SectorEventCard { get; private set; }
	public Faction OwnerFaction { get; private set; }
	public float Radius { get; private set; }
	public SectorEventState State { get; private set; }
	/// <summary>
	/// Starts as an empty delegate, so it can be invoked without a null check.
	/// </summary>
	public AnonymousDelegate OnStateUpdate = delegate {};

    public override string ObjectName
    {
        get
        {
            return Name;
        }
    }

	public override string Name
	{
        get { return BsgoLocalization.Get(SectorEventCard.Name); }
	}

    public string Description
    {
        get 
		{
			if(Game.Me.Faction == Faction.Cylon)
			{
				return SectorEventCard.DescriptionCylon;
			}
			else if(Game.Me.Faction == Faction.Colonial)
			{
				return SectorEventCard.DescriptionColonial;
			}
			else
			{
				// Factions other than Cylon and Colonial get a placeholder string that names the
				// faction.
				return "<no description for" + Game.Me.Faction + ">";
			}
        }
    }

    public override void Read(BgoProtocolReader r)
    {
		base.Read(r);
		
		uint sectorEventCardGuid = r.ReadGUID();
        SectorEventCard = (SectorEventCard) Game.Catalogue.FetchCard(sectorEventCardGuid, CardView.SectorEvent);
		// AreCardsLoaded now waits on this card.
		AreCardsLoaded.Depend(SectorEventCard);
		IsConstructed.Set();
		Subscribe();
	}

    public void Update(SectorEventStateUpdate eventStateUpdate)
    {
		Position = eventStateUpdate.Position;
		Radius = eventStateUpdate.Radius;
		// The bounds are centered on the local origin with edge 2 × Radius; for example, a radius
		// of 50 gives a 100 cube.
		MeshBoundsRaw = new Bounds(Vector3.zero, 2 * Vector3.one * Radius);
		
		OwnerFaction = eventStateUpdate.OwnerFaction;
		State = eventStateUpdate.State;
		
		OnStateUpdate();
    }

	public override void Update()
	{
		base.Update();
		
		UpdateRadius();
	}
	
	public void UpdateRadius()
	{
		Vector3 playerPos = SpaceLevel.GetLevel().GetPlayerPosition();
		
		float sqrDist = (Position - playerPos).sqrMagnitude;
		
		// Squared values avoid a square root, and the card radius is used, not Radius from state
		// updates. For example, with a card radius of 100, a distance of 99 gives 9801 < 10000,
		// which is inside.
		bool nowInRadius = sqrDist < SectorEventCard.Radius * SectorEventCard.Radius;
		if (nowInRadius != isInRadius)
		{
			isInRadius = nowInRadius;
			FacadeFactory.GetInstance().SendMessage(Message.PlayerPassedSectorEventBorder, new KeyValuePair<SectorEvent, bool>(this, nowInRadius));
		}
	}
	
	
	public bool IsInRadius
	{
		// Reads false before the first check.
		get { return isInRadius ?? false; }
	}

	public override Sprite Icon3dMap
    {
        get
        {
			// Built once and stored in _icon, which IconBrackets shares.
			if (_icon == null)
			{
				Texture2D tex = SectorEventCard.Icon;
				_icon = UnityEngine.Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			
			return _icon;
        }
    }

	public override Sprite IconBrackets
	{
		get
		{
			if (_icon == null)
			{
				Texture2D tex = SectorEventCard.Icon;
				_icon = UnityEngine.Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			
			return _icon;
		}
	}
	
	public override bool IsTargetable
	{
		get { return false; }
	}
}
