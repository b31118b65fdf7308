/*
 * Shows a grid under the 3D system map, places a marker where the mouse ray hits it, and turns a
 * right-click on the grid into a move order for the player's ship. Create builds the view on the
 * 3D map canvas and Initialize must run before it does anything, because LateUpdate returns early
 * while no manager is set. Each LateUpdate raycasts once, and the marker display and the click
 * handling both use that single result. TransitionToMap fades the grid's images and texts in, and
 * TransitionToGame simply deactivates the view.
 */
using UnityEngine;


/// <summary>
/// Provides the helper 3d grid, for better navigation.
/// </summary>
public class SystemMap3DGridView : MonoBehaviour, ISystemMap3DView
{

    [SerializeField] private SystemMap3DGrid grid;
    [SerializeField] private GameObject gridMarker;    // the marker is uesd to indicate the position of the cursor on the grid

    private SystemMap3DManager systemMap3DManager;

    private int gridLayer;

    /// <summary>
    /// Instantiates the view from the named resource path as a child of the 3D map canvas, then
    /// initializes it with the manager.
    /// </summary>
    public static SystemMap3DGridView Create(SystemMap3DManager systemMap3DManager)
    {
        SystemMap3DGridView gridView = UguiTools.CreateChild<SystemMap3DGridView>(
            "SystemMap3D/SystemMap3DGridView",
            UguiTools.GetCanvas(BsgoCanvas.SystemMapCanvas3D).transform);
        gridView.Initialize(systemMap3DManager);
        return gridView;
    }

    public void Initialize(SystemMap3DManager systemMap3DManager)
    {
        this.systemMap3DManager = systemMap3DManager;
        // Only colliders on this layer are considered by the raycast in GetMouseOnGridPosition.
        gridLayer = LayerMask.NameToLayer("Ignore Raycast");

        grid.transform.position = Vector3.zero;
        // The marker becomes a child of the grid; passing false keeps its local transform instead
        // of preserving its world position.
        gridMarker.transform.SetParent(grid.gameObject.transform, false);
    }

    private void LateUpdate()
    {
        if (systemMap3DManager == null)
        {
            return;
        }

        Vector3? mouseOnGridPosition = GetMouseOnGridPosition();

        ShowMousePositionOnGrid(mouseOnGridPosition);
        ProcessMouseInput(mouseOnGridPosition);
    }

    public void SetDiameter(float gridDiameter)
    {
        grid.transform.localScale = new Vector3(gridDiameter, gridDiameter, 1);
    }

    private Vector3? GetMouseOnGridPosition()
    {
        // While an entity icon is hovered, null is returned, which hides the marker and makes
        // right-clicks ignore the grid.
        if (systemMap3DManager.IconView.MouseIsHoveringEntity)
        {
            return null;
        }

        Camera camera = systemMap3DManager.CameraView.MapCamera;
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);

        Debug.DrawLine(ray.origin, ray.direction * 20000, Color.red);

        // This is used for the move-command.
        // The point where the raycast view hits the grid determines where the ship moves to.
        RaycastHit[] hits = Physics.RaycastAll(ray, float.MaxValue, (1 << gridLayer));
        // The first hit in the returned array that carries a SystemMap3DGrid component is taken;
        // hits on other objects on the same layer are skipped.
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject.GetComponent<SystemMap3DGrid>() != null)
            {
                gridMarker.transform.position = hit.point;
                return hit.point;
            }
        }

        return null;
    }

    private void ShowMousePositionOnGrid(Vector3? mouseOnGridPosition)
    {
        gridMarker.SetActive(mouseOnGridPosition.HasValue);

        if (mouseOnGridPosition.HasValue)
        {
            gridMarker.transform.position = mouseOnGridPosition.Value;
        }
    }

    private void ProcessMouseInput(Vector3? mouseOnGridPosition)
    {
        // Mouse button 1 is the right button, and it acts only on the frame it is pressed.
        if (Input.GetMouseButtonDown(1) && mouseOnGridPosition.HasValue)
        {
            Vector3 clickPosition = mouseOnGridPosition.Value;

            // Stopping first makes a repeated click restart the marker animation from its
            // beginning.
            gridMarker.GetComponent<Animation>().Stop();
            gridMarker.GetComponent<Animation>().Play("GridMarkerAnim");

            SpaceLevel level = SpaceLevel.GetLevel();
            // Move receives the offset from the ship to the click, not the click point itself: a
            // ship at (100,0,0) and a click at (150,0,20) give (50,0,20).
            level.ShipControls.Move(clickPosition - Game.Me.Ship.Position);
        }
    }

    public void TransitionToMap(SystemMap3D.TransitionMode transitionMode)
    {
        Color invisible = new Color(1, 1, 1, 0);     // Alpha 0 
        // Tweens from transparent white to the scheme's faction color over one second, recolouring
        // every Image and Text under the grid on each tween update.
        Color visible = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);

        // Activating the view first ensures the grid's children are active while the tween runs.
        IsRendered = true;
        LeanTween
            .value(grid.gameObject, invisible, visible, 1)
            .setOnUpdate((Color val) =>
                {
                    UnityEngine.UI.Image[] objectsWithImageElement = grid.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>();
                    foreach (UnityEngine.UI.Image imageContainer in objectsWithImageElement)
                    {
                        imageContainer.color = val;
                    }

                    UnityEngine.UI.Text[] objectsWithTextElement = grid.gameObject.GetComponentsInChildren<UnityEngine.UI.Text>();
                    foreach (UnityEngine.UI.Text textContainer in objectsWithTextElement)
                    {
                        textContainer.color = val;
                    }
                });
    }

    public void TransitionToGame(SystemMap3D.TransitionMode transitionMode)
    {
        IsRendered = false;
    }

    public void OnTransitionToGameFinished()
    {
    }

    public void ApplySetting(UserSetting setting, object data)
    {
    }

    public void Destroy()
    {
        DestroyGrid();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Visibility is the GameObject's own active flag, so TransitionToGame also stops LateUpdate.
    /// </summary>
    public bool IsRendered
    {
        get
        {
            return gameObject.activeSelf;
        }

        set
        {
            gameObject.SetActive(value);
        }
    }

    private void DestroyGrid()
    {
        // Destroy receives the SystemMap3DGrid component reference, so Unity removes that
        // component.
        GameObject.Destroy(grid);
    }
}
