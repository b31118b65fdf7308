/*
 * Concrete dradis. Every frame it turns the direction marker to the player's heading. At most
 * every timeBetweenUpdates seconds it rebuilds the markers from loaded objects flagged
 * IsInDradisRange, gated by the hostile, neutral and friendly map filters. The cycle buttons step
 * the player's target through same-relation ships sorted by distance. Left clicks select a nearby
 * ship or debris marker, and right clicks toggle the system map. Whether the last rebuild found
 * hostiles is published in a static flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class DradisManager : DradisHud
{
    /// <summary>
    /// Largest GUI distance between a click and a marker centre that still selects the marker.
    /// </summary>
    private const float SELECT_THROUGH_CLICK_DISTANCE = 5.0f;
    public float timeLastUpdate = 0.0f;
    /// <summary>
    /// Seconds between marker rebuilds; the heading marker is still updated every frame.
    /// </summary>
    public float timeBetweenUpdates = 0.1f;

	public DradisManager(AtlasCache atlasCache) : base(atlasCache)
	{
		cycleHostile.Handler = () =>
		{
			// Steps from the current target (null if it isn't a Ship) to the next enemy. If the
			// button is blinking, the use is also reported to the story protocol.
			Next(SpaceLevel.GetLevel().GetPlayerTarget() as Ship, GetShipsInRange(Relation.Enemy));

			if (hostileBlinker.IsRendered)
				StoryProtocol.GetProtocol().TriggerControl(StoryProtocol.ControlType.TargetEnemy);
		};

		cycleFriendly.Handler = () =>
		{
			Next(SpaceLevel.GetLevel().GetPlayerTarget() as Ship, GetShipsInRange(Relation.Friend));

			if (friendlyBlinker.IsRendered)
				StoryProtocol.GetProtocol().TriggerControl(StoryProtocol.ControlType.TargetAlly);
		};

		// Registered after the handlers are assigned, so the action entries hold these delegates
		// rather than the earlier values.
		handlers.Add(Action.NearestFriendly, cycleFriendly.Handler);
		handlers.Add(Action.NearestEnemy, cycleHostile.Handler);
	}

	public static bool AreHostilesInRange = false; 
    public override void Update()
    {
        base.Update();
        SpaceLevel level = SpaceLevel.GetLevel();

        if (level == null)
        {
            return;
        }


        Ship playerShip = SpaceLevel.GetLevel().GetPlayerShip();

        if (playerShip == null)
        {
            return;
        }

        var shipForward = AccountForAlignment(playerShip.Forward);
        // Atan2(x, z) measures from camera-forward. Example: (1,0,0) gives 90°, which becomes
        // 0.25; (0,0,-1) gives 180°, which becomes 0.5; -90° becomes 270°, which becomes 0.75.
        float shipAngle = Mathf.Rad2Deg * Mathf.Atan2(shipForward.x, shipForward.z);
		shipAngle = shipAngle < 0 ? 360 + shipAngle : shipAngle;
        shipAngle = Mathf.Clamp01(shipAngle/360);

        marker.SetOrientation(shipAngle); //marker is direction marker, faster to call set function than to recalculate all coordinates each frame

        if ((Time.time - timeLastUpdate) > timeBetweenUpdates)
        {
            // With no inner detection radius, the old markers stay as they are, because
            // ProcessObjects divides positions by DradisRange.
            if (DradisRange > 0)
            {
                var aroundPlayerObjects = GetObjects3DInRange();
                ProcessObjects(aroundPlayerObjects, playerShip.Position);
            }

            timeLastUpdate = Time.time;
        }
    }

    private List<Object3D> GetObjects3DInRange()
    {
        List<Object3D> objects3DInRange = new List<Object3D>();

        if (GetObjectFilterValue(MapAlignmentFilter.Hostile))
        {
	        AddHostileObjectsInRange(objects3DInRange);
        }

		// Set right after the hostile pass and before neutral and friendly objects are added, so
		// the count reflects hostiles only. It is false whenever the hostile filter is off.
		DradisManager.AreHostilesInRange = objects3DInRange.Count > 0;

        if (GetObjectFilterValue(MapAlignmentFilter.Neutral))
        {
            AddNeutralObjectsInRange(objects3DInRange);
        }

        if (GetObjectFilterValue(MapAlignmentFilter.Friendly))
        {
			AddFriendlyObjectsInRange(objects3DInRange);
        }

        return objects3DInRange;
    }

	private void AddNeutralObjectsInRange(List<Object3D> mapObjects)
	{
		// Selects by entity kind alone, with no relation check, so asteroids, debris, planetoids
		// and mining ships of any relation pass.
		var objects = SpaceLevel.GetLevel().GetObjectRegistry().GetAllLoaded();
		foreach (var obj in objects)
	        if (obj.IsInDradisRange)
	        {
		        ObjectType type;
	            switch (obj.SpaceEntityType)
	            {
	                case SpaceEntityType.Asteroid:
	                case SpaceEntityType.AsteroidBot:
	                    type = ObjectType.Asteroid;
	                    break;
	                case SpaceEntityType.Debris:
	                    type = ObjectType.Debris;
	                    break;
	                case SpaceEntityType.Planetoid:
	                    type = ObjectType.Planetoid;
	                    break;
	                case SpaceEntityType.MiningShip:
	                    type = ObjectType.MiningShip;
	                    break;
	                default:
	                    continue;
	            }
	            mapObjects.Add(new Object3D(type, obj.Position, obj));
	        }		
	}
	
	private void AddFriendlyObjectsInRange(List<Object3D> mapObjects)
	{
		var objects = SpaceLevel.GetLevel().GetObjectRegistry().GetAllLoaded();
		foreach (var obj in objects)
			if (obj.PlayerRelation == Relation.Friend)
				if (obj.IsInDradisRange)
				{
					ObjectType type;
					// Players and bot fighters become fighter markers, while platforms, cruisers
					// and outposts become cruiser markers; other kinds are skipped.
					switch (obj.SpaceEntityType)
					{
			            case SpaceEntityType.Player:
			            case SpaceEntityType.BotFighter:
			                type = ObjectType.FighterFriendly;
			                break;
			            case SpaceEntityType.WeaponPlatform:
			            case SpaceEntityType.Cruiser:
			            case SpaceEntityType.Outpost:
			                type = ObjectType.CruiserFriendly;
			                break;
		                case SpaceEntityType.JumpBeacon:
		                    type = ObjectType.JumpBeacon;
		                    break;
		                case SpaceEntityType.MiningShip:
		                    type = ObjectType.MiningShip;
		                    break;
			            default:
			                continue;
			        }
			        mapObjects.Add(new Object3D(type, obj.Position, obj));
				}
	}

	private void AddHostileObjectsInRange(List<Object3D> mapObjects)
	{
		var objects = SpaceLevel.GetLevel().GetObjectRegistry().GetAllLoaded();
		foreach (var obj in objects)
			if (obj.PlayerRelation == Relation.Enemy)
				if (obj.IsInDradisRange)
				{
					ObjectType type;
					switch (obj.SpaceEntityType)
					{
            	        case SpaceEntityType.Player:
                        case SpaceEntityType.BotFighter:
                            type = ObjectType.FighterHostile;
                        break;
                        case SpaceEntityType.WeaponPlatform:
                        case SpaceEntityType.Cruiser:
                        case SpaceEntityType.Outpost:
                            type = ObjectType.CruiserHostile;
                        break;
	                    case SpaceEntityType.JumpBeacon:
	                        type = ObjectType.JumpBeacon;
                        break;
                        case SpaceEntityType.MiningShip:
                            type = ObjectType.MiningShip;
                        break;
                        default:
                            continue;
					}
					mapObjects.Add(new Object3D(type, obj.Position, obj));
				}
	}

    /// <summary>
    /// Filters on IsInMapRange rather than IsInDradisRange. Only players, cruisers and bot fighters
    /// qualify, and the result is ordered nearest first.
    /// </summary>
    private static List<Ship> GetShipsInRange(Relation relation)
    {
        List<Ship> ships = new List<Ship>();
        
		var objects = SpaceLevel.GetLevel().GetObjectRegistry().GetAllLoaded();
		foreach (var obj in objects)
			if (obj.PlayerRelation == relation)
				if(obj.IsInMapRange)
				{
                	switch(obj.SpaceEntityType)
                    {
                        case SpaceEntityType.Player:
                        case SpaceEntityType.Cruiser:
                        case SpaceEntityType.BotFighter:
                            ships.Add(obj as Ship);
                        break;
                	}
				}

        SortByDistance(ref ships);
        return ships;
    }

    private static void SortByDistance(ref List<Ship> objectList)
    {
        // Sorts by ascending squared distance. List.Sort is unstable, so ships at equal distance
        // may come in any order.
        objectList.Sort(delegate(Ship x, Ship y)
        {
            if (x.GetSqrDistance() < y.GetSqrDistance())
            {
                return -1;
            }
            if (x.GetSqrDistance() > y.GetSqrDistance())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        // Acts only when the base map handled the release. Ships are checked before debris, and
        // the first marker within range wins.
        if (base.OnMouseUp(mousePosition, mouseKey))
        {
            if (mouseKey == KeyCode.Mouse0)
            {
                Vector2 mousePos = mousePosition.ToV2();
                foreach (var ship in ships)
                {
                    float2 spaceToDist = ship.rect.AbsPosition - float2.FromV2(mousePos);
                    if (spaceToDist.magnitude < SELECT_THROUGH_CLICK_DISTANCE)
                    {
                        TargetSelector.SelectTargetRequest(ship.obj, false);
                        return true;
                    }
                }
                foreach (var asteroid in asteroids)
                {
                    // Among the asteroid markers, only debris can be selected by clicking.
                    if (asteroid.type == ObjectType.Debris)
                    {
                        if ((asteroid.rect.AbsPosition - float2.FromV2(mousePos)).magnitude < SELECT_THROUGH_CLICK_DISTANCE)
                        {
                            TargetSelector.SelectTargetRequest(asteroid.obj, false);
                            return true;
                        }
                    }
                }
            }
            else if (mouseKey == KeyCode.Mouse1)
            {
                // In tournaments the right click is reported as unhandled and the system map stays
                // as it is.
                if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().IsTournament)
                    return false;

                Game.GUIManager.Find<GUISystemMap>().ToggleIsRendered();
            }
            return true;
        }
        return false;
    }

    private void Next(Ship target, List<Ship> ships)
    {
        Ship newShip = null;
        if (ships.Count > 0)
        {
            // IndexOf returns -1 for a missing or null target, so the nearest ship is chosen. From
            // the last ship it wraps, e.g. with 3 ships and the target at index 2, (2+1)%3 = 0. An
            // empty list clears the target.
            int index = ships.IndexOf(target);
            newShip = ships[(index + 1) % ships.Count];
        }
        TargetSelector.SelectTargetRequest(newShip, false);
    }
}
