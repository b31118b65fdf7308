/*
 * Map legend window that translates its header and key labels once, when it is created, and then
 * starts hidden. ToggleVisibility shows or hides it by activating or deactivating its game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMap3DLegendUgui : Window
{
    [SerializeField]
    private Text headerLabel;

    [SerializeField]
    private GameObject keysRoot;

    private SystemMap3DManager systemMap3DManager;

    protected override void Awake()
    {
        base.Awake();
        SetLocalizedTexts();
    }

    protected override void Start()
    {
        base.Start();
        // Closing in Start, after the base setup, means the legend is hidden until the player
        // toggles it.
        CloseWindow();
    }

    private void SetHeaderText(string text)
    {
        headerLabel.text = text;
    }

    private void CloseWindow()
    {
        IsVisible = false;
    }

    public override bool IsBigWindow
    {
        get
        {
            return true;
        }
    }

    protected override bool IsInCombatGui
    {
        get
        {
            return false;
        }
    }

    #region Open/Close/Toggle

    public void ToggleVisibility()
    {
        IsVisible = !IsVisible;
    }

    /// <summary>
    /// Visibility is the object's own active flag, so hiding the legend also stops its scripts.
    /// </summary>
    private bool IsVisible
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

    #endregion

    #region LocalizedTexts

    private void SetLocalizedTexts()
    {
        SetHeaderText(Gui.Tools.ParseMessage("%$bgo.sector_map.map_legend.title%"));

        // Each label's text is treated as a message key and replaced with its translation. This
        // works only once, so it runs in Awake only.
        Text[] keyLabels = keysRoot.GetComponentsInChildren<Text>();

        foreach (Text keyLabel in keyLabels)
        {
            keyLabel.text = Gui.Tools.ParseMessage(keyLabel.text);
        }
    }

    #endregion
}
