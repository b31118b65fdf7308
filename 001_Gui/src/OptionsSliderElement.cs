/*
 * Maps a slider's 0..1 position onto the range MinValue..MaxValue. The label updates while
 * dragging, but a change is reported only when the drag ends and the slider has moved more than
 * 0.01 since the last report.
 */
using System;
using UnityEngine;

public class OptionsSliderElement : OptionsElement
{
    [SerializeField]
    private SliderWidget slider;
    private OnSettingChanged settingsChanged;
    public int Steps = 100;
    public int Multiplier = 100;
    protected UserSetting setting;
    protected float MinValue;
    protected float MaxValue = 1f;
    private float oldValue;
    public bool ShowPercentage;

    public override void Start()
    {
        base.Start();
        ReloadLanguageData();
        // Assignment replaces any earlier drag-finished handler, while the change handler is added
        // alongside existing ones.
        slider.Slider.onDragFinished = OnSliderValueChanged;
        EventDelegate.Add(slider.Slider.onChange, UpdateLabel);
    }

    /// <summary>
    /// Limits are in setting units and must be set before Init, which uses them to normalize the
    /// stored value.
    /// </summary>
    public void SetLimits01(float minValue, float maxValue)
    {
        MinValue = minValue;
        MaxValue = maxValue;
    }

    public override OnSettingChanged OnSettingChanged
    {
        get
        {
            return settingsChanged;
        }
        set
        {
            settingsChanged = value;
        }
    }

    public void OnSliderValueChanged()
    {
        // With MinValue 0.5, MaxValue 1.5 and the slider at 0.25, num is 0.5 + 1.0 × 0.25 = 0.75.
        float num = MinValue + (MaxValue - MinValue) * slider.Slider.value;
        // The 0.01 threshold compares normalized slider positions, not setting values.
        if (Math.Abs(slider.Slider.value - oldValue) > 0.01f) {
            settingsChanged(setting, num);
            oldValue = slider.Slider.value;
        }
    }

    private void UpdateLabel()
    {
        float value = MinValue + (MaxValue - MinValue) * slider.Slider.value;
        // A value of 0.75 with Multiplier 100 shows "75", plus "%" when ShowPercentage is set.
        slider.maxLabel.text = Math.Round((double)(value * Multiplier)).ToString() + (ShowPercentage ? "%" : string.Empty);
    }

    public override void Init(UserSetting sett, object settingValue)
    {
        if (settingValue == null)
        {
            Debug.LogError("settingValue is null. Did you forget to define a default value in UserSettings.cs? ");
        }
        // This is the inverse of the mapping above: 0.75 with limits 0.5..1.5 gives a slider
        // position of 0.25. settingValue must be a boxed float, because unboxing any other type
        // throws.
        float normalizedValue = ((float)settingValue - MinValue) / (MaxValue - MinValue);
        slider.Init(normalizedValue, Steps);
        setting = sett;
        // Seeding oldValue means the first drag is compared with the starting position.
        oldValue = normalizedValue;
    }

    public override void ReloadLanguageData()
    {
        optionDescLabel.text = Gui.Tools.GetLocalized(setting);
    }
}
