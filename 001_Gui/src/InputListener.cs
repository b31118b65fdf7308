using UnityEngine;

// Receives what the InputDispatcher hands on. A handler returns true when it used the event, which
// stops it from reaching the listeners behind.
public interface InputListener
{
    bool HandleMouseInput { get; }
    bool HandleKeyboardInput { get; }
    bool HandleJoystickAxesInput { get; }

    bool OnMouseDown(float2 mousePosition, KeyCode mouseKey);
    bool OnMouseUp(float2 mousePosition, KeyCode mouseKey);
    void OnMouseMove(float2 mousePosition);
    bool OnMouseScrollDown();
    bool OnMouseScrollUp();

    bool OnKeyDown(KeyCode keyboardKey, Action action);
    bool OnKeyUp(KeyCode keyboardKey, Action action);
    bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted);
}
