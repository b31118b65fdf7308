/*
 * Help window for the 3D system map that shows localized help entries and the current keyboard
 * hotkeys for focusing your own ship and returning to the overview. Awake localizes the texts and
 * fetches the input binder from the settings data provider. Start hides the window, and
 * OkButtonPressed or ToggleVisibility show or hide it later. OnEnable rereads both hotkeys each
 * time the window becomes visible, so rebinding a key is reflected on the next opening; it relies
 * on Awake having already stored the binder.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMap3DHelpWindowUgui : Window
{
    [SerializeField] private Text headerLabel;
    [SerializeField] private Text okButtonLabel;
    [SerializeField] private GameObject helpItemsRoot;
    [SerializeField] private Text hotkeyFocusShip;
    [SerializeField] private Text hotkeyOverview;

    private InputBinder inputBindings;

    protected override void Awake()
    {
        base.Awake();

        SetLocalizedTexts();

        SettingsDataProvider settingsDataProvider = FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
        inputBindings = settingsDataProvider.InputBinder;
    }

    protected override void Start()
    {
        base.Start();
        // Hides the window after setup, so it starts closed until ToggleVisibility is called.
        CloseWindow();
    }

    private void SetOkButtonText(string text)
    {
        okButtonLabel.text = text;
    }

    private void SetHeaderText(string text)
    {
        headerLabel.text = text;
    }

    private void CloseWindow()
    {
        IsVisible = false;
    }

    public override bool IsBigWindow { get { return true; } }

    protected override bool IsInCombatGui { get { return false; } }

    public void OkButtonPressed()
    {
        CloseWindow();
    }

    public void ToggleVisibility()
    {
        IsVisible = !IsVisible;
    }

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

    private void SetLocalizedTexts()
    {
        SetOkButtonText(Gui.Tools.ParseMessage("%$bgo.common.ok%"));
        SetHeaderText(Gui.Tools.ParseMessage("%$bgo.sector_map.help_window.title%"));

        // Each help entry holds a message key in its text, which is replaced by the parsed string;
        // this happens once, in Awake.
        Text[] helpItems = helpItemsRoot.GetComponentsInChildren<Text>();
        foreach (Text item in helpItems)
        {
            item.text = Gui.Tools.ParseMessage(item.text);
        }
    }

    protected override void OnEnable()
    {
        UpdateHotkeyFocusShip();
        UpdateHotkeyOverview();
    }

    private void UpdateHotkeyFocusShip()
    {
        IInputBinding inputBinding = inputBindings.TryGetBinding(InputDevice.KeyboardMouse, Action.Map3DFocusYourShip);
        hotkeyFocusShip.text = CreateHotkeyString(inputBinding);
    }

    private void UpdateHotkeyOverview()
    {
        IInputBinding inputBinding = inputBindings.TryGetBinding(InputDevice.KeyboardMouse, Action.Map3DBackToOverview);
        hotkeyOverview.text = CreateHotkeyString(inputBinding);
    }

    /// <summary>
    /// A missing binding yields an empty label; otherwise any modifier sits on its own line above
    /// the trigger, e.g. a Shift modifier with F gives "Shift\nF".
    /// </summary>
    private string CreateHotkeyString(IInputBinding inputBinding)
    {
        if (inputBinding == null)
        {
            return string.Empty;
        }

        string modifierHotkey = inputBinding.ModifierAlias;
        // A null or empty modifier alias produces no line break, so only the trigger alias is
        // shown.
        modifierHotkey = string.IsNullOrEmpty(modifierHotkey) ? string.Empty : inputBinding.ModifierAlias + "\n";

        return modifierHotkey + inputBinding.TriggerAlias;
    }
}
