/*
 * Holds the single bottom-right HUD sidebar view. It is created lazily under the HUD canvas and
 * exposes inspector references to its special-offer button, assignment list and sector-event
 * areas. Visibility is the GameObject's active state.
 */
using Gui;
using UnityEngine;

/// <summary>
/// This view controls the components in the HUD's bottom right sidebar.
/// </summary>
public class AccordeonSidebarRightUgui : MonoBehaviour, IGUIRenderable
{
	private static AccordeonSidebarRightUgui _instance;
    public static AccordeonSidebarRightUgui Instance
    {
        get
        {
            // Created from the named resource on the first access, and the cached instance is
            // returned after that.
            if (AccordeonSidebarRightUgui._instance == null)
            {
                AccordeonSidebarRightUgui._instance = UguiTools.CreateChild<AccordeonSidebarRightUgui>("AccordeonSidebarRight/AccordeonSidebarRightUgui", UguiTools.GetCanvas(BsgoCanvas.Hud).transform);
            }
            return AccordeonSidebarRightUgui._instance;
        }
    }

    /// <summary>
    /// These references are assigned in the inspector.
    /// </summary>
    [SerializeField]
    public GameObject SpecialOfferButton;
    [SerializeField]
    public GameObject AssignmentListRoot;    
    [SerializeField]
    public GameObject SectorEventsRoot;

    public bool IsRendered
    {
        get
        {
            // Uses activeInHierarchy, so this also reads false when a parent is inactive, even
            // right after the setter has set it to true.
            return this.gameObject.activeInHierarchy;
        }
        set
        {
            this.gameObject.SetActive(value);
        }
    }

    public bool IsBigWindow { get { return false; } }
}
