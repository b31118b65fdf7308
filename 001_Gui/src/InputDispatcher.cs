/*
 * Listeners live in one ordered list without duplicates. Focused is held apart from that list, so
 * it can lead even when it is not listed. Every event with a result goes through Dispatch over a
 * fresh order from InOrder, and the bool returned tells the caller whether a listener consumed it.
 * Mouse moves are the exception: they reach all mouse listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Hands each input event to the listeners front to back until one handles it. The focused
// listener, if any, is asked first. A listener is asked only for the kinds of input it handles.
public class InputDispatcher
{
    private readonly List<InputListener> listeners = new List<InputListener>();

    /// <summary>
    /// Focused may be a listener that is not in the list. RemoveListener leaves it in place.
    /// </summary>
    public InputListener Focused { get; set; }

    public void AddListener(InputListener listener)
    {
        // Null and already present listeners are ignored, so the existing order is kept.
        if (listener != null && !listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    public void AddListenerToFront(InputListener listener)
    {
        if (listener == null)
        {
            return;
        }
        // Removing first keeps a present listener from being listed twice; Remove does nothing
        // when the listener is absent.
        listeners.Remove(listener);
        listeners.Insert(0, listener);
    }

    public void RemoveListener(InputListener listener)
    {
        listeners.Remove(listener);
    }

    public void RemoveAllListeners(Predicate<InputListener> match)
    {
        listeners.RemoveAll(match);
        // Focused is tested with the same predicate because it need not be in the list. Without
        // this, a removed listener could keep being asked first.
        if (Focused != null && match(Focused))
        {
            Focused = null;
        }
    }

    // A copy, so that listeners may add or remove listeners while they handle an event.
    private List<InputListener> InOrder()
    {
        // The extra slot holds the focused listener when it is not in the list.
        List<InputListener> order = new List<InputListener>(listeners.Count + 1);
        if (Focused != null)
        {
            order.Add(Focused);
        }
        foreach (InputListener listener in listeners)
        {
            // The focused listener's own list entry is skipped, so it is asked only once.
            if (listener != Focused)
            {
                order.Add(listener);
            }
        }
        return order;
    }

    private bool Dispatch(Func<InputListener, bool> handles, Func<InputListener, bool> handle)
    {
        foreach (InputListener listener in InOrder())
        {
            // Because && short-circuits, handle runs only for listeners of the right input kind.
            // Example: with Focused F and list [A, B], the order is F, A, B; if A returns true, B
            // is never asked.
            if (handles(listener) && handle(listener))
            {
                return true;
            }
        }
        return false;
    }

    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        // The lambdas carry the event's arguments into Dispatch.
        return Dispatch(l => l.HandleMouseInput, l => l.OnMouseDown(mousePosition, mouseKey));
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return Dispatch(l => l.HandleMouseInput, l => l.OnMouseUp(mousePosition, mouseKey));
    }

    public void OnMouseMove(float2 mousePosition)
    {
        // Every listener sees the pointer move; nobody can swallow it.
        foreach (InputListener listener in InOrder())
        {
            if (listener.HandleMouseInput)
            {
                listener.OnMouseMove(mousePosition);
            }
        }
    }

    public bool OnMouseScrollDown()
    {
        return Dispatch(l => l.HandleMouseInput, l => l.OnMouseScrollDown());
    }

    public bool OnMouseScrollUp()
    {
        return Dispatch(l => l.HandleMouseInput, l => l.OnMouseScrollUp());
    }

    public bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        return Dispatch(l => l.HandleKeyboardInput, l => l.OnKeyDown(keyboardKey, action));
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        return Dispatch(l => l.HandleKeyboardInput, l => l.OnKeyUp(keyboardKey, action));
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return Dispatch(l => l.HandleJoystickAxesInput, l => l.OnJoystickAxesInput(triggerCode, modifierCode, action, magnitude, delta, isAxisInverted));
    }
}
