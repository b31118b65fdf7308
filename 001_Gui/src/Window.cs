/*
 * Base for MonoBehaviour windows that register with WindowManager in Awake and unregister in
 * OnDestroy; subclasses that override either method must call the base method to keep that
 * pairing. Windows in the combat GUI, which is the default, are also sent to the facade on Awake.
 * The removal message is sent on destroy regardless of IsInCombatGui. IsRendered reads and sets
 * the GameObject's active state.
 */
using UnityEngine;

public abstract class Window : MonoBehaviour, IGUIRenderable
{
    public abstract bool IsBigWindow { get; }

    protected Window()
    {
    }

    protected virtual void Awake()
    {
        WindowManager.Instance.RegisterWindow(this);
        if (IsInCombatGui)
        {
            FacadeFactory.GetInstance().SendMessage(Message.AddToCombatGui, this);
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
        WindowManager.Instance.UnregisterWindow(this);
        FacadeFactory.GetInstance().SendMessage(Message.RemoveFromCombatGui, this);
    }

    public virtual bool IsRendered
    {
        get
        {
            return this.gameObject.activeInHierarchy;
        }
        set
        {
            this.gameObject.SetActive(value);
        }
    }

    protected virtual bool IsInCombatGui
    {
        get { return true; }
    }

	protected virtual void OnEnable()
    {
    }
}
