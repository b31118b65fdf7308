// Stand-in for the Unity engine: script attributes, legacy particles, network helpers (WWW, Ping:
// nothing leaves the machine) and UnityEngine.Events.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    // AddComponent adds the required components first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Always 0 and Simulate does nothing in this stub, so no particles ever exist, unlike
        /// Unity's legacy emitter, which counts and advances its live particles.
        /// </summary>
        public int particleCount { get { return 0; } }

        public void Simulate(float deltaTime)
        {
        }
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }

    // Web requests are logged and fail: no traffic leaves the machine.
    public class WWW
    {
        /// <summary>
        /// No request is ever sent in this stub: error is set at once and holds no response data,
        /// unlike Unity's WWW, which downloads and leaves error null on success.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Debug.Log("WWW request not sent (offline): " + url);
            error = "offline: " + url;
        }

        public string url { get; private set; }
        public string error { get; private set; }
    }

    // Pings only loopback addresses; any other address never answers.
    public sealed class Ping
    {
        private readonly Task<long> reply;

        /// <summary>
        /// Only loopback addresses get a reply here; for any other address isDone stays false and
        /// time stays -1, unlike Unity's Ping, which pings any address.
        /// </summary>
        public Ping(string address)
        {
            this.ip = address;
            if (IPAddress.TryParse(address, out IPAddress parsed) && IPAddress.IsLoopback(parsed))
            {
                reply = Task.Run(() =>
                {
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    using (var p = new System.Net.NetworkInformation.Ping())
                    {
                        p.Send(parsed, 1000);
                    }
                    return watch.ElapsedMilliseconds;
                });
            }
        }

        public string ip { get; private set; }
        public bool isDone { get { return reply != null && reply.IsCompleted; } }
        public int time { get { return isDone && !reply.IsFaulted ? (int)reply.Result : -1; } }

        public void DestroyPing()
        {
        }
    }
}

// Namespaces the scripts import; nothing in them is called.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
