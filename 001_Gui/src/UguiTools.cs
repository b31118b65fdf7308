/*
 * Static helpers for the uGUI layer: building and toggling a fixed set of persistent canvases,
 * creating UI objects from prefabs, wiring event triggers, measuring screen rectangles, expanding
 * highlight tags and cutting item icons from an atlas. CreateCanvases must run before GetCanvas,
 * GetAllCanvases, EnableCanvas or EnableAllCanvases, because those read the dictionary it fills; a
 * second call only logs a warning. Canvases and the event system are instantiated from Resources
 * prefabs and marked DontDestroyOnLoad, so they survive scene loads and are held in static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public static class UguiTools
{
    /// <summary>
    /// Unity's built-in UI layer index, assigned by CreateBasicUiObject.
    /// </summary>
    public const int LayerUI = 5;

    const int ATLAS_ITEMS_PER_ROW = 10;  // of standard item atlas
    /// <summary>
    /// Pixel size of one atlas cell; GetSpriteForCard steps across the atlas in these units.
    /// </summary>
    const int ATLAS_ITEM_WIDTH = 40;
    const int ATLAS_ITEM_HEIGHT = 35;

    /// <summary>
    /// Filled lazily by GetEventSystem; Unity's overloaded null check also treats a destroyed
    /// object as null, so the next call creates a fresh one.
    /// </summary>
    static EventSystem eventSystemCached = null;

    /// <summary>
    /// Null until CreateCanvases runs, so any lookup before then throws a NullReferenceException.
    /// </summary>
    static Dictionary<BsgoCanvas, Canvas> canvases;

    /// <summary>
    /// Wraps the action in a new entry for the given event type and appends it, so repeated calls
    /// stack listeners rather than replace them.
    /// </summary>
    public static void AddEventTrigger(EventTrigger eventTrigger, UnityAction<BaseEventData> action, EventTriggerType triggerType)
    {
        var triggerEvent = new EventTrigger.TriggerEvent();
        triggerEvent.AddListener(action);
        var trigger = new EventTrigger.Entry { callback = triggerEvent, eventID = triggerType };
        eventTrigger.triggers.Add(trigger);
    }

    public static Canvas[] GetAllCanvases()
    {
        return canvases.Values.ToArray();
    }

    public static void CreateCanvases()
    {
        if (canvases != null)
        {
            Debug.LogWarning("CreateCanvases(): uGUI Canvases have already been created.");
            return;
        }

        canvases = new Dictionary<BsgoCanvas, Canvas>();

        canvases.Add(BsgoCanvas.Hub, Create2DCanvas("Canvas2D (Hub)"));
        // Higher sortingOrder draws on top: Windows at Int16.MaxValue (32767) sits above Hud at
        // 16000, which sits above every canvas left at 0.
        canvases.Add(BsgoCanvas.Hud, Create2DCanvas("Canvas2D (Hud)", 16000));
        canvases.Add(BsgoCanvas.HudIndicators, Create2DCanvas("Canvas2D (HudIndicators)"));
        canvases.Add(BsgoCanvas.CharacterMenu, Create2DCanvas("Canvas2D (CharacterMenu)"));
        canvases.Add(BsgoCanvas.Windows, Create2DCanvas("Canvas2D (Windows)", Int16.MaxValue));
        canvases.Add(BsgoCanvas.SystemMapCanvas2D, Create2DCanvas("Canvas2D (SystemMapCanvas2D)"));
        canvases.Add(BsgoCanvas.SystemMapCanvas3D, Create3DCanvas("Canvas3D (SystemMapCanvas3D)"));
        canvases.Add(BsgoCanvas.Banner, Create2DCanvas("Canvas2D (Banner)"));

        // Turns off pixel snapping on the indicators canvas alone; the other canvases keep the
        // prefab's setting.
        canvases[BsgoCanvas.HudIndicators].pixelPerfect = false;
    }

    /// <summary>
    /// Instantiates the overlay prefab, renames it and keeps it across scene loads; sortingOrder
    /// defaults to 0.
    /// </summary>
    static Canvas Create2DCanvas(string name, short sortingOrder = 0)
    {
        var prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/uGUI 2D Canvas (Overlay)");
        var obj = UnityEngine.Object.Instantiate<GameObject>(prefab);
        obj.name = name;
        GameObject.DontDestroyOnLoad(obj);

        Canvas canvas = obj.GetComponent<Canvas>();
        canvas.sortingOrder = sortingOrder;

        return canvas;
    }

    static Canvas Create3DCanvas(string name)
    {
        var prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/uGUI 3D Canvas");
        var obj = UnityEngine.Object.Instantiate<GameObject>(prefab);
        obj.name = name;
        GameObject.DontDestroyOnLoad(obj);

        return obj.GetComponent<Canvas>();
    }

    /// <summary>
    /// A canvas kind that CreateCanvases did not add throws KeyNotFoundException.
    /// </summary>
    public static Canvas GetCanvas(BsgoCanvas bsgoCanvas)
    {
        return canvases[bsgoCanvas];
    }

    public static EventSystem GetEventSystem()
    {
        if (eventSystemCached == null)
        {
            var prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/uGUI EventSystem");
            var obj = UnityEngine.Object.Instantiate<GameObject>(prefab);
            obj.name = "uGUI EventSystem";
            GameObject.DontDestroyOnLoad(obj);
            eventSystemCached = obj.GetComponent<EventSystem>();
        }

        return eventSystemCached;
    }

    public static void EnableAllCanvases(bool enable)
    {
        foreach (var pair in canvases)
        {
            EnableCanvas(pair.Key, enable);
        }
    }

    public static void EnableCanvas(BsgoCanvas bsgoCanvas, bool enable)
    {
        // Unity's null check catches a canvas destroyed after creation, but a key that was never
        // added still throws.
        if (canvases[bsgoCanvas] == null)
        {
            Debug.Log("EnableCanvas(" + bsgoCanvas + ", " + enable + ") failed. Already destroyed?");
            return;
        }
        canvases[bsgoCanvas].enabled = enable;
    }

    /// <summary>
    /// worldPositionStays false keeps the prefab's local position, rotation and scale under the new
    /// parent, which RectTransform layouts depend on.
    /// </summary>
    public static GameObject CreateChild(GameObject childPrototype, Transform parent)
    {
        var child = UnityEngine.Object.Instantiate<GameObject>(childPrototype);
        child.transform.SetParent(parent, false);
        return child;
    }

    public static GameObject CreateChild(string prefabFilename, Transform parent)
    {
        // Prefab names are relative to Paths.Ui.Prefabs inside a Resources folder.
        GameObject prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/" + prefabFilename);
        return CreateChild(prefab, parent);
    }

    public static T CreateChild<T>(string prefabFilename, Transform parent) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/" + prefabFilename);
        return CreateChild<T>(prefab, parent);
    }

    public static T CreateChild<T>(GameObject childPrototype, Transform parent) where T : Component
    {
        GameObject child = CreateChild(childPrototype, parent);
        T component = child.GetComponent<T>();
        child.transform.SetParent(parent, false);
        return component;
    }

    /// <summary>
    /// Builds an empty UI object named after T's full type name and adds a new T to it.
    /// </summary>
    public static T CreateChild<T>(Transform parent) where T : Component
    {
        var rectTransform = CreateBasicUiObject(typeof(T).ToString(), parent);
        var go = rectTransform.gameObject;
        T component = go.AddComponent<T>();
        return component;
    }

    /// <summary>
    /// SetParent here keeps world position, and a null parent leaves the object at scene root;
    /// scale is reset to one after the RectTransform replaces the plain Transform.
    /// </summary>
    public static RectTransform CreateBasicUiObject(string name, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.layer = LayerUI;
        obj.transform.SetParent(parent);

        RectTransform rectTransform = obj.AddComponent<RectTransform>();
        rectTransform.localScale = Vector3.one;

        return rectTransform;
    }

	// This is here because using a tag hard-coded to a certain color makes little sense and
	// may cause problems if designers want to change the teal color.
    public static void ApplyHighlightColorTag(ref string inputString)
    {
        var col = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
        var hexRGB = Gui.Tools.ColorToHexRGB(col);
        // For example, if the scheme's TEXT_SPECIAL color yields 00FFFF,
        // "<highlight>x</highlight>" becomes "<color=#00FFFF>x</color>".
        inputString = inputString
            .Replace("<highlight>", "<color=#" + hexRGB + ">")
            .Replace("</highlight>", "</color>");
    }

    public static Rect GetScreenRect(RectTransform rectTransform, Canvas canvas)
    {
        var corners = new Vector3[4];
        var viewPoints = new Vector3[2];

        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
        // so index 1 is the top-left corner and index 3 the bottom-right.
        rectTransform.GetWorldCorners(corners);

        // Camera and world space canvases project through their worldCamera; overlay canvases need
        // a null camera for WorldToScreenPoint.
        if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace)
        {
            viewPoints[0] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[1]);
            viewPoints[1] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[3]);
        }
        else
        {
            viewPoints[0] = RectTransformUtility.WorldToScreenPoint(null, corners[1]);
            viewPoints[1] = RectTransformUtility.WorldToScreenPoint(null, corners[3]);
        }

        // There is a difference in coordinate system:
        // Unity: Origin bottom left, positive y from bottom to top
        // Gui: Origin top left, positive y from top to bottom
        viewPoints[0].y = Screen.height - viewPoints[0].y;
        viewPoints[1].y = Screen.height - viewPoints[1].y;

        // Example: on a 1080-pixel-high screen, a top edge at y 800 and a bottom edge at y 700
        // become 280 and 380, giving a rect at y 280 with height 100.
        return new Rect(viewPoints[0], viewPoints[1] - viewPoints[0]);
    }

    /// <summary>
    /// Returns false for non-pointer events and for right or middle clicks.
    /// </summary>
    public static bool IsMouseLeftBtnEvent(BaseEventData baseEventData)
    {
        var pointerEventData = baseEventData as PointerEventData;
        return pointerEventData != null && pointerEventData.button == PointerEventData.InputButton.Left;
    }

    /// <summary>
    /// Returns a new texture with mipmaps updated by Apply(true) and leaves the input unchanged.
    /// </summary>
    public static Texture2D MakeGrayscaleTex2D(Texture2D inputTex)
    {
        //new texture size
        var newTex = new Texture2D(inputTex.width, inputTex.height);
        Color32[] c = inputTex.GetPixels32();

        //loop through each x and y pixel
        for (int x = 0; x < inputTex.width; x++)
        {
            for (int y = 0; y < inputTex.height; y++)
            {
                //get the color from the old image
                Color32 color = c[x + (y * inputTex.width)];
                int value = ((256 * 256 + color.r) * 256 + color.b) * 256 + color.g;
                int tmp = value;
                int g = tmp % 256;
                tmp = (int)Mathf.FloorToInt(tmp / 256);
                int b = tmp % 256;
                tmp = (int)Mathf.FloorToInt(tmp / 256);
                int r = tmp % 256;
                // Rec. 709 luma weights are applied to channels scaled to 0..1. Alpha is forced to
                // 1, so transparent pixels become opaque gray.
                float l = 0.2126f * r / 255.0f + 0.7152f * (g / 255.0f) + 0.0722f * (b / 255.0f);
                var col = new Color(l, l, l, 1);
                //set the new pixel
                newTex.SetPixel(x, y, col);
              }
        }

        newTex.Apply(true);

        return newTex;
    }

    public static Sprite GetSpriteForCard(ShipItem item)
    {
        return GetSpriteForCard(item.ItemGUICard);
    }

    /// <summary>
    /// Each call creates a new Sprite with a centered pivot; nothing here caches the result.
    /// </summary>
    public static Sprite GetSpriteForCard(GUICard guiCard)
    {
        Texture2D atlas = ResourceLoader.Load<Texture2D>(guiCard.GUIAtlasTexturePath);
        int index = guiCard.FrameIndex;

        // Sprite rects are measured from the atlas bottom with y at the cell's lower edge, so
        // index 0 gives y atlas.height - 35, the topmost cell. For example, index 23 gives row 3
        // and column 3, a cell at x 120 and y atlas.height - 105.
        int row = index / ATLAS_ITEMS_PER_ROW + 1;  // leave one extra empty row in atlas
        int col = index % ATLAS_ITEMS_PER_ROW;
        Rect rect = new Rect(col * ATLAS_ITEM_WIDTH, atlas.height - row * ATLAS_ITEM_HEIGHT, ATLAS_ITEM_WIDTH, ATLAS_ITEM_HEIGHT);

        return Sprite.Create(atlas, rect, Vector2.one * 0.5f);
    }

    /// <summary>
    /// Makes a sprite that covers the whole texture, with a centered pivot.
    /// </summary>
    public static Sprite GetSpriteForSingleTextzre(Texture2D tex)
    {
        Rect rect = new Rect(0, 0, tex.width, tex.height);
        return Sprite.Create(tex, rect, Vector2.one * 0.5f);
    }
}
