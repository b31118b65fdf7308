using UnityEngine;

/// <summary>
/// NGUI button that stays pressed: a click while enabled flips it. The state objects show the
/// look: the active one over the default one (or instead of it), the hover one while the pointer
/// is over an enabled button.
/// </summary>
public class ToggleButtonWidget : NguiWidget
{
    public GameObject defaultState;
    public GameObject activeState;
    public GameObject hoverState;
    protected bool isActive;
    private bool activeIsOverlay = true;

    public override void Start()
    {
        base.Start();
        Set();
    }

    public bool IsActive
    {
        get { return isActive; }
        set
        {
            isActive = value;
            Set();
        }
    }

    public bool ActiveIsOverlay
    {
        set
        {
            activeIsOverlay = value;
            Set();
        }
    }

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            base.IsEnabled = value;
            OnStatusChanged(value);
        }
    }

    public void Set()
    {
        activeState.SetActive(isActive);
        defaultState.SetActive(!isActive || activeIsOverlay);
    }

    public virtual void OnClick()
    {
        if (IsEnabled)
        {
            IsActive = !isActive;
        }
    }

    public void OnHover(bool isOver)
    {
        HoverSubSprites(isOver && IsEnabled);
    }

    protected virtual void HoverSubSprites(bool isOver)
    {
        hoverState.SetActive(isOver);
    }

    public virtual void OnStatusChanged(bool status)
    {
    }
}
