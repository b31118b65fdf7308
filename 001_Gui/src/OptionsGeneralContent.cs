/*
 * General options page. Awake creates a layout child and fills four content areas: the messages,
 * misc and sound panels, then the footer bar. Each panel reports changes through ChangeSetting,
 * and UpdateSettings re-initializes all three from the given settings. A reset passes through a
 * confirmation dialog; then each panel writes its defaults into the settings, the panels are
 * refreshed and the result is applied.
 */
using System;
using Gui;
using UnityEngine;

public class OptionsGeneralContent : OptionsContent
{
    private SettingsGeneralMessages generalMessages;
    private SettingsGeneralMisc generalMisc;
    private SettingsGeneralSound generalSound;

    private OneTwoOptionsLayout layout;
    private InputBindingFooterButtonBar footerButtonBar;

    public void Awake()
    {
        var layoutGo = new GameObject("layout");
        // The layout is parented here and set to local origin and unit scale so it lines up with
        // this page.
        layoutGo.transform.parent = transform;
        layoutGo.transform.localPosition = Vector3.zero;
        layoutGo.transform.localScale = Vector3.one;
        layoutGo.layer = gameObject.layer;
        layout = layoutGo.AddComponent<OneTwoOptionsLayout>();
        // InitContent needs layout, whose content areas are the parents for each prefab.
        InitContent();
    }

    public override void UpdateSettings(UserSettings settings)
    {
        base.UpdateSettings(settings);
        // The panels are created in Awake, so UpdateSettings has to run after it.
        generalMessages.Init(settings);
        generalMisc.Init(settings);
        generalSound.Init(settings);
    }

    private void InitContent()
    {
        var generalMessagesPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/general/SettingsGeneralMessages");
        GameObject MessagesGo = NGUITools.AddChild(layout.ContentArea[0], generalMessagesPfb);
        if (MessagesGo == null)
        {
            throw new ArgumentNullException("Settings messages object failed to load");
        }

        generalMessages = MessagesGo.GetComponent<SettingsGeneralMessages>();
        if (generalMessages == null)
        {
            Debug.LogError("General Messages was not found");
        }
        // Each panel calls ChangeSetting, which writes into this page's settings and sets changed.
        generalMessages.OnSettingChanged = ChangeSetting;

        var generalMiscPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/general/SettingsGeneralMisc");
        GameObject MiscGo = NGUITools.AddChild(layout.ContentArea[1], generalMiscPfb);
        if (MiscGo == null)
        {
            throw new ArgumentNullException("Settings misc object failed to load");
        }

        generalMisc = MiscGo.GetComponent<SettingsGeneralMisc>();
        generalMisc.OnSettingChanged = ChangeSetting;

        var generalSoundPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/general/SettingsGeneralSound");
        GameObject SoundGo = NGUITools.AddChild(layout.ContentArea[2], generalSoundPfb);
        if (SoundGo == null)
        {
            throw new ArgumentNullException("Settings Sound object failed to load");
        }

        generalSound = SoundGo.GetComponent<SettingsGeneralSound>();
        generalSound.OnSettingChanged = ChangeSetting;

        var InputBindingFooterButtonBarPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingFooterButtonBar");
        // The footer sits in the fourth area, after the three panels.
        GameObject InputBindingFooterButtonBarGo = NGUITools.AddChild(layout.ContentArea[3], InputBindingFooterButtonBarPfb);
        if (InputBindingFooterButtonBarGo == null)
        {
            throw new ArgumentNullException("InputBindingFooterButtonBar");
        }
        footerButtonBar = InputBindingFooterButtonBarGo.GetComponent<InputBindingFooterButtonBar>();
        footerButtonBar.SetButtonDelegates(Undo, Apply, ResetDialog);
    }

    private void ResetDialog()
    {
        // The dialog gets RestoreDefaultSettings, which also applies, so confirming resets and
        // saves in one step.
        DialogBoxFactoryNgui.CreateResetSettingsDialogBox(RestoreDefaultSettings);
    }

    public override void RestoreDefaultSettings()
    {
        Debug.Log("Restoring default settings");
        generalMessages.RestoreDefaultSettings(settings);
        generalMisc.RestoreDefaultSettings(settings);
        generalSound.RestoreDefaultSettings(settings);
        // Re-initializing the panels from the changed settings makes them show the restored
        // defaults before Apply passes the settings on.
        UpdateSettings(settings);
        Apply();
    }
}
