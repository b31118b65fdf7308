/*
 * A sector-event task panel that writes one description string into its inspector-assigned text
 * label.
 */
using UnityEngine;

public class SectorEventPanelTaskUgui : SectorEventPanel
{
    [SerializeField]
    TMPro.TextMeshProUGUI descriptionText;

    public void SetDescriptionText(string description)
    {
        this.descriptionText.text = description;
    }
}
