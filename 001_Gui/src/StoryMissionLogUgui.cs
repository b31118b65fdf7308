/*
 * Shows the story mission log with TextMeshPro, writing the objective text and the dialog and skip
 * button labels into three serialized text fields.
 */
using UnityEngine;

public class StoryMissionLogUgui : StoryMissionLogUi
{
    [SerializeField]
    private TMPro.TextMeshProUGUI messageLabel;

    [SerializeField]
    private TMPro.TextMeshProUGUI dialogButtonLabel;

    [SerializeField]
    private TMPro.TextMeshProUGUI skipButtonLabel;

    protected override void ColorizeMissionObjectiveText(ref string objectiveText)
    {
        // The string is passed on by ref, so the caller's string receives the tags that
        // ApplyHighlightColorTag adds.
        UguiTools.ApplyHighlightColorTag(ref objectiveText);
    }

    protected override void SetMissionObjectivesText(string objectiveText)
    {
        messageLabel.text = objectiveText;
    }

    protected override void SetDialogButtonText(string dialogButtonText)
    {
        dialogButtonLabel.text = dialogButtonText;
    }

    protected override void SetSkipButtonText(string skipButtonText)
    {
        skipButtonLabel.text = skipButtonText;
    }
}
