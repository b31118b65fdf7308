/*
 * Keeps the tab's filtered bindings and the one binding waiting for input. Setup must run first:
 * until it does, the device is zero and the filter shows no binding at all. Each repaint destroys
 * and rebuilds every row from the prefab. A row click marks its binding as waiting and repaints,
 * so that row shows "...". Update then polls each frame while a binding waits; the first captured
 * input clears the wait and is sent as an InputBindingChangeMessage, and this class does not
 * repaint on its own afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The binding list of an options tab: a row per action of the tab's device, with the input bound
// to it. Clicking a row's button waits for the next key (with shift, ctrl or alt held as its
// modifier), or on the joystick tab the next axis moved, and asks for that binding
// (Message.ChangeInputBinding).
public class InputBindingUi : MonoBehaviour
{
    private const string ROW_PREFAB = "GUI/gui_2013/ui_elements/keybinding/InputBindingRow";
    private static readonly KeyCode[] modifiers = { KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftControl, KeyCode.RightControl, KeyCode.LeftAlt, KeyCode.RightAlt };

    [SerializeField] private UITable table;

    private InputDevice device;
    private readonly List<IInputBinding> shownBindings = new List<IInputBinding>();
    private readonly List<GameObject> rows = new List<GameObject>();
    private IInputBinding waitingForKey;

    public void Setup(InputDevice inputDevice)
    {
        device = inputDevice;
    }

    public void UpdateBindingButtons(List<IInputBinding> bindings)
    {
        shownBindings.Clear();
        // Flag test: with device Keyboard (1), a KeyboardMouse (3) binding passes because 3 & 1 =
        // 1, while a Joystick (4) binding fails because 4 & 1 = 0.
        shownBindings.AddRange(bindings.FindAll(binding => (binding.Device & device) != 0));
        // Any capture in progress is dropped, since its binding may have left the new list.
        waitingForKey = null;
        RepaintBindingElements();
    }

    public void RepaintBindingElements()
    {
        foreach (GameObject row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
        GameObject rowPrefab = (GameObject)Resources.Load(ROW_PREFAB);
        foreach (IInputBinding binding in shownBindings)
        {
            // The local is what the row's click handler captures, so each handler marks its own
            // row's binding.
            IInputBinding rowBinding = binding;
            GameObject row = NGUITools.AddChild(table.gameObject, rowPrefab);
            row.GetComponentInChildren<UILabel>().text = Gui.Tools.GetLocalized(binding.Action);
            ButtonWidget button = row.GetComponentInChildren<ButtonWidget>();
            // The waiting row shows an ellipsis instead of its alias until an input is captured.
            button.TextLabel.text = binding == waitingForKey ? "..." : AliasOf(binding);
            button.handleClick = () =>
            {
                waitingForKey = rowBinding;
                RepaintBindingElements();
            };
            rows.Add(row);
        }
        table.Reposition();
    }

    public void ShowBindingElements(bool show)
    {
        table.gameObject.SetActive(show);
    }

    private void Update()
    {
        if (waitingForKey == null)
        {
            return;
        }
        if (device == InputDevice.Joystick)
        {
            WaitForAxis();
            return;
        }
        // Array.Find returns KeyCode.None when no modifier is held, which gives a binding without
        // a modifier. If shift and ctrl are both held, shift wins because it comes first in the
        // array.
        KeyCode modifier = Array.Find(modifiers, key => Input.GetKey(key));
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            // Modifier keys are skipped, so pressing shift alone keeps waiting for the real key.
            if (key != KeyCode.None && Array.IndexOf(modifiers, key) < 0 && Input.GetKeyDown(key))
            {
                IInputBinding binding = new KeyBinding(waitingForKey.Action, key, modifier);
                // The wait is cleared before sending, so the next frame does not capture a second
                // time.
                waitingForKey = null;
                FacadeFactory.GetInstance().SendMessage(new InputBindingChangeMessage(binding));
                return;
            }
        }
    }

    // The first axis half moved past half way becomes the binding.
    private void WaitForAxis()
    {
        for (JoystickButtonCode code = JoystickButtonCode.Axis1Positive; code <= JoystickButtonCode.Axis6Negative; code++)
        {
            // The binding is built only to read that axis half, and the same object is sent if it
            // passes.
            JoystickBinding binding = new JoystickBinding(waitingForKey.Action, code, JoystickButtonCode.None);
            if (binding.ReadMagnitude() > 0.5f)
            {
                waitingForKey = null;
                FacadeFactory.GetInstance().SendMessage(new InputBindingChangeMessage(binding));
                return;
            }
        }
    }

    private static string AliasOf(IInputBinding binding)
    {
        // Example: modifier alias LeftShift and trigger R give "LeftShift + R"; an empty modifier
        // alias gives just "R".
        return string.IsNullOrEmpty(binding.ModifierAlias) ? binding.TriggerAlias : binding.ModifierAlias + " + " + binding.TriggerAlias;
    }
}
