/*
 * Base for a collapsible mission-briefing window. Toggling the combo-box header's collapse shows
 * or hides the content object. Setup methods parse message keys through Gui.Tools.ParseMessage and
 * hand the text to subclass hooks. Button clicks invoke delegates that the setup methods append
 * to.
 */
using System;
using UnityEngine;

/// <summary>
/// Common base class for ingame area mission briefings.
/// </summary>
public abstract class StoryMissionLogUi: Window
{
	
	/// <summary>
	/// Starts as an empty lambda so a click is valid before any handler is added. Each setup call
	/// adds another handler instead of replacing one, so one click runs them all.
	/// </summary>
	public System.Action OnDialogButtonPressed = () => {};
	public System.Action OnSkipButtonPressed = () => {};
	
	[SerializeField]
	private ComboBoxHeaderUi comboBoxHeader = null;
	
	[SerializeField]
	private GameObject content = null;
	
	protected abstract void ColorizeMissionObjectiveText(ref string objectiveText);
	protected abstract void SetMissionObjectivesText(string objectiveText);
	protected abstract void SetDialogButtonText(string dialogButtonText);
	protected abstract void SetSkipButtonText(string skipButtonText);

	protected override void Awake()
	{
		base.Awake();
		comboBoxHeader.OnCollapseToggled += (isCollapsed) => { ShowContent(!isCollapsed); };
		IsCollapsed = false;
	}

	public bool IsCollapsed
	{
		get { return comboBoxHeader.IsCollapsed; }
		set { comboBoxHeader.IsCollapsed = value; }
	}

	private void ShowContent(bool show)
	{
		content.SetActive(show);
	}

	public void SetupDialogButton(string dialogButtonTextKey, System.Action onClick)
	{
		SetDialogButtonText(Gui.Tools.ParseMessage(dialogButtonTextKey));
		OnDialogButtonPressed += onClick;
	}

	public void SetupSkipButton(string skipButtonTextKey, System.Action onClick)
	{
		SetSkipButtonText(Gui.Tools.ParseMessage(skipButtonTextKey));
		OnSkipButtonPressed += onClick;
	}

	public void SetupMissionObjectiveText(string objectiveTextKey)
	{
		string parsedText = Gui.Tools.ParseMessage(objectiveTextKey);
		// The colour hook edits the parsed text, not the key, and runs before the label is set.
		ColorizeMissionObjectiveText(ref parsedText);
		SetMissionObjectivesText(parsedText);
	}

	public override bool IsBigWindow
	{
		get { return false; }
	}

	public void DialogButtonClick()
	{
		OnDialogButtonPressed();
	}

	public void SkipButtonClick()
	{
		OnSkipButtonPressed();
	}

}
