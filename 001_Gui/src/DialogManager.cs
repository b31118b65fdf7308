/*
 * Runs the on-screen conversation as a small state machine that Update polls every frame. NPC
 * remarks arrive through ShowNpcMark into a queue and are shown one page at a time. Each page
 * holds the WaintingForSpace state until the player presses Space or clicks the NPC text. Player
 * answers arrive through ShowPcMark and become clickable option entities once the NPC queue is
 * empty. Picking an option by mouse, arrow keys, number keys 1 to 4 or Space sends the chosen
 * index and an advance request out through the facade, and OnStopDialog resets the queues and
 * state between conversations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	/// <summary>
	/// Waiting accepts new pages and answer input; WaintingForSpace blocks both until the current
	/// NPC page is dismissed.
	/// </summary>
	private enum DialogState
	{
		Waiting,
		WaintingForSpace
	}

	public GameObject dialogHolder;

	public GameObject spacetextHolder;

	private DialogState dialogState;

	/// <summary>
	/// Option objects built by ShowPcAnswerList, in the same order as the answers, so a selection
	/// index here is also the answer's position.
	/// </summary>
	private List<GameObject> usedDialogOptions = new List<GameObject>();

	private List<Remark> answerList = new List<Remark>();

	private List<Remark> npcTextList = new List<Remark>();

	/// <summary>
	/// Answer count taken before answerList is cleared; it bounds arrow-key movement.
	/// </summary>
	private int avaibleAnswers;

	/// <summary>
	/// Index of the keyboard-highlighted option, or -1 when nothing is highlighted.
	/// </summary>
	private int virtualSelection = -1;

	private string npcName;

	/// <summary>
	/// Set by a click on the NPC text and consumed by Update in place of a Space press.
	/// </summary>
	private bool continueDialog;

	public string NpcName
	{
		get
		{
			return npcName;
		}
		set
		{
			npcName = value;
		}
	}

	/// <summary>
	/// The list is stored by reference, not copied, so the later Clear calls also empty the
	/// caller's list.
	/// </summary>
	public void ShowPcMark(List<Remark> pcMark)
	{
		answerList = pcMark;
	}

	public void OnStopDialog()
	{
		dialogState = DialogState.Waiting;
		continueDialog = false;
		npcTextList.Clear();
		answerList.Clear();
	}

	public void ShowPcAnswerList()
	{
		NGUITools.SetActive(spacetextHolder, false);
		ClearHolder();
		for (int i = 0; i < usedDialogOptions.Count; i++)
		{
			UnityEngine.Object.Destroy(usedDialogOptions[i]);
		}
		usedDialogOptions.Clear();
		virtualSelection = -1;
		avaibleAnswers = answerList.Count;
		// Options stack downward 32 units apart starting at y = -22, so the first sits at -22 and
		// the third at -86.
		int num = -22;
		for (int j = 0; j < answerList.Count; j++)
		{
			GameObject gameObject = DialogEntity.Create(dialogHolder);
			usedDialogOptions.Add(gameObject);
			DialogEntity componentInChildren = usedDialogOptions[j].GetComponentInChildren<DialogEntity>();
			if (componentInChildren == null)
			{
				Debug.LogError("SCRIPT NOT FOUND ON Prefab");
				return;
			}
			componentInChildren.Init(answerList[j].phrase, answerList[j].index, answerList[j].symbol);
			componentInChildren.clickDelegate = IndexClicked;
			gameObject.transform.localPosition = new Vector3(0f, num - j * 32);
		}
		GameObject gameObject2 = new GameObject("_playerName");
		PositionUtils.CorrectTransform(dialogHolder, gameObject2);
		UILabel uILabel = GuiWidgetsFactory.AddLabel(gameObject2, new Vector2(500f, 26f), ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_NPC_NAME), 10, 16, UIWidget.Pivot.TopLeft, UILabel.Overflow.ResizeHeight);
		uILabel.text = Game.Me.Name.ToUpper();
		gameObject2.transform.localPosition = Vector3.zero;
		// Clearing here stops Update's answer branch from rebuilding the options on every frame.
		answerList.Clear();
		dialogState = DialogState.Waiting;
	}

	private void ClearHolder()
	{
		// Object.Destroy is deferred to the end of the frame, so the child count and indices stay
		// valid while the loop runs.
		int childCount = dialogHolder.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			UnityEngine.Object.Destroy(dialogHolder.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Pops the oldest queued NPC remark and replaces the holder contents with it; does nothing
	/// when the queue is empty.
	/// </summary>
	private void ShowNpcText()
	{
		Remark remark = null;
		if (npcTextList.Count > 0)
		{
			ClearHolder();
			remark = npcTextList[0];
			npcTextList.RemoveAt(0);
		}
		else
		{
			return;
		}
		GameObject gameObject = DialogNpcEntity.Create(npcName.ToUpper(), remark.phrase, dialogHolder);
		gameObject.GetComponent<DialogNpcEntity>().handleClick = NpcDialogClick;
		// Shows the pulsing hint that Space or a click continues.
		NGUITools.SetActive(spacetextHolder, true);
	}

	/// <summary>
	/// Queues the remark and sends DialogAdvance at once, before the remark is displayed.
	/// </summary>
	public void ShowNpcMark(Remark npcMark)
	{
		npcTextList.Add(npcMark);
		FacadeFactory.GetInstance().SendMessage(Message.DialogAdvance);
	}

	/// <summary>
	/// Called back by an option entity; reports the index through DialogClickedIndex and then sends
	/// DialogAdvance, in that order.
	/// </summary>
	private void IndexClicked(int index)
	{
		FacadeFactory.GetInstance().SendMessage(Message.DialogClickedIndex, index);
		FacadeFactory.GetInstance().SendMessage(Message.DialogAdvance);
		dialogState = DialogState.Waiting;
	}

	private void NpcDialogClick()
	{
		continueDialog = true;
	}

	private void Update()
	{
		// A queued NPC page takes priority over answers, and switching state first keeps the
		// Waiting input block below from acting on the same frame.
		if (dialogState == DialogState.Waiting && npcTextList.Count > 0)
		{
			dialogState = DialogState.WaintingForSpace;
			ShowNpcText();
		}
		if (dialogState == DialogState.Waiting && npcTextList.Count == 0 && answerList.Count > 0)
		{
			dialogState = DialogState.Waiting;
			ShowPcAnswerList();
		}
		if (dialogState == DialogState.Waiting)
		{
			int num = virtualSelection;
			// From -1, Up does nothing and Down selects the first option; both stay within 0 to
			// avaibleAnswers - 1.
			if (Input.GetKeyUp(KeyCode.UpArrow) && virtualSelection > 0)
			{
				virtualSelection--;
			}
			if (Input.GetKeyUp(KeyCode.DownArrow) && virtualSelection < avaibleAnswers - 1)
			{
				virtualSelection++;
			}
			// Number keys 1 to 4 jump straight to options 0 to 3, but only when that many options
			// exist.
			if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
			{
				if (usedDialogOptions.Count > 0)
				{
					virtualSelection = 0;
				}
			}
			if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
			{
				if (usedDialogOptions.Count > 1)
				{
					virtualSelection = 1;
				}
			}
			if (Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3))
			{
				if (usedDialogOptions.Count > 2)
				{
					virtualSelection = 2;
				}
			}
			if (Input.GetKeyUp(KeyCode.Alpha4) || Input.GetKeyUp(KeyCode.Keypad4))
			{
				if (usedDialogOptions.Count > 3)
				{
					virtualSelection = 3;
				}
			}
			// On a change only, the old option returns to the normal color and the new one takes
			// the hover color.
			if (num != virtualSelection)
			{
				if (num != -1)
				{
					ChangeColorState(num, WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL);
				}
				ChangeColorState(virtualSelection, WidgetColorType.DIALOG_ANSWER_COLOR_HOVER);
			}
			// With a single option, Space picks it even when nothing is highlighted.
			if (Input.GetKeyUp(KeyCode.Space) && usedDialogOptions.Count == 1)
			{
				usedDialogOptions[0].GetComponentInChildren<DialogEntity>().OnClick();
			}
			else if (Input.GetKeyUp(KeyCode.Space) && virtualSelection > -1)
			{
				usedDialogOptions[virtualSelection].GetComponentInChildren<DialogEntity>().OnClick();
			}
		}
		if (dialogState != DialogState.WaintingForSpace)
		{
			return;
		}
		// If both queues are empty, ShowNpcText returns without effect and the state stays
		// WaintingForSpace.
		if (Input.GetKeyUp(KeyCode.Space) || continueDialog)
		{
			continueDialog = false;
			if (npcTextList.Count == 0 && answerList.Count > 0)
			{
				ShowPcAnswerList();
			}
			else
			{
				ShowNpcText();
			}
		}
	}

	/// <summary>
	/// Recolors the first label and sprite found in the option; if there is no label, the sprite is
	/// left unchanged.
	/// </summary>
	private void ChangeColorState(int oldSelected, WidgetColorType colorType)
	{
		UILabel componentInChildren = usedDialogOptions[oldSelected].GetComponentInChildren<UILabel>();
		if (componentInChildren == null)
		{
			return;
		}
		componentInChildren.color = ColorManager.currentColorScheme.Get(colorType);
		UISprite componentInChildren2 = usedDialogOptions[oldSelected].GetComponentInChildren<UISprite>();
		if (componentInChildren2 == null)
		{
			return;
		}
		componentInChildren2.color = ColorManager.currentColorScheme.Get(colorType);
	}
}
