/*
 * Manages one clickable icon on the 3D sector map. It spawns child sprites from a prefab, keeps
 * some of them facing the camera direction and scaled to a constant screen size, and reacts to
 * hover, click, double-click and right-click. An owner calls UpdateOrientationAndSize each frame
 * with the camera rotation, and that call walks the billboard and size-invariant arrays that the
 * Add methods fill. The selection, hover, party and waypoint flags add or remove extra child
 * sprites. OnEnable and OnDisable add and remove the fade Animation components and the sphere
 * collider that Unity's mouse messages need, and Show fades the children in or out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using UnityEngine;

// ReSharper disable once CheckNamespace
public class SystemMap3DMapIcon : MonoBehaviour
{
    /// <summary>
    /// Extra multiplier on the click collider radius in UpdateInvariantSizes, on top of the
    /// on-screen size; 1 leaves the radius unchanged.
    /// </summary>
    [UsedImplicitly]
    public float ManualColliderScaling = 1;

    /// <summary>
    /// Each callback starts as an empty delegate, so the mouse handlers below can invoke it without
    /// a null check.
    /// </summary>
    public Gui.AnonymousDelegate OnMouseEntered = delegate { };
    public Gui.AnonymousDelegate OnMouseLeft = delegate { };
    public Gui.AnonymousDelegate OnMouseClicked = delegate { };
    public Gui.AnonymousDelegate OnMouseDoubleClicked = delegate { };

    /// <summary>
    /// Created in OnEnable and destroyed in OnDisable, so it is absent while the icon is inactive;
    /// its radius follows the icon's screen size each update.
    /// </summary>
    private SphereCollider clickCollider;

    /// <summary>
    /// Both arrays start empty rather than null, so the per-frame loops need no check. Register and
    /// unregister replace each array with a fresh copy and never edit it in place.
    /// </summary>
    private Transform[] invariantSizeChildren = new Transform[0];
    private Transform[] billboardChildren = new Transform[0];

    private Transform myTransform;
    /// <summary>
    /// Read from the prefab asset in Awake and used only to fetch sprite references.
    /// </summary>
    private SystemMap3DMapIconLinker iconLinker;
    /// <summary>
    /// Holds a combination of BracketState flags; zero means there should be no bracket sprite.
    /// </summary>
    private BracketState _bracketStates;

    private SpriteRenderer _bracketSpriteRenderer;

    private SpriteRenderer _partyMemberSpriteRenderer;
    private SpriteRenderer _waypointSpriteRenderer;

    /// <summary>
    /// Kept so that a pending delayed deactivation can be stopped by Show.
    /// </summary>
    private IEnumerator deactivationCoroutine;

    /// <summary>
    /// Time.time of the previous click, compared in OnMouseDown to detect a double click.
    /// </summary>
    private float lastClickTime;

    private string _debugName;

    private bool _isSelected;

    private bool _isPartyMember;

    private bool _isWaypoint;

    /// <summary>
    /// Selecting also forces the icon visible. Deselecting only clears the Selected flag and leaves
    /// the icon shown. The setter acts on every assignment, even when the value does not change.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }

        set
        {
            _isSelected = value;
            if (_isSelected)
            {
                Show(true);
                SetBracketState(BracketState.Selected);
            }
            else
            {
                UnsetBracketState(BracketState.Selected);
            }
        }
    }

    public bool IsPartyMember
    {
        get
        {
            return _isPartyMember;
        }

        set
        {
            // The icon is added or removed only on a real change, so assigning true twice never
            // creates a second party marker.
            var stateChanged = _isPartyMember != value;

            _isPartyMember = value;
            if (stateChanged && _isPartyMember)
            {
                AddPartyMemberIcon();
            }

            if (stateChanged && !_isPartyMember)
            {
                RemovePartyMemberIcon();
            }
        }
    }
    
    public bool IsWaypoint
    {
        get
        {
            return _isWaypoint;
        }

        set
        {
            // Uses the same change guard as IsPartyMember, so repeated true assignments keep a
            // single waypoint sprite.
            var stateChanged = _isWaypoint != value;
            _isWaypoint = value;

            if (stateChanged && _isWaypoint)
            {
                AddWaypointIcon();
            }

            if (stateChanged && !_isWaypoint)
            {
                RemoveWaypointIcon();
            }
        }
    }

    /// <summary>
    /// Screen-size factor for size-invariant children. A child one unit tall spans about 768 ×
    /// Scale pixels at any distance or resolution, so the default 0.1 gives about 77 pixels.
    /// Changing it triggers a cache refresh.
    /// </summary>
    public float Scale = 0.1f;

    /// <summary>
    /// Flags let hover and selection be held at once; Selected | Hovered is 3.
    /// </summary>
    [Flags]
    private enum BracketState
    {
        Selected = 1,
        Hovered = 2
    }

    /// <summary>
    /// These values are rebuilt by UpdateVariables only when Scale or the active camera changes.
    /// cachedScale starts equal to Scale's default, so the first refresh comes from the camera
    /// check.
    /// </summary>
    private float cachedScale = 0.1f,
                  cachedFov = 1f,
                  cachedSizeFactor,
                  cachedParentScale,
                  cachedParentScaleInv;

    private Camera cachedCamera;
    private Transform cachedCameraTransform;

    private void Awake()
    {
        // Takes the component straight from the loaded prefab asset without instantiating it.
        iconLinker = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DMapIconLinker")
                              .GetComponent<SystemMap3DMapIconLinker>();

        // While no flag is set and no bracket exists, this call changes nothing.
        UpdateBracket();

        // Cached because the size calculation reads this position every frame.
        myTransform = transform;
    }

    private void Start()
    {
        // The name is stored so the destroyed-object error can still report it.
        _debugName = name;
    }

    private bool _gameObjectDestroyedErrorDetected;

    public void UpdateOrientationAndSize(Quaternion cameraRotation)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so an
        // icon that was destroyed but is still referenced returns here.
        if (this == null)
        {
            return;
        }

        if (gameObject == null)
        {
            // Only the first detection logs and throws; later calls return silently.
            if (_gameObjectDestroyedErrorDetected == false)
            {
                Debug.LogError("SystemMap3DMapIcon: GameObject is null. Name:  " + _debugName);
                _gameObjectDestroyedErrorDetected = true;
                throw new Exception("SystemMap3DMapIcon: GameObject is null. Name:  " + _debugName);
            }
            return;
        }

        // Inactive icons, including icons that Show has deactivated, skip both the billboard and
        // the size work.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        UpdateBillboards(cameraRotation);
        UpdateInvariantSizes();
    }

    #region add sprites

    private SpriteRenderer AddSpriteBase(Sprite sprite)
    {
        // Every sprite is a new instance of one shared prefab, parented with zero offset, identity
        // rotation and unit scale, and put on this icon's layer.
        var go = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DMapIconSprite");
        go = Instantiate(go) as GameObject;

        go.name = "MapIcon - " + sprite.name;

        go.transform.parent = gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = gameObject.layer;

        // The prefab must carry a SpriteRenderer; callers keep the returned renderer to remove the
        // child later.
        var spriteRenderer = go.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;

        return spriteRenderer;
    }

    public SpriteRenderer AddSizeInvariantSprite(Sprite sprite, bool isBillboard = true)
    {
        // No size is set here, because UpdateInvariantSizes overwrites this child's scale every
        // frame.
        var spriteRenderer = AddSpriteBase(sprite);

        RegisterInvariantSizeSprite(spriteRenderer.transform);

        if (isBillboard)
        {
            RegisterBillboard(spriteRenderer.transform);
        }

        return spriteRenderer;
    }

    public SpriteRenderer AddSprite(Sprite sprite, float width, bool isBillboard = true)
    {
        var spriteRenderer = AddSpriteBase(sprite);
        // Scales the sprite so its world width equals width when the sprite spans its whole
        // texture. For example, a 128-pixel texture at 100 pixels per unit is 1.28 units wide
        // natively; with width 2 the scale is 2 × 100 / 128 = 1.5625, giving 2 units.
        spriteRenderer.transform.localScale = width * Vector3.one * (sprite.pixelsPerUnit / sprite.texture.width);

        if (isBillboard)
        {
            RegisterBillboard(spriteRenderer.transform);
        }

        return spriteRenderer;
    }

    #endregion

    #region remove sprites

    private void RemoveSpriteChild(Transform child)
    {
        // Unregisters before destroying so the update loops never touch a destroyed transform;
        // unregistering from an array the child was never in leaves that array's contents
        // unchanged.
        UnregisterBillboard(child);
        UnregisterInvariantSizeSprite(child);
        Destroy(child.gameObject);
    }

    #endregion

    #region transform management

    // Size management

    private void RegisterInvariantSizeSprite(Transform billboard)
    {
        // Copies into a list, appends, and converts back, so the array read by the update loop is
        // swapped as a whole.
        invariantSizeChildren = new List<Transform>(invariantSizeChildren) {billboard.transform}.ToArray();
    }

    private void UnregisterInvariantSizeSprite(Transform invariantSizeSprite)
    {
        var list = new List<Transform>(invariantSizeChildren);
        // Removes only the first matching entry.
        list.Remove(invariantSizeSprite);
        invariantSizeChildren = list.ToArray();
    }

    // Billboard management

    private void RegisterBillboard(Transform billboard)
    {
        billboardChildren = new List<Transform>(billboardChildren) {billboard.transform}.ToArray();
    }

    private void UnregisterBillboard(Transform billboard)
    {
        var list = new List<Transform>(billboardChildren);
        list.Remove(billboard);
        billboardChildren = list.ToArray();
    }

    #endregion

    #region show/hide icon

    private void StartDelayedDeactivation(float delay)
    {
        // The enumerator is stored so StopDelayedDeactivation can stop this particular run.
        deactivationCoroutine = DelayedDeactivationRoutine(delay);
        StartCoroutine(deactivationCoroutine);
    }    
    
    private void StopDelayedDeactivation()
    {
        // The stop is attempted only while the icon is active; Unity halts coroutines when an
        // object deactivates anyway.
        if (gameObject.activeInHierarchy && deactivationCoroutine != null)
        {
            StopCoroutine(deactivationCoroutine);
        }
    }

    private IEnumerator DelayedDeactivationRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
        // _isShown is set to false again after the object is switched off at the end of the fade.
        _isShown = false;
    }
    
    /// <summary>
    /// Null until the first Show call, so the first call never returns early, whichever value it
    /// receives.
    /// </summary>
    private bool? _isShown;

    public void Show(bool show)
    {
        if (show == _isShown)
        {
            return;
        }

        // Cancels a pending deactivation, so showing the icon during a fade-out keeps it active.
        StopDelayedDeactivation();

        var animSpeed = 1f;

        if (show)
        {
            _isShown = true;
            gameObject.SetActive(true);
            animSpeed = 1f;
        }
        else if (gameObject.activeInHierarchy)
        {
            _isShown = false;
            StartDelayedDeactivation(1f);
            // A speed of -4 plays the fade clip backwards from its end at four times speed; the
            // object is deactivated one second later.
            animSpeed = -4f;
        }

        var animations = GetComponentsInChildren<Animation>();
        foreach (var animation in animations)
        {
            animation.enabled = true;
            // Looks up the clip's state by the shared name registered in AddFadeAnimComponents.
            var anim = animation.GetComponent<Animation>()[fadeClipName];

            // Only the reverse case jumps to the end of the clip before playing.
            if (animSpeed < 1f)
            {
                anim.normalizedTime = 1f;
            }

            anim.speed = animSpeed;
            animation.Play(fadeClipName);
        }
    }

    private string fadeClipName = "UiMapIconFadeIn";

    private void AddFadeAnimComponents()
    {
        // Only renderers that exist at this moment get an Animation; sprites added later get none
        // from this pass.
        var renderers = GetComponentsInChildren<SpriteRenderer>();

        foreach (var spriteRenderer in renderers)
        {
            var animation = spriteRenderer.gameObject.AddComponent<Animation>();

            /* 	!!!CAUTION: hidden assumption!!!
                Clipnames are not passed to fade animation method in certainly context,
                therefore clipname is used as a static constant here
            */
            var clip = (AnimationClip)Resources.Load(Paths.Ui.Prefabs + "/SystemMap3D/Anims/UiMapIconFadeIn");
            // If the clip does not load, the Animation is left without the clip.
            if (clip != null) animation.AddClip(clip, fadeClipName);
        }
    }

    private void RemoveFadeAnimComponents()
    {
        //include inactive gos, as stuff may be removed in the moment the camera is turned off
        var renderers = GetComponentsInChildren<SpriteRenderer>(true);

        foreach (var spriteRenderer in renderers)
        {
            var animation = spriteRenderer.gameObject.GetComponent<Animation>();
            // Removes the Animation added on enable, so the next enable does not stack a second
            // one on the same sprite.
            Destroy(animation);
        }
    }

    #endregion

    #region Player status

    private void AddWaypointIcon()
    {
        _waypointSpriteRenderer = AddSizeInvariantSprite(iconLinker.WaypointIcon, true);
    }

    private void RemoveWaypointIcon()
    {
        if (_waypointSpriteRenderer == null)
        {
            return;
        }

        RemoveSpriteChild(_waypointSpriteRenderer.transform);
    }

    private void AddPartyMemberIcon()
    {
        _partyMemberSpriteRenderer = AddSizeInvariantSprite(iconLinker.PartyMarker, true);

        // The marker is tinted by the local player's faction.
        _partyMemberSpriteRenderer.color = Game.Me.Faction == Faction.Colonial
                                               ? TargetColorsLegacyBrackets.colonialPartyColor
                                               : TargetColorsLegacyBrackets.cylonPartyColor;
    }

    private void RemovePartyMemberIcon()
    {
        if (_partyMemberSpriteRenderer == null)
        {
            return;
        }

        RemoveSpriteChild(_partyMemberSpriteRenderer.transform);
    }

    #endregion

    #region bracket state handling

    private void SetBracketState(BracketState bracketState)
    {
        // Bitwise OR adds the flag; with Hovered (2) already set, adding Selected gives 3.
        _bracketStates |= bracketState;
        UpdateBracket();
    }

    private void UnsetBracketState(BracketState bracketState)
    {
        // Clears only the given bits; from 3, unsetting Hovered leaves 1.
        _bracketStates &= ~bracketState;
        UpdateBracket();
    }

    private void UnsetAllBracketStates()
    {
        _bracketStates = 0;
        UpdateBracket();
    }

    private void UpdateBracket()
    {
        // With no flags set, the bracket sprite is destroyed and nothing else happens.
        if (_bracketStates == 0)
        {
            if (_bracketSpriteRenderer != null)
            {
                RemoveSpriteChild(_bracketSpriteRenderer.transform);
            }
            return;
        }

        // While the icon is inactive, the flags stay recorded but no sprite is built; OnEnable
        // calls UpdateBracket again.
        if (!gameObject.activeInHierarchy)
        {
            // can be executed on inactive gameobject in editor
            return;
        }

        var select = iconLinker.MapObjectsNPCs[9];
        // Selected takes priority, so hovering over a selected icon keeps the selected bracket.
        if (HasBracketState(BracketState.Selected))
        {
            select = iconLinker.BracketSpriteSelected;
        }
        else if (HasBracketState(BracketState.Hovered))
        {
            select = iconLinker.BracketSpriteHover;
        }

        // An existing bracket is reused and only its sprite is swapped, so state changes never
        // stack brackets.
        if (_bracketSpriteRenderer == null)
        {
            _bracketSpriteRenderer = AddSizeInvariantSprite(select, true);
            var anim = _bracketSpriteRenderer.GetComponent<Animation>();
            if (anim != null)
            {
                // An Animation on the new bracket is disabled until Show re-enables every child
                // Animation.
                anim.enabled = false;
            }
        }
        else
        {
            _bracketSpriteRenderer.sprite = select;
        }
    }

    private bool HasBracketState(BracketState bracketState)
    {
        // True only when every bit of the argument is set.
        return (_bracketStates & bracketState) == bracketState;
    }

    #endregion

    #region click collider

    private void CreateCollider()
    {
        clickCollider = gameObject.AddComponent<SphereCollider>();
        // Starting radius only; UpdateInvariantSizes rescales it to the current screen size.
        clickCollider.radius = 0.13f;
    }

    private void DestroyCollider()
    {
        if (clickCollider != null)
        {
            Destroy(clickCollider);
        }
    }

    #endregion

    #region Events

    // Event handling

    private void OnEnable()
    {
        // Fade components are added before UpdateBracket runs, so a bracket created by that call
        // gets no Animation from this pass.
        AddFadeAnimComponents();

        // The collider is what makes Unity send the OnMouse messages handled below.
        CreateCollider();

        UpdateBracket();
    }

    private void OnDisable()
    {
        RemoveFadeAnimComponents();

        DestroyCollider();

        // Only Hovered is cleared; Selected survives so the bracket is rebuilt on the next enable.
        UnsetBracketState(BracketState.Hovered);
    }

    private void OnMouseEnter()
    {
        SetBracketState(BracketState.Hovered);
        OnMouseEntered();
    }

    private void OnMouseExit()
    {
        UnsetBracketState(BracketState.Hovered);
        OnMouseLeft();
    }

    private void OnMouseDown()
    {
        OnMouseClicked();
        // Each click also fires OnMouseClicked. For example, clicks at 10.0 s and 10.3 s make the
        // second one a double click, and a third click at 10.6 s counts as a double click as well.
        if (Time.time - lastClickTime < 0.5f)
        {
            OnMouseDoubleClicked();
        }

        lastClickTime = Time.time;
    }

    private void OnMouseOver()
    {
        // Button 1 is the right mouse button. The ship is moved by the offset from its own
        // position to the icon's world position.
        if (Input.GetMouseButtonDown(1))
        {
            var target = gameObject.transform.position;
            var spaceLevel = SpaceLevel.GetLevel();
            spaceLevel.ShipControls.Move(target - Game.Me.Ship.Position);
        }
    }

    #endregion

    #region Updating

    private void UpdateBillboards(Quaternion rotation)
    {
        // Each billboard copies the camera rotation instead of looking at the camera, so every
        // billboard faces the same way as the view.
        for (var i = 0; i < billboardChildren.Length; i++)
        {
            billboardChildren[i].rotation = rotation;
        }
    }

    private void UpdateInvariantSizes()
    {
        
        // This is 0 without a space level or camera switcher, which collapses every size-invariant
        // child to zero scale.
        var percievedRealSize = GetInvariantSizeScale();

        for (var i = 0; i < invariantSizeChildren.Length; i++)
        {
            var invariantSizeChild = invariantSizeChildren[i];
            // Writes are skipped when the scale differs by no more than 0.0001.
            if (Math.Abs(invariantSizeChild.localScale.x - percievedRealSize) > 0.0001f)
            {
                invariantSizeChild.localScale = percievedRealSize * Vector3.one;
            }
            
        }

        if (clickCollider != null)
        {
            // The radius is rewritten only when it is off by more than 5%. For example, with a
            // size of 2 and scaling 1, sizeFactor is 0.1, so a radius of 0.097 is kept.
            var sizeFactor = percievedRealSize * 0.05f * ManualColliderScaling;
            if (Mathf.Abs(1 - clickCollider.radius / sizeFactor) > 0.05f)
            {
                clickCollider.radius = sizeFactor;
            }
        }
    }

    private float GetInvariantSizeScale()
    {
        if (SpaceLevel.GetLevel() == null || SpaceLevel.GetLevel().cameraSwitcher == null)
        {
            // no SpaceLevel
            // no CameraSwitcher
            return 0;
        }

        var currentCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();

        // cachedCamera starts null, so the first call that finds an active camera refreshes the
        // cache.
        if (Math.Abs(Scale - cachedScale) > 1e-07f)
        {
            UpdateVariables();
        }

        if (cachedCamera != currentCamera)
        {
            UpdateVariables();
        }

        // calculates a scale factor so that a sprite with said factor will have the same size on the screen area from sprite to camera as it would on the screen area of a unity unit

        var distance = Vector3.Distance(cachedCameraTransform.position, myTransform.position);

        // Example: a 60° field of view on a 768-pixel-high screen with Scale 0.1 gives a factor of
        // about 0.1155; at distance 100 that is 11.55, and a world scale of 2 turns it into about
        // 5.77.
        var percievedSizeScale = cachedSizeFactor*distance;

        // Dividing by the icon's own world scale cancels the scale that its children inherit from
        // it.
        var realSize = percievedSizeScale*cachedParentScaleInv;

        return realSize;
    }

    private void UpdateVariables()
    {
        cachedScale = Scale;

        cachedCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
        cachedCameraTransform = cachedCamera.transform;

        // Converts the field of view from degrees to radians.
        cachedFov = Mathf.PI / (180 / cachedCamera.fieldOfView);
        // 2·tan(fov/2) is the view height per unit of distance; the 768 / Screen.height and Scale
        // terms keep a one-unit child at 768 × Scale pixels tall.
        cachedSizeFactor = 2 * Mathf.Tan(cachedFov / 2) * (768f / Screen.height) * Scale;

        // Read only on refresh, so a later change in the icon's world scale takes effect only
        // after Scale or the camera changes.
        cachedParentScale = transform.lossyScale.x;
        cachedParentScaleInv = 1f / cachedParentScale;
    }

    #endregion
}
