/*
 * Tracks the RoomObject under the mouse, calling CaptureObject and EndCaptureObject as it changes,
 * and lets a right click run it. Each frame Update casts a ray from the main camera through the
 * cursor and sorts the hits by distance. It takes the first hit that carries a RoomObject within
 * 150 units of this component's object. Only one object is held in targetObject at a time, and
 * OnMouseDown acts on that same state.
 */
using UnityEngine;

/// <summary>
/// Пытается "подцепить" объект - холлограмму, под указателем мышки и спрятать его  (через RoomObject).
/// </summary>
public class CameraDetector : MonoBehaviour, InputListener
{
    private const float DISTANCE_TO_RAYCAST = 150;

    #region Партнеры
    private RoomObject targetObject;
    private bool isActive = true;

    #region InputListener properties
    /// <summary>
    /// Turning the listener off ends any capture and forgets the object, so nothing stays captured
    /// while input is ignored.
    /// </summary>
    public bool IsActive
    {
        get { return isActive; }
        set
        {
            isActive = value;
            if (!value && targetObject != null)
            {
                targetObject.EndCaptureObject();
                targetObject = null;
            }
        }
    }
    #endregion

    #endregion

    #region Функции
    public void Update()
    {
        if (!IsActive)
        {
            return;
        }

        // While a big window is shown, the capture is ended and the frame is skipped without
        // clearing targetObject.
        if (targetObject != null && Game.GUIManager.IsBigWindowShown())
        {
            targetObject.EndCaptureObject();
            return;
        }

        RoomObject _targetObject = null;

        // No raycast is made while the mouse is over GUI or a modal window is open; this counts as
        // no object under the cursor.
        if (!GUIManager.MouseOverAnyGuiElement && !GUIManager.ModalNguiWindowOpened)
        {
            _targetObject = RaycastRoomObject(Input.mousePosition);
        }

        // Three transitions follow: a new capture, a switch that ends the old capture before
        // capturing the new object, and a release. Finding the same object as last frame changes
        // nothing.
        if (_targetObject != null && targetObject == null)
        {
            _targetObject.CaptureObject();
            targetObject = _targetObject;
        }
        else if (_targetObject != null && targetObject != null && _targetObject != targetObject)
        {
            targetObject.EndCaptureObject();
            _targetObject.CaptureObject();
            targetObject = _targetObject;
        }
        else if (_targetObject == null && targetObject != null)
        {
            targetObject.EndCaptureObject();
            targetObject = null;
        }
    }

    /// <summary>
    /// Returns the nearest hit with a RoomObject whose own position is within 150 units of this
    /// object. Hits that are too far are passed over in favour of later entries, and null comes
    /// back when none qualify.
    /// </summary>
    private RoomObject RaycastRoomObject(Vector3 mousePos)
    {
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        var hits = Physics.RaycastAll(ray);

        if (hits != null)
        {
            hits = SortRhs(hits, transform.position);

            foreach (var hit in hits)
            {
                RoomObject t = hit.transform.GetComponent<RoomObject>();

                if (t != null && Vector3.Distance(t.transform.position, transform.position) <= DISTANCE_TO_RAYCAST)
                {
                    return t;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// In-place bubble sort of hits by ascending distance from basePoint to each hit point, since
    /// RaycastAll returns hits in no guaranteed order.
    /// </summary>
    private RaycastHit[] SortRhs(RaycastHit[] rhs, Vector3 basePoint)
    {
        for (int i = 0; i < rhs.Length; i++)
        {
            for (int j = rhs.Length - 1; j > i; j--)
            {

                if (Vector3.Distance(rhs[j - 1].point, basePoint) > Vector3.Distance(rhs[j].point, basePoint))
                {
                    RaycastHit tmp = rhs[j - 1];
                    rhs[j - 1] = rhs[j];
                    rhs[j] = tmp;
                }
            }
        }
        return rhs;
    }
    #endregion

    #region InputListener inteface implimentation
    /// <summary>
    /// A right click on a captured object runs its behaviour and consumes the click, unless a big
    /// window is open.
    /// </summary>
    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey == KeyCode.Mouse1 && targetObject != null && !Game.GUIManager.IsBigWindowShown())
        {
            targetObject.RunBehaviour();
            return true;
        }
        return false;
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public void OnMouseMove(float2 mousePosition)
    {
    }

    public bool OnMouseScrollDown()
    {
        return false;
    }

    public bool OnMouseScrollUp()
    {
        return false;
    }

    /// <summary>
    /// Mouse and joystick-axis input follow IsActive, while keyboard input is never requested.
    /// </summary>
    public bool HandleMouseInput
    {
        get { return isActive; }
    }

    public bool HandleKeyboardInput
    {
        get { return false; }
    }

    public bool HandleJoystickAxesInput
    {
        get { return isActive; }
    }

    public bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        return false;
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        return false;
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta,
        bool isAxisInverted)
    {
        return false;
    }

    public KeyCode[] HandledKeys
    {
        get
        {
            return new KeyCode[]
            {
                KeyCode.Mouse1
            };
        }
    }
    #endregion
}
