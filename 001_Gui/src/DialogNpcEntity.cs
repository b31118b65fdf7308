/*
 * Shows one NPC remark with a typewriter effect. Create builds the name and text labels and a wide
 * click collider, Init stores the text, and LateUpdate reveals it at about 75 characters per
 * second. The first click completes the text at once. A click on the finished text calls
 * handleClick, which DialogManager uses to continue the conversation.
 */
using Gui;
using UnityEngine;

public class DialogNpcEntity : MonoBehaviour
{
	public AnonymousDelegate handleClick;

	[SerializeField]
	private UILabel npcNameLabel;

	[SerializeField]
	private UILabel textLabel;

	public static string dialogText;

	private int drawIndex;

	private float lastUpdate;

	private bool drawFinished;

	public void Init(string npcName, string text)
	{
		npcNameLabel.text = npcName;
		dialogText = text;
		lastUpdate = Time.time;
	}

	public void OnClick()
	{
		if (textLabel.text.Length != dialogText.Length)
		{
			textLabel.text = dialogText;
			return;
		}
		if (handleClick != null)
		{
			handleClick();
		}
	}

	public static GameObject Create(string npcNameString, string text, GameObject parent)
	{
		GameObject gameObject = new GameObject("npc_entity");
		PositionUtils.CorrectTransform(parent, gameObject);
		DialogNpcEntity dialogNpcEntity = gameObject.AddComponent<DialogNpcEntity>();
		GameObject gameObject2 = new GameObject("_text");
		PositionUtils.CorrectTransform(gameObject, gameObject2);
		UILabel uILabel = GuiWidgetsFactory.AddLabel(gameObject2, new Vector2(945f, 16f), ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_NPC_TEXT), 5, 16, UIWidget.Pivot.TopLeft, UILabel.Overflow.ResizeHeight);
		gameObject2.transform.localPosition = new Vector3(0f, -28f, 0f);
		uILabel.spacingY = 4;
		GameObject gameObject3 = new GameObject("_npcName");
		PositionUtils.CorrectTransform(gameObject, gameObject3);
		UILabel uILabel2 = GuiWidgetsFactory.AddLabel(gameObject3, new Vector2(600f, 16f), ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_NPC_NAME), 5, 16, UIWidget.Pivot.TopLeft, UILabel.Overflow.ResizeHeight);
		gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
		dialogNpcEntity.textLabel = uILabel;
		dialogNpcEntity.npcNameLabel = uILabel2;
		NGUITools.AddWidgetCollider(gameObject);
		// The collider is widened to 4000 by 500 and shifted so that clicks anywhere across the
		// dialog area reach this entity.
		BoxCollider component = gameObject.GetComponent<BoxCollider>();
		component.center = new Vector3(500f, -250f);
		component.size = new Vector3(4000f, 500f, 0f);
		dialogNpcEntity.Init(npcNameString, text);
		return gameObject;
	}

	public void LateUpdate()
	{
		if (!drawFinished)
		{
			float time = Time.time;
			float elapsed = time - lastUpdate;
			// Characters due since lastUpdate. At 0.04 s elapsed this is 3, and the loop appends
			// up to 4 because it runs while drawn <= charsOwed, so each frame adds at least one
			// character.
			int charsOwed = (int)(elapsed * 75f);
			int drawn = 0;
			while (dialogText != null && textLabel.text.Length != dialogText.Length && drawn <= charsOwed)
			{
				drawn++;
				textLabel.text += dialogText[drawIndex];
				drawIndex++;
			}
			// lastUpdate moves forward only once a whole character is due, so time shorter than
			// one character keeps adding up across frames.
			if (charsOwed > 0)
			{
				lastUpdate = time;
			}
			if (textLabel.text.Length == dialogText.Length)
			{
				drawFinished = true;
			}
		}
	}
}
