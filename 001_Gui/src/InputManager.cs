using System.Collections.Generic;
using UnityEngine;

// Turns the engine's input state into events once a frame: mouse moves, buttons and wheel, then
// the keys of the player's bindings, each handed to the InputDispatcher.
public class InputManager
{
    private static readonly KeyCode[] mouseButtons = { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2 };

    private readonly InputDispatcher inputDispatcher = new InputDispatcher();
    private float2 lastMousePosition = new float2(-1f, -1f);
    private readonly Dictionary<JoystickBinding, float> lastAxisMagnitudes = new Dictionary<JoystickBinding, float>();

    public InputDispatcher InputDispatcher
    {
        get { return inputDispatcher; }
    }

    public void UpdateInputs()
    {
        UpdateMouse();
        SettingsDataProvider settings = FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
        if (settings != null && settings.InputBinder != null)
        {
            // A player who never saved bindings plays with the defaults; the binding tabs show them.
            if (settings.InputBinder.InputBindings.Count == 0)
            {
                settings.InputBinder.ResetToDefaults((int)BindingPreset.Default);
                FacadeFactory.GetInstance().SendMessage(Message.InitInputBindingData);
            }
            UpdateKeys(settings.InputBinder.InputBindings);
            if (JoystickSetup.Enabled)
            {
                UpdateJoystickAxes(settings.InputBinder.InputBindings);
            }
        }
    }

    // An axis half is reported while it is off its rest position, and once more when it returns;
    // its value is scaled by the sensitivity setting.
    private void UpdateJoystickAxes(List<IInputBinding> bindings)
    {
        foreach (IInputBinding binding in bindings.ToArray())
        {
            JoystickBinding axis = binding as JoystickBinding;
            if (axis == null || !axis.IsAxis)
            {
                continue;
            }
            float magnitude = axis.ReadMagnitude() * JoystickSetup.Sensitivity;
            float last;
            lastAxisMagnitudes.TryGetValue(axis, out last);
            if (magnitude != 0f || last != 0f)
            {
                bool pitch = axis.Action == Action.JoystickTurnUp || axis.Action == Action.JoystickTurnDown;
                inputDispatcher.OnJoystickAxesInput(axis.Trigger, axis.Modifier, axis.Action, magnitude, magnitude - last, pitch && JoystickSetup.InvertedVertical);
            }
            lastAxisMagnitudes[axis] = magnitude;
        }
    }

    private void UpdateMouse()
    {
        float2 position = MouseSetup.MousePositionGui;
        Gui.Tooltips.GuiAdvancedTooltipManager tooltips = Game.TooltipManager;
        if (position.x != lastMousePosition.x || position.y != lastMousePosition.y)
        {
            lastMousePosition = position;
            if (tooltips != null)
            {
                tooltips.MouseMove(position);
            }
            inputDispatcher.OnMouseMove(position);
        }
        for (int i = 0; i < mouseButtons.Length; i++)
        {
            if (Input.GetMouseButtonDown(i))
            {
                if (tooltips != null)
                {
                    tooltips.MouseDown(position, mouseButtons[i]);
                }
                inputDispatcher.OnMouseDown(position, mouseButtons[i]);
            }
            if (Input.GetMouseButtonUp(i))
            {
                if (tooltips != null)
                {
                    tooltips.MouseUp(position, mouseButtons[i]);
                }
                inputDispatcher.OnMouseUp(position, mouseButtons[i]);
            }
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll > 0f)
        {
            inputDispatcher.OnMouseScrollUp();
        }
        else if (scroll < 0f)
        {
            inputDispatcher.OnMouseScrollDown();
        }
    }

    private void UpdateKeys(List<IInputBinding> bindings)
    {
        // A copy, since a listener may change the bindings (the options window does).
        foreach (IInputBinding binding in bindings.ToArray())
        {
            KeyBinding key = binding as KeyBinding;
            if (key == null)
            {
                continue;
            }
            if (Input.GetKeyDown(key.Trigger) && key.IsModifierHeld && !IsShadowed(key, bindings))
            {
                inputDispatcher.OnKeyDown(key.Trigger, key.Action);
            }
            else if (Input.GetKeyUp(key.Trigger) && key.IsModifierHeld && !IsShadowed(key, bindings))
            {
                inputDispatcher.OnKeyUp(key.Trigger, key.Action);
            }
        }
    }

    // A plain key gives way to a binding of the same key whose modifier is held (R vs. SHIFT + R).
    private static bool IsShadowed(KeyBinding key, List<IInputBinding> bindings)
    {
        if (key.Modifier != KeyCode.None)
        {
            return false;
        }
        foreach (IInputBinding binding in bindings)
        {
            KeyBinding other = binding as KeyBinding;
            if (other != null && other.Trigger == key.Trigger && other.Modifier != KeyCode.None && other.IsModifierHeld)
            {
                return true;
            }
        }
        return false;
    }
}
