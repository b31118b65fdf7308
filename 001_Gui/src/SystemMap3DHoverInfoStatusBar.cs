/*
 * Displays a current/max pair as text and as a slider fill ratio, or as a "-- / --" placeholder
 * after Reset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a slider depending on set values
/// </summary>
public class SystemMap3DHoverInfoStatusBar : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI textLabel;
    [SerializeField] private Slider slider;

    public void SetValue(float current, float max)
    {
        // A max of 100000 or more is shown divided by 1000 with a K suffix, e.g. 250000 becomes
        // "250K".
        if (max < 100000)
        {
            textLabel.text = string.Format("{0:0} / {1:0}", current, max);
        }
        else
        {
            textLabel.text = string.Format("{0:0} / {1:0}K", current, max / 1000);
        }

        // A max near zero sets the slider to 0 instead of dividing by it.
        if (System.Math.Abs(max) < 0.001f)
        {
            slider.value = 0;
        }
        else
        {
            slider.value = current / max;
        }
        slider.interactable = true;
    }

    /// <summary>
    /// The placeholder state shows a full, non-interactable slider.
    /// </summary>
    public void Reset()
    {
        textLabel.text = string.Format("-- / --");
        slider.value = 1;
        slider.interactable = false;
    }
}
