/*
 * Sends the mission log's text to three NGUI labels assigned in the Inspector. Objective text gets
 * NGUIToolsExtension's highlight colour tag, applied in place, before the base class passes it to
 * the message label.
 */
using UnityEngine;

/// <summary>
/// Story mission log (intro MBF) NGUI implementation.
/// </summary>
public class StoryMissionLogNgui : StoryMissionLogUi
{

	[SerializeField]
	private UILabel messageLabel;

	[SerializeField]
	private UILabel dialogButtonLabel;

	[SerializeField]
	private UILabel skipButtonLabel;

	protected override void ColorizeMissionObjectiveText(ref string objectiveText)
	{
		NGUIToolsExtension.ApplyHighlightColorTag(ref objectiveText);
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
