/*
 * Shows a 0 to 1 progress value as an image fill and as a whole-number percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarUgui : MonoBehaviour
{
    [SerializeField]
    private Image progressBarFg;

    [SerializeField]
    private TMPro.TextMeshProUGUI progressText;

    public void SetProgress01(float progress)
    {
        progressBarFg.fillAmount = progress;

        // The cast to int truncates rather than rounds, so 0.756 gives "75%".
        progressText.text = (int)(progress * 100) + "%";

        // The text turns black once the bar is more than half full and stays white at exactly 0.5
        // and below.
        progressText.color = (progress > 0.5f) ? Color.black : Color.white;
    }
}
