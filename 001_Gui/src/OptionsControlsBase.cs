/*
 * Shared base for the controls pages. Awake creates a layout child object on this object's layer,
 * then lets the subclass fill it through InitContent; subclasses set inputBindingUi and
 * InputBindingOptions there and call InitButtonBar. Apply and Undo extend the base behaviour by
 * broadcasting save or revert messages for input bindings. The footer's reset button opens a
 * confirmation dialog whose callback copies defaults for the settings the options panel covers,
 * re-syncs that panel, broadcasts a reset and applies.
 */
using System;
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Gui;
using UnityEngine;

public abstract class OptionsControlsBase : OptionsContent, ILocalizeable
{
    protected InputBindingUi inputBindingUi;
    protected InputBindingOptionsBase InputBindingOptions;
    protected InputBindingFooterButtonBar FooterButtonBar;

    protected TwoOneButtonLayout Layout;

    [SerializeField] protected UILabel tabBtnActivLabel;
    [SerializeField] protected UILabel tabBtnNormalLabel;

    protected abstract void InitContent();

    public void Awake()
    {
        var layoutGo = new GameObject("layout");
        layoutGo.layer = gameObject.layer;
        Layout = layoutGo.AddComponent<TwoOneButtonLayout>();
        PositionUtils.CorrectTransform(gameObject, layoutGo);
        // InitContent runs only after Layout exists, because subclasses attach their prefabs to
        // Layout.ContentArea.
        InitContent();
    }

    public void Start()
    {
    }

    protected void InitButtonBar()
    {
        var objInputBindingFooterButtonBar = (GameObject) Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingFooterButtonBar");
        // The footer goes into the third content area; both subclasses put the binding list and
        // the options panel in the first two.
        var initInputBindingFooterButtonBar = NGUITools.AddChild(Layout.ContentArea[2], objInputBindingFooterButtonBar);
        if (initInputBindingFooterButtonBar == null)
        {
            throw new ArgumentNullException("initInputBindingFooterButtonBar");
        }
        FooterButtonBar = initInputBindingFooterButtonBar.GetComponent<InputBindingFooterButtonBar>();
        // The footer buttons map to Undo, Apply and ResetDialog, so a reset always passes through
        // the confirmation dialog first.
        FooterButtonBar.SetButtonDelegates(Undo, Apply, ResetDialog);
    }

    internal void UpdateBindingButtons(List<IInputBinding> list)
    {
        // inputBindingUi is only set by InitContent, so this check skips the update when it has
        // not been set.
        if (inputBindingUi != null)
        {
            inputBindingUi.UpdateBindingButtons(list);
        }
    }

    public override void UpdateSettings(UserSettings _settings)
    {
        base.UpdateSettings(_settings);
        // Passes the settings field, which the base call has just set to _settings.
        InputBindingOptions.UpdateSettings(settings);
    }

    public override void RestoreDefaultSettings()
    {
        UserSettings defaultSettings = UserSettings.DefaultSettings;
        // Only settings the options panel reports as covered are reset; every other value in the
        // shared settings object stays as it is.
        foreach (var setting in InputBindingOptions.CoveredSettings())
        {
            settings.Set(setting, defaultSettings.Get(setting));
        }
    }

    public override void Apply()
    {
        base.Apply();
        // The save message goes out after the apply delegate has run and changed has been cleared.
        FacadeFactory.GetInstance().SendMessage(Message.SaveInputBindings);
    }

    public override void Undo()
    {
        base.Undo();
        FacadeFactory.GetInstance().SendMessage(Message.RevertInputBindings);
    }

    private void ResetDialog()
    {
        DialogBoxFactoryNgui.CreateResetSettingsDialogBox(Reset);
    }

    /// <summary>
    /// Order matters: defaults are written into settings first, UpdateSettings pushes them to the
    /// options panel, and only then are the reset message and Apply sent.
    /// </summary>
    private void Reset()
    {
        RestoreDefaultSettings();
        UpdateSettings(settings);
        FacadeFactory.GetInstance().SendMessage(Message.ResetInputBindings);
        Apply();
    }

    protected abstract string GetTabText();

    public void InjectSettingDelegates(OnSettingsApply apply, OnSettingsUndo undoSettings)
    {
        // Does the same as the inherited InjectDelegates.
        ApplySettings = apply;
        RevertSettings = undoSettings;
    }

    public void ReloadLanguageData()
    {
        string tabBtnText = GetTabText();
        tabBtnActivLabel.text = tabBtnText;
        tabBtnNormalLabel.text = tabBtnText;
    }
}
