/*
 * HUD options page, built like the general page but with two panels, indicators and misc, in the
 * first two content areas and the footer in the third. Both panels write through ChangeSetting,
 * and UpdateSettings re-initializes them. Confirming the reset dialog writes each panel's defaults
 * into the settings, refreshes the panels and applies.
 */
using System;
using Gui;
using UnityEngine;

public class OptionsHudContent : OptionsContent
{
    private SettingsHudIndicators hudIndicators;
    private SettingsHudMisc hudMisc;
    private SettingsHudLayout layout;
    private InputBindingFooterButtonBar footerButtonBar;

    public void Awake()
    {
        var layoutGo = new GameObject("layout");
        // Parented here at local origin with unit scale so the layout lines up with the page.
        layoutGo.transform.parent = transform;
        layoutGo.transform.localPosition = Vector3.zero;
        layoutGo.transform.localScale = Vector3.one;
        layoutGo.layer = gameObject.layer;
        layout = layoutGo.AddComponent<SettingsHudLayout>();
        // Runs after the layout exists, since the panels are added under its content areas.
        InitContent();
    }

    public override void UpdateSettings(UserSettings settings)
    {
        // The base call stores the settings so that later ChangeSetting, Apply and reset calls use
        // this object.
        base.UpdateSettings(settings);

        hudIndicators.Init(settings);
        hudMisc.Init(settings);
    }

    private void InitContent()
    {
        var HudIndicatorsPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/hud/SettingsHudIndicators");
        GameObject HudIndicatorsGo = NGUITools.AddChild(layout.ContentArea[0], HudIndicatorsPfb);
        if (HudIndicatorsGo == null)
        {
            throw new ArgumentNullException("Settings HudIndicators object failed to load");
        }
        
        hudIndicators = HudIndicatorsGo.GetComponent<SettingsHudIndicators>();
        if (hudIndicators == null)
        {
            Debug.LogError("General Hud was not found");
        } 
        // Panel changes go through ChangeSetting, which keeps changed set until Apply or Undo.
        hudIndicators.OnSettingChanged = ChangeSetting;
      
        var HudMiscPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/hud/SettingsHudMisc");
        GameObject HudMiscGo = NGUITools.AddChild(layout.ContentArea[1], HudMiscPfb);
        if (HudMiscGo == null)
        {
            throw new ArgumentNullException("Settings HudMisc object failed to load");
        }

        hudMisc = HudMiscGo.GetComponent<SettingsHudMisc>();
        if (hudMisc == null)
        {
            Debug.LogError("General Hud was not found");
        }
        hudMisc.OnSettingChanged = ChangeSetting;

        var InputBindingFooterButtonBarPfb = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingFooterButtonBar");
        GameObject InputBindingFooterButtonBarGo = NGUITools.AddChild(layout.ContentArea[2], InputBindingFooterButtonBarPfb);
        if (InputBindingFooterButtonBarGo == null)
        {
            throw new ArgumentNullException("InputBindingFooterButtonBar");
        }
        footerButtonBar = InputBindingFooterButtonBarGo.GetComponent<InputBindingFooterButtonBar>();
        // Same footer wiring as the other pages: undo, apply, and reset through a dialog.
        footerButtonBar.SetButtonDelegates(Undo, Apply, ResetDialog);

    }

    private void ResetDialog()
    {
        DialogBoxFactoryNgui.CreateResetSettingsDialogBox(RestoreDefaultSettings);
    }

    public override void RestoreDefaultSettings()
    {
        Debug.Log("Restoring default settings");
        hudIndicators.RestoreDefaultSettings(settings);
        hudMisc.RestoreDefaultSettings(settings);
        // The panels show the restored values before Apply passes the settings to the apply
        // delegate.
        UpdateSettings(settings);
        Apply();
    }

}
