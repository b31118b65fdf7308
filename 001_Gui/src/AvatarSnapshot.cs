/*
 * Renders the local player's avatar once into a 121x165 texture, caches it, and hands it to every
 * callback queued while the render was pending. RequestCharacterPortrait adds the callback to a
 * multicast delegate and, on the first request, builds a root object and faction-specific lights
 * at the origin. It then hooks StartConstructAvatar to the avatar static card's IsLoaded signal,
 * and a timer ticks TryConstructAvatar until the model has loaded. PrepareAvatar attaches the
 * model, OnEverythingIsSetup renders it with an offscreen camera and tears the scene down, and
 * DeploySnapshot fires the queued callbacks. Requests made once the texture is cached are answered
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AvatarSnapshot
{
    /// <summary>
    /// Set by OnEverythingIsSetup; while non-null, requests skip scene setup and receive this
    /// texture directly.
    /// </summary>
    private static Texture2D portraitCached121x165;
    /// <summary>
    /// Instantiated lighting prefab; its lights are enabled only around the render and the object
    /// is destroyed in DeleteSetup.
    /// </summary>
    private static GameObject lightSetup;
    /// <summary>
    /// Read from Game.Me in SetupScene; it drives model creation and the race/sex camera preset.
    /// </summary>
    private static AvatarItems avatarDesc;
    private static Avatar avatar;
    /// <summary>
    /// Root object at the origin that the loaded model is parented under; TriggerSnapshot treats
    /// any child as an already-built avatar.
    /// </summary>
    private static GameObject avatarGo;
    /// <summary>
    /// Random.value is appended once, at static initialization, so every root created in a session
    /// shares this name.
    /// </summary>
    private static readonly string avatarGoName = "AvatarSnapshotGo" + UnityEngine.Random.value;
    /// <summary>
    /// Keeps calling TryConstructAvatar until PrepareAvatar stops and destroys it.
    /// </summary>
    private static Timer avatarConstructTimer;
    /// <summary>
    /// True from the start of a render until DeploySnapshot; requests arriving in between only
    /// queue their callback.
    /// </summary>
    private static bool snapshotPending = false;

    /// <summary>
    /// Starts as a no-op so the delegate is never null when invoked; callbacks are appended with
    /// +=.
    /// </summary>
    private static AvatarSnapshotCallback handler = new AvatarSnapshotCallback((snapshot) =>
    {
        // Make sure always to have a handler, even if there's nothing to be done
        // And to not have to worry about false method invokations
    });

    public static void RequestCharacterPortrait(AvatarSnapshotCallback snapshotCallback)
    {
        // Queued before the pending check, so a request made during a running render is still
        // answered when that render finishes.
        AddSnapshotCallbackHandler(snapshotCallback);

        if (snapshotPending)
        {
            Debug.Log("There's already a snapshot procedure running...");
            return;
        }
        snapshotPending = true;

        if (portraitCached121x165 == null)
        {
            // Asynchronous path: the callback runs later, after the model loads and the render
            // completes.
            SetupScene();
            TriggerSnapshot();
        }
        else
        {
            // Cached path: callbacks run synchronously inside this call.
            DeploySnapshot();
        }
    }

    private static void AddSnapshotCallbackHandler(AvatarSnapshotCallback snapshotCallback)
    {
        handler += snapshotCallback;
    }

    private static void SetupScene()
    {
        avatarDesc = Game.Me.AvatarDesc;

        avatarGo = InitializeAvatarGo();
        avatar = null;
        // Prevent display of native avatarGo when character window is open
        UnityEngine.Camera.main.cullingMask &= ~(1 << Layer);
        // Origin matches where SetupLight places the lights and where MakePortraitSnapshot resets
        // the root.
        Vector3 newPortraitPosition = Vector3.zero;
        avatarGo.transform.position = newPortraitPosition;

        string race = avatarDesc.GetItem(AvatarItem.Race);
        // Any race other than "human" gets the Cylon lighting.
        Faction faction = (race == "human" ? Faction.Colonial : Faction.Cylon);
        SetupLight(faction);
    }

    /// <summary>
    /// The model and the snapshot camera's culling mask both use this layer, so the render sees
    /// only snapshot objects.
    /// </summary>
    private static int Layer
    {
        get
        {
            return Gui.Common.AvatarView.layer;
        }
    }

    private static void DeploySnapshot()
    {
        TriggerAndReleaseHandlers();
        // Cleared only after the handlers have run.
        snapshotPending = false;
    }

    /// <summary>
    /// Each queued callback receives the cached texture exactly once; replacing the delegate
    /// empties the queue for the next request.
    /// </summary>
    private static void TriggerAndReleaseHandlers()
    {
        // hand texture over
        handler((portraitCached121x165));

        // invalidate handler
        handler = new AvatarSnapshotCallback((snapshot) =>
        {
            // Make sure always to have a handler, even if there's nothing to be done
            // And to not have to worry about false method invokations
        });
    }

    private static void SetupLight(Faction faction)
    {
        GameObject lightSetupObject;
        switch (faction)
        {
            case Faction.Colonial:
                lightSetupObject = Resources.Load<GameObject>("Fx/snapshotscene_human");
                break;
            case Faction.Cylon:
                lightSetupObject = Resources.Load<GameObject>("Fx/snapshotscene_cylon");
                break;
            // Unknown factions fall back to the human lighting prefab.
            default:
                lightSetupObject = Resources.Load<GameObject>("Fx/snapshotscene_human");
                Debug.Log("Unknown faction");
                break;
        }
        lightSetup = UnityEngine.Object.Instantiate(lightSetupObject) as GameObject;
        lightSetup.transform.position = Vector3.zero;

        Light[] lights = lightSetup.GetComponentsInChildren<Light>();
        foreach (Light light in lights)
        {
            // Every light in the prefab gets AvatarView's culling mask.
            light.cullingMask = Gui.Common.AvatarView.GetCullingMask();
        }
    }

    private static GameObject InitializeAvatarGo()
    {
        GameObject newAvatarGo = new GameObject(avatarGoName);
        return newAvatarGo;
    }

    private static void TriggerSnapshot()
    {
        if (avatarGo == null)
        {
            Debug.LogWarning("AvatarGo is null.");
            return;
        }
        // A fresh root from SetupScene has no children, so this only stops a second construction
        // onto the same root.
        if (avatarGo.transform.childCount > 0)
        {
            Debug.LogWarning("Avatar already constructed.");
            return;
        }

        //construct avatar if assets are loaded
        StaticCards.Avatar.IsLoaded.AddHandler(new SignalHandler(StartConstructAvatar));
        StaticCards.Avatar.IsLoaded.Set();
    }

    private static void StartConstructAvatar()
    {
        // Each tick goes to TryConstructAvatar; PrepareAvatar stops and destroys this timer.
        avatarConstructTimer = Timer.CreateTimer("avatarConstructTimer", 0.05f, 0.05f, TryConstructAvatar);
    }

    /// <summary>
    /// The first tick creates the avatar; later ticks call avatar.Update until its loadedCallback,
    /// PrepareAvatar, runs.
    /// </summary>
    private static void TryConstructAvatar()
    {
        if (avatar == null)
        {
            try
            {
                // A null result or any exception falls back to a human male avatar.
                avatar = AvatarSelector.Create(avatarDesc) ?? AvatarSelector.Create("human", "male");
            }
            catch
            {
                avatar = AvatarSelector.Create("human", "male");
            }
            avatar.loadedCallback = PrepareAvatar;
        }
        else
        {
            avatar.Update();
        }
    }

    private static void PrepareAvatar()
    {
        AvatarSelector.ClearAvatar(avatar);
        avatar.obj.layer = Layer;
        avatar.obj.transform.parent = avatarGo.transform;
        avatar.obj.transform.localPosition = Vector3.zero;
        // Setting obj.layer does not change children, so the layer is applied recursively to the
        // whole hierarchy.
        SetLayerToAll(avatarGo, Layer);
        // deactivate idle animation in portrait
        var anim = avatar.obj.GetComponentInChildren<Animation>();
        if (anim != null)
        {
            anim.enabled = false;
        }
        // Stopped before rendering so no further TryConstructAvatar ticks run.
        avatarConstructTimer.StopTiming();
        UnityEngine.Object.DestroyImmediate(avatarConstructTimer);
        OnEverythingIsSetup();
    }

    /// <summary>
    /// Depth-first: sets the object's layer, then recurses into each child.
    /// </summary>
    private static void SetLayerToAll(GameObject obj, int layer)
    {
        obj.layer = layer;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetLayerToAll(obj.transform.GetChild(i).gameObject, layer);
        }
    }

    private static void DeleteSetup()
    {
        if (avatarGo != null)
        {
            UnityEngine.Object.Destroy(avatarGo);
            avatarGo = null;
        }

        // Object.Destroy is deferred to the end of the frame.
        UnityEngine.Object.Destroy(lightSetup);
    }

    #region Offscreen camera and rendering

    private static void OnEverythingIsSetup()
    {
        // Rendered before DeleteSetup because the render needs the root and the lights still
        // alive.
        portraitCached121x165 = MakePortraitSnapshot(121, 165);
        DeleteSetup();

        DeploySnapshot();
    }

    private static Texture2D MakePortraitSnapshot(int width, int height)
    {
        if (avatarGo != null)
        {
            avatarGo.transform.position = Vector3.zero;
        }

        string race = avatarDesc.GetItem(AvatarItem.Race);
        Vector3 snapshotCamPosition;
        Quaternion snapshotCamRotation;
        // Non-human races share one preset; humans whose sex is not "female" get the male preset.
        switch (race)
        {
            case "human":
                string sex = avatarDesc.GetItem(AvatarItem.Sex);
                if (sex == "female")
                {
                    snapshotCamPosition = new Vector3(0.045f, 1.424f, 0.333f);
                    snapshotCamRotation = Quaternion.Euler(0f, -167.39f, 0f);
                }
                else
                {
                    snapshotCamPosition = new Vector3(0.072f, 1.54f, 0.4f);
                    snapshotCamRotation = Quaternion.Euler(0f, -170.86f, 0f);
                }
                break;
            default:
                snapshotCamPosition = new Vector3(0.1f, 1.85f, 0.58f);
                snapshotCamRotation = Quaternion.Euler(0f, -170.06f, 0f);
                break;
        }

        GameObject snapshotCamGo = new GameObject("SnapshotCam");
        snapshotCamGo.transform.rotation = snapshotCamRotation;
        snapshotCamGo.transform.position = snapshotCamPosition;
        Camera snapshotCam = snapshotCamGo.AddComponent<Camera>();
        snapshotCam.clearFlags = CameraClearFlags.SolidColor;
        // White times zero is (0,0,0,0); the RGB24 texture keeps only the black.
        snapshotCam.backgroundColor = UnityEngine.Color.white * 0f;
        snapshotCam.farClipPlane = 50000;
        snapshotCam.depth = 3;
        snapshotCam.cullingMask = 1 << Layer; // Layer for AvatarGo and lights is Common/AvatarView
        // Disabled so it renders only on the explicit Render call below.
        snapshotCam.enabled = false;
        snapshotCam.nearClipPlane = 0.01f;
        snapshotCam.renderingPath = RenderingPath.Forward;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        Camera camera = snapshotCam;
        // Every enabled scene light is switched off for the render and re-enabled afterwards, so
        // only the snapshot prefab's lights reach the avatar.
        UnityEngine.Light[] allLightsOfScene = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Light)) as UnityEngine.Light[];
        List<UnityEngine.Light> enabledLights = allLightsOfScene.Where(light => light.enabled).ToList();
        foreach (UnityEngine.Light light in enabledLights)
        {
            light.enabled = false;
        }
        ToggleSnapshotLights(on: true);

        // 24-bit depth buffer with 8x multisampling.
        RenderTexture rt = new RenderTexture(width, height, 24);
        rt.antiAliasing = 8;
        camera.targetTexture = rt;
        camera.Render();

        // ReadPixels copies from RenderTexture.active, so rt must be active before reading.
        RenderTexture.active = rt;

        ToggleSnapshotLights(on: false);

        Rect r = new Rect(0, 0, width, height);
        tex.ReadPixels(r, 0, 0);
        tex.Apply();

        // Reset before destroying the temporary camera and render texture, so later rendering
        // isn't left pointing at rt.
        camera.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.DestroyImmediate(snapshotCamGo);
        UnityEngine.Object.DestroyImmediate(rt);

        foreach (UnityEngine.Light light in enabledLights)
        {
            light.enabled = true;
        }

        return tex;
    }

    /// <summary>
    /// Looks up the prefab's lights each call and sets them all on or off.
    /// </summary>
    private static void ToggleSnapshotLights(bool on)
    {
        Light[] lightsInLightSetup = lightSetup.GetComponentsInChildren<Light>();
        foreach (Light light in lightsInLightSetup)
        {
            light.enabled = on;
        }
    }

    #endregion

}
