/*
 * Applies graphics settings and player state changes to space objects already in the scene,
 * reacting to the messages it subscribes to when attached. Setting messages carry a bool that is
 * written into static flags on the rendering classes. Matching live objects are then found with
 * FindObjectsOfType and rebuilt or reloaded. Waypoint and cloak messages carry a KeyValuePair of
 * object and flag. The cloak case plays the ship's stealth animation and sound through PlayAnim
 * and toggles its engines on a timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpaceObjectMediator : Bigpoint.Core.Mvc.View.View<Message>
{
    public const string NAME = "SpaceObjectMediator";

    public SpaceObjectMediator() : base("SpaceObjectMediator")
    { }

    /// <summary>
    /// Subscribes to the six message ids handled in ReceiveMessage; any other id falls through the
    /// switch with no effect.
    /// </summary>
    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.SettingChangedHighResModels);
        AddMessageInterest(Message.SettingChangedUseProceduralTextures);
        AddMessageInterest(Message.SettingChangedShowShipSkins);
        AddMessageInterest(Message.SettingChangedShowModules);
        AddMessageInterest(Message.PlayerChangedCloakStatus);
        AddMessageInterest(Message.TargetWaypointStatusChanged);       
    }

    public override void ReceiveMessage(Bigpoint.Core.Mvc.Messaging.IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.SettingChangedHighResModels:
                // message.Data is cast directly, so a payload of another type throws
                // InvalidCastException.
                UpdateModelQuality((bool)message.Data);
                break;
            case Message.SettingChangedUseProceduralTextures:
                ToggleProceduralTextures((bool)message.Data);
                break;
            case Message.SettingChangedShowShipSkins:
                ToggleShipSkins((bool)message.Data);
                break;
            case Message.SettingChangedShowModules:
                ToggleModules((bool)message.Data);
                break;
            case Message.TargetWaypointStatusChanged:
                {
                    KeyValuePair<ISpaceEntity, bool> entityStatus = (KeyValuePair<ISpaceEntity, bool>)message.Data;
                    ISpaceEntity entity = entityStatus.Key;
                    bool status = entityStatus.Value;

                    // Only BsgoTrigger entities carry a waypoint flag; other entity types are
                    // ignored.
                    BsgoTrigger bsgoTrigger = entity as BsgoTrigger;
                    if (bsgoTrigger != null)
                    {
                        bsgoTrigger.IsActiveWaypoint = status;
                    }
                }
                break;
            case Message.PlayerChangedCloakStatus:
                {
                    KeyValuePair<SpaceObject, bool> spaceObjectStatus = (KeyValuePair<SpaceObject, bool>)message.Data;

                    SpaceObject so = spaceObjectStatus.Key;
                    bool PlayerCloakStatus = spaceObjectStatus.Value;

                    // A true status plays StealthDisengage and a false status plays StealthEngage;
                    // PlayAnim reads so.Model without a null check.
                    PlayAnim(so, PlayerCloakStatus ? ShipAnimType.StealthDisengage : ShipAnimType.StealthEngage);

                    bool enginesEnabled = !PlayerCloakStatus;
                    // Engines are switched off at once (delay 0) when the status is true, and
                    // switched back on after 2 seconds when it is false.
                    float delay = enginesEnabled ? 2f : 0f;

                    Timer.CreateTimer("ToggleEngines", delay, 0f, a =>
                    {
                        // The model can be gone by the time the timer fires, so the toggle is
                        // skipped when Model is null.
                        if (so.Model != null)
                        {
                            so.ToggleEngines(enginesEnabled);
                        }
                    }, true, true);
                }
                break;
        }
    }

    private void UpdateModelQuality(bool highResModels)
    {
        // Both root script types get the inverted setting: highResModels false sets ForceLowRes
        // true on each.
        RootScript.ForceLowRes = CutsceneRootScript.ForceLowRes = !highResModels;
        foreach (var rootScript in Object.FindObjectsOfType<RootScript>())
        {
            // Every RootScript found is rebuilt so existing models are constructed again after the
            // flag change.
            rootScript.Construct();
        }
    }

    private void ToggleModules(bool show)
    {
        Modules.ShowModules = show;
        Modules[] modules = Object.FindObjectsOfType<Modules>();
        foreach (var module in modules)
        {
            // .SpaceObject is null in load screen missions (Operation Pincer)
            if(module.SpaceObject == null || module.SpaceObject.IsMe) continue;

            if (show)
            {
                module.EnableModules();
            }
            else
            {
                module.RemoveModules();
            }
        }
    }

    private void ToggleShipSkins(bool use)
    {
        // Both static flags are set before any reload below runs.
        ShipSkinSubstance.ShowShipSkins = ShipSkin.ShowShipSkins = use;

        // reload skin for any active ship (not preview)
        Body[] ships = Object.FindObjectsOfType(typeof(Body)) as Body[];
        foreach (var ship in ships)
        {
            // Bodies with no ActiveRenderer are skipped.
            if (ship.ActiveRenderer == null) continue;
            ship.ReloadSkin();
        }

        // same for multibody game objects
        MultiBody[] multiBodies = Object.FindObjectsOfType<MultiBody>();
        foreach (var multiBody in multiBodies)
        {
            if (multiBody.ActiveRenderers == null) continue;
            multiBody.ReloadSkin();
        }

        // ships with a model skin installed are reconstructed so their model matches the skin setting
        var rootScripts = Object.FindObjectsOfType<RootScript>();
        foreach (var rootScript in rootScripts)
        {
            // Only ships with a model skin installed are rebuilt; other RootScripts keep their
            // current model.
            if (rootScript.SpaceObject is Ship && ((Ship) rootScript.SpaceObject).HasModelSkinInstalled)
                rootScript.Construct();
        }
    }

    private void ToggleProceduralTextures(bool use)
    {
        // Unlike ToggleShipSkins, no RootScript is reconstructed here; only the skins on Body and
        // MultiBody objects are reloaded.
        ShipSkinSubstance.UseProceduralTextures = use;

        // reload skin for any active ship (not preview)
        Body[] ships = Object.FindObjectsOfType<Body>();
        foreach (var ship in ships)
        {
            if (ship.ActiveRenderer == null) continue;
            ship.ReloadSkin();
        }

        // same for multibody game objects
        MultiBody[] multiBodies = Object.FindObjectsOfType<MultiBody>();
        foreach (var multiBody in multiBodies)
        {
            if (multiBody.ActiveRenderers == null) continue;
            multiBody.ReloadSkin();
        }
    }

    private void PlayAnim(SpaceObject spaceObject, ShipAnimType animType)
    {
        // Searches the whole model hierarchy, so every ShipAnims child and every ShipAnim entry of
        // the requested type is played; a model with none plays nothing.
        ShipAnims[] shipAnims = spaceObject.Model.GetComponentsInChildren<ShipAnims>();
        foreach (ShipAnims anim in shipAnims)
        {
            foreach (ShipAnim currAnim in anim.Animations)
            {
                if (currAnim.AnimType == animType)
                {
                    Animation a = anim.GetComponent<Animation>();
                    // A missing Animation component or clip is logged as an error and that entry
                    // is skipped, without throwing.
                    if (a == null)
                    {
                        Debug.LogError("Failed playing anim of type: " + currAnim.AnimType + ". " + anim.gameObject.name + " has no Animation Component!");
                    }
                    else if (a.GetClip(currAnim.AnimClip.name) == null)
                    {
                        Debug.LogError("Failed playing anim " + currAnim.AnimClip.name + ". ClipName not defined in " + anim.gameObject.name + "'s Animation Component!");
                    }
                    else
                    {
                        string clipName = currAnim.AnimClip.name;
                        AnimationState state = a.GetComponent<Animation>()[currAnim.AnimClip.name];
                        // The stored speed may already be negative from an earlier reverse play,
                        // so its absolute value is taken before the sign is applied. For example,
                        // speed -1 with ReverseAnim false becomes 1, and with ReverseAnim true it
                        // stays -1.
                        var speed = Mathf.Abs(state.speed);
                        state.speed = speed * (currAnim.ReverseAnim ? -1 : 1);
                        // Reverse playback starts from the end (normalized time 1) and forward
                        // playback from the start (0).
                        state.normalizedTime = currAnim.ReverseAnim ? 1 : 0;
                        a.Play(clipName);

                        AudioSource audioSource = anim.GetComponent<AudioSource>();
                        if (audioSource == null)
                        {
                            // An AudioSource is added on first use and reused afterwards;
                            // spatialBlend 1 makes it fully 3D.
                            audioSource = anim.gameObject.AddComponent<AudioSource>();
                            audioSource.spatialBlend = 1f;
                        }
                        audioSource.clip = currAnim.AnimSound;
                        audioSource.volume = currAnim.AnimSoundVolume;
                        audioSource.minDistance = 10;
                        // The clip, volume and a minimum distance of 10 are reassigned on every
                        // play, so the sound of the last played animation replaces any previous
                        // clip.
                        audioSource.Play();
                    }
                }
            }
        }
    }
}
