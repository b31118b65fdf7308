/*
 * Fills the joystick controls page. InitContent loads the binding list into the first content
 * area, set up for joystick input, and the joystick and gamepad options prefab into the second. It
 * then wires that panel's callbacks back to this page and adds the footer. A missing instance or
 * component throws ArgumentNullException during Awake.
 */
using System;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public class OptionsControlsJoystickContent : OptionsControlsBase
{
    protected override void InitContent()
    {
        //INPUT BINDING UI
        var objInputBindingUi = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingUi");
        var initInputBindingUi = NGUITools.AddChild(Layout.ContentArea[0], objInputBindingUi);
        if (initInputBindingUi == null)
        {
            throw new ArgumentNullException("initInputBindingContent");
        }
        inputBindingUi = initInputBindingUi.GetComponent<InputBindingUi>();
        inputBindingUi.Setup(InputDevice.Joystick);

        //INPUT BINDING OPTIONS
        var objInputBindingOptions = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingOptionsJoystickGamepad");
        var initInputBindingOptions = NGUITools.AddChild(Layout.ContentArea[1], objInputBindingOptions);
        if (initInputBindingOptions == null)
        {
            throw new ArgumentNullException("initInputBindingOptionsContent");
        }
        InputBindingOptions = initInputBindingOptions.GetComponent<InputBindingOptionsJoystickGamepad>();
        if (InputBindingOptions == null)
        {
            throw new ArgumentNullException("InputBindingOptions");
        }
        (InputBindingOptions as InputBindingOptionsJoystickGamepad).ToggleJoystickEnabledDelegate = ToggleJoystickGamepadEnabled;
        (InputBindingOptions as InputBindingOptionsJoystickGamepad).ToggleXbox360Buttons = ToggleXbox360Buttons;

        // Ordinary setting changes go through ChangeSetting, which marks the page as changed.
        InputBindingOptions.InjectOnChangeDelegate(ChangeSetting);
        InitButtonBar();
    }

    public void ToggleJoystickGamepadEnabled(bool p)
    {
        // Shows or hides the binding elements and passes the same flag back to the options panel.
        inputBindingUi.ShowBindingElements(p);
        (InputBindingOptions as InputBindingOptionsJoystickGamepad).ToggleJoystickGamepadEnabled(p);
    }

    public void ToggleXbox360Buttons(bool p)
    {
        // The setting goes out as a broadcast message rather than through ChangeSetting, so it
        // does not mark this page changed; the repaint then lets the binding elements reflect it.
        FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.ShowXbox360Buttons, p, false));
        inputBindingUi.RepaintBindingElements();
    }

    protected override string GetTabText()
    {
        return Gui.Tools.ParseMessage("%$bgo.ui.options.control.controls.headline.joystick%");
    }
}
