using UnityEngine;

// NGUI slider with the label that shows its value; the value moves in a given number of steps.
public class SliderWidget : NguiWidget
{
    [SerializeField]
    private UISlider slider;
    public UILabel maxLabel;
    private int steps;

    public UISlider Slider
    {
        get { return slider; }
    }

    public void Init(float normalizedValue, int steps)
    {
        this.steps = steps;
        slider.value = Snap(normalizedValue);
        EventDelegate.Add(slider.onChange, delegate { slider.value = Snap(slider.value); });
    }

    private float Snap(float value)
    {
        return steps > 1 ? Mathf.Round(value * (steps - 1)) / (steps - 1) : value;
    }
}
