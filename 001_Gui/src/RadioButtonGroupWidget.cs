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

    // A click flips the clicked button on; the group then turns the others off. The active button
    // cannot be clicked off.
    private void Update()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i != activeIndex && buttons[i].IsActive)
            {
                SetActiveButton(i);
                return;
            }
        }
        if (activeIndex < buttons.Length && !buttons[activeIndex].IsActive)
        {
            buttons[activeIndex].IsActive = true;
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
