using UnityEngine;

/// <summary>
/// Calls its handler after the delay and then every interval (once if the interval is 0 or the
/// timer is made for a single call), until it is destroyed or its DestructionTime (Time.time) is
/// reached; OnFinish runs at that time.
/// </summary>
public class Timer : MonoBehaviour
{
    public delegate void TickParametrizedHandler(object parameter);

    private SignalHandler handler;
    private TickParametrizedHandler parametrizedHandler;
    private object parameter;
    private float interval;
    private float nextTick;
    private bool once;

    public float DestructionTime = float.MaxValue;
    public SignalHandler OnFinish;

    public static Timer CreateTimer(string name, float delay, float interval, SignalHandler handler)
    {
        Timer timer = Create(name, delay, interval, false);
        timer.handler = handler;
        return timer;
    }

    public static Timer CreateTimer(string name, float delay, float interval, TickParametrizedHandler handler, object parameter = null, bool once = false)
    {
        Timer timer = Create(name, delay, interval, once);
        timer.parametrizedHandler = handler;
        timer.parameter = parameter;
        return timer;
    }

    private static Timer Create(string name, float delay, float interval, bool once)
    {
        Timer timer = new GameObject(name).AddComponent<Timer>();
        timer.nextTick = Time.time + delay;
        timer.interval = interval;
        timer.once = once || interval <= 0f;
        return timer;
    }

    public void StopTiming()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        if (Time.time >= DestructionTime)
        {
            if (OnFinish != null)
            {
                OnFinish();
            }
            Destroy(gameObject);
            return;
        }
        if (Time.time < nextTick)
        {
            return;
        }
        if (once)
        {
            Destroy(gameObject);
        }
        else
        {
            nextTick += interval;
        }
        if (handler != null)
        {
            handler();
        }
        else
        {
            parametrizedHandler(parameter);
        }
    }
}
