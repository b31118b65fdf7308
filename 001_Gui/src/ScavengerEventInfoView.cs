/*
 * Full-screen help window for the scavenger event. OnFactionInjected picks the background layer
 * and passes the faction to every child help entry. Closing the window hides it and turns the old
 * UI back on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScavengerEventInfoView : MonoBehaviour
{
	public Sprite colonialInfoLayer;

	public Sprite cylonInfoLayer;

	public Button closeButton;

	public Image infoImage;

	private ScavengerEventHelpEntry[] helpEntries;

	private void Awake()
	{
		closeButton.onClick.AddListener(Hide);
		// Child entries are collected once here, so OnFactionInjected reaches only entries present
		// at Awake.
		helpEntries = GetComponentsInChildren<ScavengerEventHelpEntry>();
	}

	private void Hide()
	{
		base.gameObject.SetActive(value: false);
		FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, true);
	}

	public void OnFactionInjected(Faction faction)
	{
		infoImage.sprite = ((faction == Faction.Colonial) ? colonialInfoLayer : cylonInfoLayer);
		ScavengerEventHelpEntry[] array = helpEntries;
		foreach (ScavengerEventHelpEntry scavengerEventHelpEntry in array)
		{
			scavengerEventHelpEntry.OnFactionReceived(faction);
		}
	}
}
