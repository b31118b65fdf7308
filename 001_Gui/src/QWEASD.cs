using UnityEngine;

// The six flight keys: Q/E roll, W/S pitch (or slide up/down), A/D turn (or slide sideways). The
// pressed keys are sent to the server as one bit each, Q in bit 0 to D in bit 5.
public class QWEASD
{
    private const int Q = 1 << 0;
    private const int W = 1 << 1;
    private const int E = 1 << 2;
    private const int A = 1 << 3;
    private const int S = 1 << 4;
    private const int D = 1 << 5;

    private int bitmask;
    private bool inputChanged;

    public int Bitmask
    {
        get { return bitmask; }
    }

    // Whether the pressed keys changed since the last Flush.
    public bool InputChanged
    {
        get { return inputChanged; }
    }

    // Positive rolls to the left.
    public float Roll
    {
        get { return (IsPressed(Q) ? 1f : 0f) - (IsPressed(E) ? 1f : 0f); }
    }

    // Presses or releases the key bound to the action; false when the action is not a flight
    // key.
    public bool TryToggleAction(Action action, bool pressed)
    {
        int key = KeyOf(action);
        if (key == 0)
        {
            return false;
        }
        int newBitmask = pressed ? bitmask | key : bitmask & ~key;
        inputChanged |= newBitmask != bitmask;
        bitmask = newBitmask;
        return true;
    }

    public bool IsAnyKeyPressed()
    {
        return bitmask != 0;
    }

    // Sideways (D right, A left) and up/down (W up, S down), each -1, 0 or 1.
    public Vector2 DeriveDirectionVectorFromPressedKeys()
    {
        float x = (IsPressed(D) ? 1f : 0f) - (IsPressed(A) ? 1f : 0f);
        float y = (IsPressed(W) ? 1f : 0f) - (IsPressed(S) ? 1f : 0f);
        return new Vector2(x, y);
    }

    public void Flush()
    {
        inputChanged = false;
    }

    public void ResetKeyStates()
    {
        inputChanged |= bitmask != 0;
        bitmask = 0;
    }

    private bool IsPressed(int key)
    {
        return (bitmask & key) != 0;
    }

    private static int KeyOf(Action action)
    {
        switch (action)
        {
            case Action.RollLeft:
                return Q;
            case Action.SlopeForwardOrSlideUp:
                return W;
            case Action.RollRight:
                return E;
            case Action.TurnOrSlideLeft:
                return A;
            case Action.SlopeBackwardOrSlideDown:
                return S;
            case Action.TurnOrSlideRight:
                return D;
        }
        return 0;
    }
}
