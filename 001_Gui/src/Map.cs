/*
 * Abstract minimap panel that draws a background, ship and asteroid icons from an atlas, selection
 * overlays and a rotating marker, all placed relative to one root SmartRect. Subclasses supply the
 * textures through LoadTextures, which the constructor calls first, and the screen position
 * through CalcScreenPosition, applied to root before absolute coordinates are recomputed for every
 * child rect. The ships and asteroids lists are filled outside this class and emptied by
 * RemoveOldObjects, while a MapAlignmentFilter bitmask records which alignments are enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class Map : GUIPanel
{
    public struct Object3D
    {
        public Object3D(ObjectType type, Vector3 position, SpaceObject obj)
        {
            this.type = type;
            this.position = position;
            this.obj = obj;
        }
        public ObjectType type;
        public Vector3 position;
        public SpaceObject obj;
    }

    /// <summary>
    /// Values are explicit where the sequence breaks: Asteroid is 9, so Debris and Trigger follow
    /// as 10 and 11, while MiningShip, Planetoid and JumpBeacon are fixed at 12, 17 and 23.
    /// </summary>
    public enum ObjectType : uint
    {
        FighterFriendly = 0,
        FighterHostile,
        FighterNeutral,
        FrigateFriendly,
        FrigateHostile,
        FrigateNeutral,
        CruiserFriendly,
        CruiserHostile,
        CruiserNeutral,
        MiningShip = 12,
        Asteroid = 9,
        Debris,
        Trigger,
        Planetoid = 17,
        JumpBeacon = 23
    };

    public Map(AtlasCache atlasCache)
    {
        // Runs first because the background texture's size and markerTexture are read below.
        LoadTextures();

        targetSelection = ResourceLoader.Load<Texture2D>("GUI/Map/selection_target");
        partySelection = ResourceLoader.Load<Texture2D>("GUI/Map/selection_party");

        // make alpha 1 so the color is not blended with black
        colonialColor.a = 1;
        cylonColor.a = 1;

        // Party overlays take the local player's own faction colour.
        partyColor = Game.Me.Faction == Faction.Colonial ? colonialColor : cylonColor;

        root.Width = backgroundTexture.width;
        root.Height = backgroundTexture.height;

        mapObjectSizeRect = new Rect(0, 0, 25, 25);

        this.atlasCache = atlasCache;

        this.marker = new Marker(root, this.markerTexture);
    }

    public void SetObjectFilter(MapAlignmentFilter newValue)        { filter = newValue; }
    public MapAlignmentFilter  GetObjectFilter()    { return filter; }

    public void SetObjectFilterValue(MapAlignmentFilter entry, bool newValue)
    {
        // Sets or clears only the entry's bits; for example, with filter All and newValue false,
        // the result is All minus entry.
        if (newValue)
            filter = filter | entry;
        else
            filter = filter & ~entry;
    }
    public bool GetObjectFilterValue(MapAlignmentFilter entry)
    {
        // True if any bit of entry is set, so a multi-bit entry counts as enabled when only part
        // of it is on.
        return (filter & entry) != 0;
    }

    protected float CalcAngle0to360CW(Vector3 vector1, Vector3 vector2)
    {
        // Vector3.Angle gives 0..180, and the sign of the cross product's y picks the side,
        // mapping the other half onto 180..360; for example, angle 90 with a negative cross y
        // returns 270.
        float angle = Vector3.Angle(vector1, vector2);
        if (Vector3.Cross(vector1, vector2).y > 0)
            return angle;
        return 360 - angle;
    }

    public override void Draw()
    {
        base.Draw();

        // The Graphics.DrawTexture calls below run only on Repaint events, while this background
        // draw runs on every GUI event.
        GUI.DrawTexture(root.AbsRect, backgroundTexture);

        if (Event.current.type == EventType.Repaint)
        {
            foreach (var mapObject in asteroids)
            {
                Graphics.DrawTexture(mapObject.rect.AbsRect, mapObject.atlasEntry.Texture, mapObject.atlasEntry.FrameRect, 0, 0, 0, 0);
                if (mapObject.isTarget) GUI.DrawTexture(mapObject.rect.AbsRect, targetSelection);
            }

            foreach (var mapObject in ships)
            {
                Graphics.DrawTexture(mapObject.rect.AbsRect, mapObject.atlasEntry.Texture, mapObject.atlasEntry.FrameRect, 0, 0, 0, 0);
                // The party ring is drawn only for friendly party members, tinted with the party
                // colour; GUI.color is restored afterwards so later draws are unaffected.
                if (mapObject.isPartyMember && mapObject.obj.PlayerRelation == Relation.Friend)
                {
                    var savedColor = GUI.color;
                    GUI.color = partyColor;
                    GUI.DrawTexture(mapObject.rect.AbsRect, partySelection);
                    GUI.color = savedColor;
                }
                if (mapObject.isTarget)
                {
                    Color selectionColor;
                    // The target ring takes the ship's own faction colour, swapped to the other
                    // faction's colour when the ship is a hostile congener.
                    if (mapObject.obj.Faction == Faction.Colonial)
                    {
                        if (mapObject.obj.IsHostileCongener)
                            selectionColor = cylonColor;
                        else
                            selectionColor = colonialColor;
                    }
                    else
                    {
                        if (mapObject.obj.IsHostileCongener)
                            selectionColor = colonialColor;
                        else
                            selectionColor = cylonColor;
                    }
                    var savedColor = GUI.color;
                    GUI.color = selectionColor;
                    GUI.DrawTexture(mapObject.rect.AbsRect, targetSelection);
                    GUI.color = savedColor;
                }
            }
        }

        // The marker is drawn last and outside the Repaint check, so it sits on top of the icons.
        marker.Draw();
    }

    protected abstract void LoadTextures();
    protected abstract float2 CalcScreenPosition(float screenWidth, float screenHeight);

    public override void RecalculateAbsCoords()
    {
        // Root moves first, so the children's absolute rects, recomputed next, follow it.
        root.Position = CalcScreenPosition(Screen.width, Screen.height);
        base.RecalculateAbsCoords();
        foreach (var obj in ships)
            obj.rect.RecalculateAbsCoords();
        foreach (var obj in asteroids)
            obj.rect.RecalculateAbsCoords();
        marker.rect.RecalculateAbsCoords();
    }

    public override bool Contains(float2 point)
    {
        return root.AbsRect.Contains(point.ToV2());
    }

    public void RemoveOldObjects()
    {
        ships.Clear();
        asteroids.Clear();
    }

    /// <summary>
    /// Map icon whose rect is a child of root around a centre point; isTarget and isPartyMember
    /// choose its overlays in Draw.
    /// </summary>
    protected class MapObject
    {
        public MapObject(Rect initialRect, float2 centerPosition, SmartRect parent, AtlasEntry atlasEntry, SpaceObject obj, bool isTarget, bool isPartyMember)
        {
            rect = new SmartRect(initialRect, centerPosition, parent);
            this.atlasEntry = atlasEntry;
            this.obj = obj;
            this.isTarget = isTarget;
            this.isPartyMember = isPartyMember;
        }

        public SmartRect rect;
        public ObjectType type;
        public AtlasEntry atlasEntry;
        public SpaceObject obj;
        public bool isTarget;
        public bool isPartyMember;
    }

    protected class Marker
    {
        public Marker(SmartRect parent, Texture2D texture)
        {
            rect = new SmartRect(new Rect(), float2.zero, parent);

            marker = texture;

            // recalculate the rect, now we know what the texture is
            rect = new SmartRect(new Rect(0, 0, marker.width, marker.height), float2.zero, parent);
        }

        public void Draw()
        {
            // Rotates the GUI matrix around the marker position by orientation*360 degrees, so
            // orientation is a fraction of a full turn (0.25 is 90 degrees); the matrix is then
            // reset to identity, which drops any earlier GUI transform.
            GUIUtility.RotateAroundPivot(orientation * 360, rect.AbsPosition.ToV2());
            GUI.DrawTexture(rect.AbsRect, marker);
            GUI.matrix = Matrix4x4.identity;
        }

        public void SetOrientation(float orientation)
        {
            this.orientation = orientation;
        }

        public void RecalculateAbsCoords()
        {
            rect.RecalculateAbsCoords();
        }

        public SmartRect rect;

        private Texture2D marker;
        private float orientation;
    }

    protected Texture2D backgroundTexture;
    private Color partyColor;
    private Texture2D targetSelection;
    private Texture2D partySelection;
    protected Rect mapObjectSizeRect;
    protected AtlasCache atlasCache;
    protected Texture2D markerTexture;
    protected Marker marker;

    /// <summary>
    /// Starts with every alignment shown.
    /// </summary>
    protected MapAlignmentFilter filter = MapAlignmentFilter.All;
    protected List<MapObject> ships = new List<MapObject>();
    protected List<MapObject> asteroids = new List<MapObject>();

    private Color colonialColor = ColorUtility.MakeColorFrom0To255(122, 163, 238);
    private Color cylonColor = ColorUtility.MakeColorFrom0To255(201, 46, 71);
}
