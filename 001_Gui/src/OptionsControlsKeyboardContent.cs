/*
 * Fills the keyboard and mouse controls page the same way as the joystick page. The binding list,
 * set up for keyboard and mouse input, goes in the first area and the mouse and keyboard options
 * prefab in the second. Setting changes are routed to ChangeSetting, and the footer is added last.
 */
using System;
using Gui;
using UnityEngine;

public class OptionsControlsKeyboardContent : OptionsControlsBase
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
        inputBindingUi.Setup(InputDevice.KeyboardMouse);

        //INPUT BINDING OPTIONS
        var objInputBindingOptions = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingOptionsMouseKeyboard");
        var initInputBindingOptions = NGUITools.AddChild(Layout.ContentArea[1], objInputBindingOptions);
        if (initInputBindingOptions == null)
        {
            throw new ArgumentNullException("initInputBindingOptionsContent");
        }
        // GetComponent yields null when the prefab lacks this component, and the check below turns
        // that into an exception.
        InputBindingOptions = initInputBindingOptions.GetComponent<InputBindingOptionsMouseKeyboard>();
        if (InputBindingOptions == null)
        {
            throw new ArgumentNullException("InputBindingOptions");
        }

        InputBindingOptions.InjectOnChangeDelegate(ChangeSetting);
        InitButtonBar();
    }

    /// <summary>
    /// The direct cast throws InvalidCastException if InputBindingOptions holds any other options
    /// type.
    /// </summary>
    internal void SetDogFightStatus(bool p)
    {
        ((InputBindingOptionsMouseKeyboard) InputBindingOptions).SetDogFightStatus(p);
    }

    protected override string GetTabText()
    {
        return Gui.Tools.ParseMessage("%$bgo.ui.options.control.controls.headline.keyboard%");
    }
}
