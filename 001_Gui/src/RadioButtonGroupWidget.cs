using UnityEngine;

/// <summary>
/// NGUI group of toggle buttons of which exactly one is active. Choosing one calls
/// OnValueChanged, which reads the index back; the silent form only shows it.
/// </summary>
public class RadioButtonGroupWidget : NguiWidget
{
    [SerializeField]
    private ToggleButtonWidget[] buttons = new ToggleButtonWidget[0];
    private int activeIndex;

    public Gui.AnonymousDelegate OnValueChanged;

    public override void Start()
    {
        base.Start();
        for (int i = 0; i < buttons.Length; i++)
        {
            int index = i;
            UIEventListener.Get(buttons[i].gameObject).onClick = delegate { SetActiveButton(index); };
        }
    }

    public int GetIndexOfActiveButton()
    {
        return activeIndex;
    }

    public void SetActiveButton(int index)
    {
        SetActiveButtonSilent(index);
        if (OnValueChanged != null)
        {
            OnValueChanged();
        }
    }

    public void SetActiveButtonSilent(int index)
    {
        activeIndex = index;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].IsActive = i == index;
        }
    }
}
