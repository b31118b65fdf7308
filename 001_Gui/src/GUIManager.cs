using System.Collections;
using System.Collections.Generic;
using Gui.GameItem;
using UnityEngine;

/// <summary>
/// Screen size pair. ==, != and Equals compare only width and height.
/// </summary>
public struct GUIScreenResolution
{
    public const int defaultWidth = 1024;
    public const int defaultHeight = 768;

    public int width;
    public int height;

    public GUIScreenResolution(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Checks the live Screen size, not this instance's fields. Only exactly 1024x768 counts.
    /// </summary>
    public static bool IsDefault()
    {
        return Screen.width == defaultWidth && Screen.height == defaultHeight;
    }

    public override string ToString()
    {
        return string.Format("width:{0}, height:{1}", width, height);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override bool Equals(object o)
    {
        return this == (GUIScreenResolution)o;
    }

    public static bool operator == (GUIScreenResolution lhs, GUIScreenResolution rhs)
    {
        if (lhs.width == rhs.width && lhs.height == rhs.height)
            return true;

        return false;
    }

    public static bool operator !=(GUIScreenResolution lhs, GUIScreenResolution rhs)
    {
        if (lhs.width != rhs.width || lhs.height != rhs.height)
            return true;

        return false;
    }
}

/// <summary>
/// Keeps the old-style panels and updates, draws and finds them in list order. Also tracks whether
/// the pointer is over any interface layer and reacts to resolution changes.
/// </summary>
public class GUIManager
{
    /// <summary>
    /// Panels draw in list order, so later ones draw over earlier ones, and Find returns the first
    /// match.
    /// </summary>
    public System.Collections.Generic.List<IGUIPanel> panels;
    
    public System.Collections.Generic.List<IGUIRenderable> DialogBlockers;

    public Gui.TextureCache TextureCache = new Gui.TextureCache();
    public ResourceLoader ResourceLoader = new ResourceLoader();     

    private GUIScreenResolution resolution;

    private float timeResolutionChanged;

    /// <summary>
    /// Frame in which the hover flag was last set true. It keeps MouseOverAnyOldGuiElementThisFrame
    /// true for that frame even after LateUpdate clears the flag.
    /// </summary>
    private static int _mouseOverAnyUiElementInTick;
    private static bool _mouseOverAnyUiElement;
    
    public GUIManager()
    {
        panels = new List<IGUIPanel>();
        DialogBlockers = new List<IGUIRenderable>();
            
        resolution = new GUIScreenResolution(Screen.width, Screen.height);
    }


    // MOD UI.  This is a quicker/stopgap fix for now.  C# dependency checks may puke on GuiMediator.  Shouldn't kill the game, though.  Just moves all new/mod on MVCS.
    private static GuiMediator guiMediator = null;
    // MOD UI.  Cache it, then hit it.  Call only when necessary (button clicks, etc.)
    public static bool ModalNguiWindowOpened
    {
        get
        {
            // The mediator is fetched once and cached. While it is not registered, the lookup
            // repeats on every access.
            if (guiMediator == null)
            {
                guiMediator = FacadeFactory.GetInstance().FetchView("GuiMediator") as GuiMediator;
            }

            return (guiMediator != null && guiMediator.Manager.IsDrawn());
        }
    }


    /// <summary>
    /// Used to determine if we are hovering over any old UI element.  This should only be true until all UI is converted over and the InfiniBar is removed.
    /// </summary>
    public static bool MouseOverAnyOldGuiElement
    {
        get
        {
            return _mouseOverAnyUiElement;
        }
        // Setting true stamps the current frame. Setting false leaves the stamp, so the per-frame
        // check still reports the hover until the frame ends.
        set
        {
            if (value)
            {
                _mouseOverAnyUiElementInTick = Time.frameCount;
            }
            _mouseOverAnyUiElement = value;
        }
    }

    public static bool MouseOverAnyOldGuiElementThisFrame
    {
        get
        {
            if (guiMediator == null)
            {
                guiMediator = FacadeFactory.GetInstance().FetchView("GuiMediator") as GuiMediator;
            }
            // True if a panel flagged hover during this frame or the NGUI mediator's manager is
            // drawn.
            return _mouseOverAnyUiElementInTick == Time.frameCount || (guiMediator != null && guiMediator.Manager.IsDrawn());
        }
    }
    public static bool MouseOverNguiElement
    {
        get
        {
            return UICamera.hoveredObject != null;
        }
    }

    public static bool MouseOverUguiElement
    {
        get
        {
            // Needs an EventSystem in the scene, because EventSystem.current is null without one.
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }
    }
    /// <summary>
    /// MOD UI.  Global check that consolidates old gui awareness AND ngui awareness.
    /// </summary>
    public static bool MouseOverOldGuiElement
    {
        get
        {
            return MouseOverAnyOldGuiElementThisFrame || MouseOverNguiElement;
        }
    }
    /// <summary>
    /// MOD UI.  New global check that consolidates old gui awareness AND ugui awareness.  Render should respond to this.  Defaults to all three.
    /// </summary>
    public static bool MouseOverAnyGuiElement
    {
        get
        {
            return MouseOverAnyOldGuiElementThisFrame || MouseOverNguiElement || MouseOverUguiElement;
        }
    }

    bool isRendered = true;
    public bool IsRendered
    {
        get
        {
            return isRendered;
        }
        set
        {
            isRendered = value;
        }
    }
    /// <summary>
    /// After a change, checks are skipped for 0.5 s, so a drag-resize sends one notification per
    /// half second rather than one each frame. For example, after a change at t=10.0 the next check
    /// runs after t=10.5.
    /// </summary>
    private void HandleResolutionChanged()
    {
        const float DELAY = 0.5f;// seconds
        if (Time.time - timeResolutionChanged <= DELAY)
            return;

        GUIScreenResolution newResolution = new GUIScreenResolution(Screen.width, Screen.height);
        // Panels recalculate their coordinates before the message goes out, so listeners see
        // updated layouts.
        if (resolution.width != newResolution.width || resolution.height != newResolution.height) // change
        {
            resolution = newResolution;
            NotifyAboutResolutionChanged();
            FacadeFactory.GetInstance().SendMessage(Message.ScreenResolutionChanged, newResolution);
            // The timestamp is set only on a real change, so with no change the comparison runs
            // every frame.
            timeResolutionChanged = Time.time;
        }
    }

    public SystemButtonWindow SystemButtons { 
		get {
			SystemButtonMediator systemBtnMediator = (SystemButtonMediator)FacadeFactory.GetInstance().FetchView("SystemButtonMediator");
			SystemButtonWindow result = systemBtnMediator.SystemButtons;
			return result;
		}
	}

	public CameraModeWindow CameraModeWindow {
		get {
			SpaceCameraMediator spaceCameraMediator = (SpaceCameraMediator)FacadeFactory.GetInstance().FetchView("SpaceCameraMediator");
			CameraModeWindow result = spaceCameraMediator.CameraModeWindow;
			return result;
		}
	}

    public GUIScreenResolution Resolution
    {
        get
        {
            return resolution;
        }
    }
    /**
     * Notify about resolution changed
     * For panel that clamp the absolute coords uses this notify to recalculate recalcclampcoords;
     */
    public void NotifyAboutResolutionChanged()
    {
        foreach (IGUIPanel panel in panels)
        {
            panel.RecalculateAbsCoords();
        }

        ToggleDefaultResolution();
    }
    /// <summary>
    /// Turn on or off panel that only enable at Default resolution 
    /// </summary>
    public void ToggleDefaultResolution()
    {
        // Exactly 1024x768 uses the small chat layout. Any other size uses the normal one.
        GUIScaleState scaleState = GUIScreenResolution.IsDefault()
            ? GUIScaleState.SmallScreen
            : GUIScaleState.NormalScreen;

        GUIChatNew guiChat = Find<GUIChatNew>();
        if (guiChat != null)
            guiChat.Resize(scaleState);
    }

    public void Update()
    {
        HandleResolutionChanged();

        // The index loop rereads Count on each pass, so panels appended during an Update are
        // updated in the same pass.
        for (int i = 0; i < panels.Count; i++) {
            IGUIPanel panel = panels[i];
            if (panel.IsUpdated)
                panel.Update();
        }
    }

    public static bool DebugProfile;

    public void Draw()
    {
        Gui.GuiElementBase.DrawElement.StartFrame();
        foreach (IGUIPanel panel in panels)
        {
            if (panel.IsRendered)
                panel.Draw();
        }

        // Tooltips are drawn after all panels so they appear above them.
        Game.TooltipManager.Draw();

        // hotControl is nonzero while an IMGUI control holds the mouse, for example during a drag.
        // |= only ever sets the flag, so a hover already reported is kept.
        MouseOverAnyOldGuiElement |= (GUIUtility.hotControl != 0); // prevent click on scene object when we still doing something in GUI
    }

    /// <summary>
    /// True while any blocker is rendered. An empty list never blocks.
    /// </summary>
    public bool IsDialogBlocked()
    {
        for (int i = 0; i < DialogBlockers.Count; i++) {
            if (DialogBlockers[i].IsRendered)
                return true;
        }
        return false;
    }


    public T Find<T>() where T : IGUIPanel
    {
        foreach (IGUIPanel panel in panels)
        {
            if (panel is T)
                return (T)panel;
        }
        return default(T);
    }

    public IList<T> FindAll<T>() where T : IGUIPanel
    {
        IList<T> result = new List<T>();
        foreach (IGUIPanel panel in panels)
        {
            if (panel is T)
                result.Add((T)panel);
        }
        return result;
    }

    /// <summary>
        /// Find the panel which match the given type T strictly. ex typeof(T) = GUIPanel, it will find only type GUIPanel,
        /// but type child of GUIPanel will not be found
        /// </summary>
        public T FindStraight<T>() where T : IGUIPanel
        {
            // Returns default(T) when no panel has exactly type T.
            foreach (IGUIPanel panel in panels)
            {
                if (panel.GetType() == typeof(T))
                    return (T)panel;
            }
            return default(T);
        }

        public int FindIndex<T>() where T : IGUIPanel
        {
            // Index of the first panel that is a T, or -1.
            return panels.FindIndex( (IGUIPanel panel) => { return panel is T; });
        }

        public void AddPanel(IGUIPanel panel)
        {
            if (panel == null)
                throw new System.ArgumentException("Panel added to GUIManager is NULL");

            panels.Add(panel);
        }
        public void AddPanel(IGUIPanel panel, int index)
        {
            // An out-of-range index is clamped to 0..Count instead of throwing. For example, 9
            // with 4 panels appends at 4.
            if (index < 0)
                index = 0;
            if (index > panels.Count)
                index = panels.Count;

            panels.Insert(index, panel);
        }

        public void RemovePanel(IGUIPanel panel)
        {
            panels.Remove(panel);
        }


	public void LateUpdate()
	{
		// Cleared at the end of every frame, so hover has to be reported again in each frame's
		// Draw.
		MouseOverAnyOldGuiElement=false;
	}
    
    public bool IsBigWindowShown()
    {
        // Hidden panels are ignored. A visible big window or a drawn NGUI mediator manager counts
        // as shown.
        foreach (IGUIPanel panel in panels)
        {
            if (!panel.IsRendered)
                continue;

            if (panel.IsBigWindow)
                return true;
        }


        // MOD UI.  This is a quicker/stopgap fix for now.  C# dependency checks may puke on GuiMediator.  Shouldn't kill the game, though.  Just moves all new/mod on MVCS.
        if (guiMediator == null)
        {
            guiMediator = FacadeFactory.GetInstance().FetchView("GuiMediator") as GuiMediator;
        }
        if(guiMediator != null && guiMediator.Manager.IsDrawn())
        {
            return true;
        }

        return false;
    }
}
