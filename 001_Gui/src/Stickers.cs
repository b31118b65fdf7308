/*
 * Applies the ship's first sticker binding to its sticker decal spots each time the model is set
 * or switched. It then shows or hides those decals as the single LOD level changes.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Switches stickers LOD mode on/off
/// </summary>
public class Stickers : SingleLODListener {

    private DecalSpot[] stickerSpots;

    private Ship ship;

    /// <summary>
    /// Remembers the last LOD switch so SetupStickers can reapply it to newly built spots.
    /// </summary>
    private bool isLodActive;

    protected override void ModelSetOrSwitched ()
    {
        base.ModelSetOrSwitched();
        this.SetupStickers();
    }

    void SetupStickers()
    {
        this.ship = this.SpaceObject as Ship;
        if(ship == null)
            Debug.LogError("Stickers have to be attached to Ship");
        if(this.SpaceObject.GetSpotsOfType(SpotType.Sticker) == null)
        {
            Debug.LogError("StickerSpots are null");
            return;
        }
        // Each sticker spot is cast to DecalSpot; a spot of another type would throw here.
        this.stickerSpots = Array.ConvertAll(this.SpaceObject.GetSpotsOfType(SpotType.Sticker), input => (DecalSpot)input);
        if(ship.Bindings.StickerBindings.Count > 0)
        {
            var stickerManager = new StickerManager(this.stickerSpots, this.SpaceObject.Faction);
            stickerManager.ApplyBindingAll(ship.Bindings.StickerBindings[0]);
        }
        this.OnSwitched(this.isLodActive);
    }

    protected override void OnSwitched(bool value)
    {
        this.isLodActive = value;
        // Before setup only the state is recorded; SetupStickers applies it later.
        if(this.stickerSpots == null)
            return;
        foreach(var decal in this.stickerSpots)
        {
            if(value)
                decal.Show();
            else
                decal.Hide();
        }
    }
}
