/*
 * Sidebar tracker for one sector event. ApplySectorEvent stores the event and, once the card is
 * loaded, fills the icon and name and shows a task panel. UpdateTasks swaps in a protection panel
 * for the first open task. Refresh and ShowRewards replace the task panel with a completion panel
 * once the event ends. Showing a panel hides the other active panels and expands the tracker. A
 * finished event fades out over FADEOUT_TIME seconds and the tracker is then deactivated, while a
 * hovering pointer holds it fully visible.
 */
using System.Collections;
using System.Collections.Generic;
using Server.Shared.Transfer;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SectorEventTrackerUgui : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	SectorEventPanelCompletedUgui completionPanel;

	SectorEventPanelTaskUgui taskPanel;

	/// <summary>
	/// Seconds the canvas takes to fade from fully visible to invisible.
	/// </summary>
	private const float FADEOUT_TIME = 20f;

	[SerializeField]
	private Image eventIcon;

	[SerializeField]
	private TextMeshProUGUI nameLabel;

	[SerializeField]
	private GameObject contentRoot;

	[SerializeField]
	private UguiCollapseButtonImageSwitcher collapseImageSwitcher;

	[SerializeField]
	private CanvasGroup canvasGroup;

	[SerializeField]
	private Animation flashAnim;

	public SectorEvent SectorEvent
	{
		get;
		private set;
	}

	float flashDuration;

	float flashTime;

	private bool isMouseOver;

	public void ApplyEventCard(SectorEventCard sectorEventCard)
	{
		Texture2D icon = sectorEventCard.Icon;
		Rect sprRect = new Rect(0f, 0f, icon.width, icon.height);
		// Builds a centred sprite from the whole icon texture at 100 pixels per unit.
		eventIcon.sprite = Sprite.Create(icon, sprRect, new Vector2(0.5f, 0.5f), 100f);
		nameLabel.text = Gui.BsgoLocalization.Get(sectorEventCard.Name);
		// Because the completion panel already exists, a later ShowRewards skips its
		// expand-and-replace branch and reuses this panel.
		completionPanel = this.CreateCompletionPanel();
		SetCurrentPanel(completionPanel);
	}

	public void ApplySectorEvent(SectorEvent sectorEvent)
	{
		SectorEvent = sectorEvent;
		// Everything that needs card data waits for IsLoaded. The closing Refresh flashes and, if
		// the event has already ended, switches straight to the completion panel.
		sectorEvent.SectorEventCard.IsLoaded.AddHandler(delegate
		{
			eventIcon.sprite = Gui.Tools.TexToSprite(sectorEvent.SectorEventCard.Icon);
			eventIcon.SetNativeSize();
			nameLabel.text = sectorEvent.SectorEventCard.Name;
			taskPanel = UguiTools.CreateChild<SectorEventPanelTaskUgui>("AccordeonSidebarRight/SectorEventPanelTaskUgui", contentRoot.transform);
			taskPanel.SetDescriptionText(Gui.BsgoLocalization.Get(sectorEvent.Description));
			SetCurrentPanel(taskPanel);
			Refresh();
		});
	}

	private SectorEventPanelCompletedUgui CreateCompletionPanel()
	{
		return UguiTools.CreateChild<SectorEventPanelCompletedUgui>("AccordeonSidebarRight/SectorEventPanelCompletedUgui", contentRoot.transform);
	}

	private SectorEventPanelProtectTaskUgui CreateProtectionTaskPanel()
	{
		return UguiTools.CreateChild<SectorEventPanelProtectTaskUgui>("AccordeonSidebarRight/SectorEventPanelProtectTaskUgui", contentRoot.transform);
	}

	IEnumerator TestRewards(SectorEvent sectorEvent)
	{
		yield return new WaitForSeconds(10f);

		List<ShipItem> items = new List<ShipItem>();

		for (int i = 0; i < 3; i++)
		{
			items.Add(Game.Me.Hold[i + 3]);
		}
		SectorEventReward reward = new SectorEventReward(sectorEvent.ObjectID, sectorEvent.GUICard.CardGUID, SectorEventRanking.Gold, items);
		ShowRewards(reward);
	}

	public void ToggleCollapse()
	{
		Collapsed = !Collapsed;
	}

	/// <summary>
	/// Starts false without going through the setter, so the image switcher is first told on the
	/// first assignment.
	/// </summary>
	private bool _collapsed = false;

	private bool Collapsed
	{
		get
		{
			return _collapsed;
		}
		set
		{
			_collapsed = value;
			collapseImageSwitcher.OnCollapseEvent(_collapsed);
			contentRoot.SetActive(!_collapsed);
		}
	}

	/// <summary>
	/// When no completion panel exists yet, the tracker is expanded and the task panel is replaced
	/// first; a missing or already destroyed taskPanel is skipped.
	/// </summary>
	public void ShowRewards(SectorEventReward reward)
	{
		if (completionPanel == null)
		{
			Collapsed = false;
			if (taskPanel != null)
			{
				Destroy(taskPanel.gameObject);
			}

			if (completionPanel == null)
			{
				completionPanel = CreateCompletionPanel();
				SetCurrentPanel(completionPanel);
			}
			completionPanel.Initialize(SectorEvent.State, SectorEvent.OwnerFaction);
		}
		completionPanel.ShowReward(reward);
		ActivateCloseButton();
		// The fade starts after the reward is shown, so the reward stays visible at most
		// FADEOUT_TIME seconds unless the pointer rests on the tracker.
		FadeOutAndClose();
	}

	public void Refresh()
	{
		Flash();
		// Each Refresh adds one more IsLoaded handler, and each one sets the upper-cased localized
		// name.
		SectorEvent.SectorEventCard.IsLoaded.AddHandler(delegate
		{
			nameLabel.text = Gui.BsgoLocalization.Get(SectorEvent.SectorEventCard.Name).ToUpperInvariant();
		});

		// Only a final state, Failed or Success, brings in the completion panel. Other states just
		// flash.
		if (SectorEvent.State == SectorEventState.Failed || SectorEvent.State == SectorEventState.Success)
		{
			if (taskPanel != null)
			{
				Destroy(taskPanel.gameObject);
			}

			if (completionPanel == null)
			{
				completionPanel = CreateCompletionPanel();
				SetCurrentPanel(completionPanel);
			}
			// Initialized with the current state and owner faction even when the panel already
			// came from ApplyEventCard.
			completionPanel.Initialize(SectorEvent.State, SectorEvent.OwnerFaction);
			SetCurrentPanel(completionPanel);

			FadeOutAndClose();
		}
	}

	private void Flash()
	{
		flashAnim.Play();
	}

	private void ActivateCloseButton()
	{
	}

	public void UpdateTasks(List<SectorEventTask> tasks)
	{
		if (tasks.Count > 0)
		{
			var task = tasks[0];
			var sectorEventTaskCompleted = task.TaskState == SectorEventState.Failed || task.TaskState == SectorEventState.Success;
			// Only the first task is used. If it has already finished, the current panel stays as
			// it is.
			if (sectorEventTaskCompleted) return;

			if (taskPanel != null)
			{
				Destroy(taskPanel.gameObject);
			}
			// Only Protect tasks get a new panel. For other types the old task panel is destroyed
			// and nothing replaces it.
			switch (task.TaskType)
			{
				case SectorEventTaskType.Protect:
					{
						taskPanel = CreateProtectionTaskPanel();
						(taskPanel as SectorEventPanelProtectTaskUgui).Initialize((SectorEventProtectTask)task, SectorEvent.OwnerFaction);
						SetCurrentPanel(taskPanel);
					}
					break;
			}
		}
	}

	private void Close()
	{
		if (SectorEvent != null)
		{
			FacadeFactory.GetInstance().SendMessage(Message.SectorEventTerminated, SectorEvent.ObjectID);
		}
	}

	private Color GetFlashColor()
	{
		return Game.Me.Faction == Faction.Cylon ? new Color(1f, 0.8f, 0.83f) : new Color(0.8f, 0.94f, 1f);
	}

	private void FadeComponent(Gui.GuiImage image, float a)
	{
		if (image == null)
		{
			return;
		}
		Color color;
		if (image.OverlayColor != null)
		{
			color = image.OverlayColor.Value;
		}
		else
		{
			color = Color.white;
		}
		color.a = a;
		image.OverlayColor = color;
	}

	private void FadeComponent(Gui.GuiButton button, float a)
	{
		if (button == null)
		{
			return;
		}
		Color white = (!button.OverlayColor.HasValue) ? Color.white : button.OverlayColor.Value;
		white.a = a;
		button.OverlayColor = white;
	}

	private void FadeOutAndClose()
	{
		// Tweens a value from 1 to 0 over FADEOUT_TIME; with the default linear ease it is 0.75
		// after 5 seconds. Hovering forces alpha 1, but the tween keeps running, so leaving
		// resumes at its current value and completion still deactivates the tracker.
		LeanTween.value(base.gameObject, 1f, 0f, FADEOUT_TIME).setOnUpdate(delegate(float alpha)
		{
			canvasGroup.alpha = isMouseOver ? 1f : alpha;
		}).setOnComplete(delegate
		{
			// Skips deactivation if the tracker was destroyed before the tween finished.
			if (base.gameObject != null)
			{
				base.gameObject.SetActive(false);
			}
		});
	}

	private void SetCurrentPanel(SectorEventPanel panel)
	{
		// Without includeInactive, only panels that are active now are found. They are all hidden,
		// then the given panel is shown and the tracker expanded.
		SectorEventPanel[] componentsInChildren = GetComponentsInChildren<SectorEventPanel>();
		foreach (SectorEventPanel sectorEventPanel in componentsInChildren)
		{
			sectorEventPanel.gameObject.SetActive(false);
		}
		panel.gameObject.SetActive(true);
		Collapsed = false;
	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The fade tween reads this on every update to keep the tracker fully opaque while it is
        // hovered.
        isMouseOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isMouseOver = false;
    }
}
