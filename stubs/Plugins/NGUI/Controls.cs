// Stand-in for NGUI: controls and layout (UIButton, UIPopupList, UIProgressBar, UISlider, UITable,
// UIGrid, UIScrollView, UIAnchor, UICamera, EventDelegate, NGUITools).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        callback?.Invoke();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    public string hoverSprite;
    private Color mDefaultColor = Color.white;
    private bool mEnabled = true;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set { mDefaultColor = value; }
    }

    public string normalSprite
    {
        get { return TargetSprite?.spriteName; }
        set
        {
            if (TargetSprite != null)
            {
                TargetSprite.spriteName = value;
            }
        }
    }

    private UISprite TargetSprite
    {
        get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); }
    }

    /// <summary>
    /// NGUI's isEnabled reads and sets the enabled state of the button's collider and moves the
    /// button to its disabled or normal state. Here it keeps only a flag and sets the widget colour
    /// at once. The collider stays enabled, so UICamera.Click still reaches a button set to false.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            UIWidget w = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
            if (w != null)
            {
                w.color = value ? mDefaultColor : disabledColor;
            }
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue != v)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UISlider : UIProgressBar
{
    public delegate void OnDragFinished();

    /// <summary>
    /// NGUI calls this when a drag on the slider ends; nothing in this stub calls it.
    /// </summary>
    public OnDragFinished onDragFinished;
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

// Places the active children in rows of `columns` (0 = one row), top to bottom.
public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public float cellHeight = 0f;

    public void Reposition()
    {
        float x = 0f, y = 0f, rowHeight = 0f;
        int column = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            UIWidget w = child.GetComponent<UIWidget>();
            float width = w != null ? w.width : 0f;
            float height = w != null ? w.height : cellHeight;
            child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
            x += width + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, height + padding.y * 2f);
            if (columns > 0 && ++column >= columns)
            {
                column = 0;
                x = 0f;
                y -= rowHeight;
                rowHeight = 0f;
            }
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int col = maxPerLine > 0 ? i % maxPerLine : i;
            int row = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, child.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    // Nothing is scrolled, so the view is always at its start.
    public void ResetPosition()
    {
    }
}

/// <summary>
/// In NGUI the anchor keeps its object placed at the chosen side of the container or the screen.
/// Here the fields are only kept and nothing is moved.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    }

    public GameObject container;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 pixelOffset = Vector2.zero;
}

public class UICamera : MonoBehaviour
{
    // No pointer exists, so nothing is ever hovered.
    public static GameObject hoveredObject
    {
        get { return null; }
    }

    // The host's click on an object: NGUI sends OnClick only to an active object whose collider
    // the pointer hits, so an object without an enabled collider gets nothing.
    public static bool Click(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider == null || !collider.enabled || !go.activeInHierarchy)
        {
            return false;
        }
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject("GameObject");
        if (prefab != null)
        {
            go.name = prefab.name;
        }
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            box.size = new Vector3(w.width, w.height, 0f);
        }
        return box;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// NGUI plays the clip through an AudioSource kept with the scene's AudioListener and returns
    /// that source. This stub plays nothing and always returns null.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        return null;
    }
}
