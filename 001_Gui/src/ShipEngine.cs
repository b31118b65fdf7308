using UnityEngine;

// One engine flare or glow of a ship model; its size follows the engine state the gearbox sets.
public class ShipEngine : MonoBehaviour
{
    public enum EngineState
    {
        Off,
        Weak,
        Normal,
        Impulse,
        Warp,
        Boost
    }

    public enum EngineComponentType
    {
        Flare,
        Glow
    }

    public EngineComponentType engineComponentType;

    public Vector3 FlareOriginalScale;

    private EngineState state = EngineState.Normal;

    private void Awake()
    {
        // A copy made for a cutscene gets the original's scale from BgoUtils instead.
        if (FlareOriginalScale == Vector3.zero)
        {
            FlareOriginalScale = transform.localScale;
        }
    }

    public EngineState State
    {
        get { return state; }
        set
        {
            state = value;
            transform.localScale = FlareOriginalScale * GetThrottle(value);
        }
    }

    private static float GetThrottle(EngineState engineState)
    {
        switch (engineState)
        {
            case EngineState.Off:
                return 0f;
            case EngineState.Weak:
                return 0.5f;
            case EngineState.Warp:
                return 1.5f;
            case EngineState.Boost:
                return 2f;
            default:
                return 1f;
        }
    }
}
