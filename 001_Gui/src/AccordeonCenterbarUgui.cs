/*
 * Lazily creates a single HUD view under the HUD canvas and reports its visibility through the
 * GameObject's active state; it never counts as a big window.
 */
using Gui;
using UnityEngine;

public class AccordeonCenterbarUgui : MonoBehaviour, IGUIRenderable
{
    private static AccordeonCenterbarUgui _instance;
    public static AccordeonCenterbarUgui Instance
    {
        get
        {
            // The first read creates the child and caches it, and later reads return the cached
            // instance.
            return AccordeonCenterbarUgui._instance ?? (AccordeonCenterbarUgui._instance = UguiTools.CreateChild<AccordeonCenterbarUgui>("AccordeonSidebarRight/AccordeonCenterbarUgui", UguiTools.GetCanvas(BsgoCanvas.Hud).transform));
        }
    }

    public bool IsRendered
    {
        get
        {
            return this.gameObject.activeInHierarchy;
        }
        set
        {
            this.gameObject.SetActive(value);
        }
    }

    public bool IsBigWindow { get { return false; } }
}
