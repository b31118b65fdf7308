using UnityEngine;

/// <summary>
/// Shares the NGUI side of the interface with the mediators: the root with its window manager,
/// and the hook object under which the windows and the dialog elements are placed.
/// </summary>
public class GuiDataProvider : IDataProvider
{
    public const string NAME = "GuiDataProvider";

    public readonly GameObject uiHook;

    public GuiDataProvider(NguiMvcRoot mvcRoot, GameObject uiHook)
    {
        MvcRoot = mvcRoot;
        this.uiHook = uiHook;
    }

    public NguiMvcRoot MvcRoot { get; private set; }

    // Puts a window made from its prefab under the hook; it stays closed until it is opened.
    public void AddWindow(WindowWidget window)
    {
        PositionUtils.CorrectTransform(uiHook, window.gameObject);
        window.gameObject.SetActive(false);
    }
}
