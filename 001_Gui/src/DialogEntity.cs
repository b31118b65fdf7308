/*
 * Clickable dialog line. Create builds the whole object in code: a text label, a type icon, a
 * hover background, button components and a collider. It then stores these widgets in the private
 * fields, after which Init fills in the text, the icon and the index. OnClick reports the stored
 * index to clickDelegate, so whoever owns a list of entries learns which line was chosen.
 */
using System;
using UnityEngine;

	public class DialogEntity : MonoBehaviour
	{
		/// <summary>
		/// Receives the index given to Init when the entry is clicked; while null, clicks are
		/// ignored.
		/// </summary>
		public DialogIndexClicked clickDelegate;
		
		[SerializeField]
		private UILabel dialogText;
		[SerializeField]
		private UISprite dialogTypeSprite;
		[SerializeField]
		private UISprite backgroundSprite;
		private int index;
		
		/// <summary>
		/// An empty type falls back to the info icon. Otherwise the sprite name is the prefix plus
		/// the type, so type "quest" gives "dialog_quest". A null type is not equal to the empty
		/// string and yields the bare prefix.
		/// </summary>
		virtual public void Init(string text, int i ,string type = "")
		{
			index = i;
			string dialog_sprite_prefix = "dialog_";
			dialogText.text = text;
			if(type != string.Empty)
				dialogTypeSprite.spriteName = dialog_sprite_prefix + type;
			else
				dialogTypeSprite.spriteName = dialog_sprite_prefix + "info_dialog";

			backgroundSprite.spriteName = "transparent";
		}
		
		/// <summary>
		/// Raises the click event. The hover will receive a callback if registered.
		/// </summary>
		public void OnClick()
		{

			if(clickDelegate != null)
				clickDelegate(index);
		}
		
		public static GameObject Create(GameObject parent)
		{
			GameObject dialogObject = new GameObject("dialog_entity");
			PositionUtils.CorrectTransform(parent, dialogObject);
			
			DialogEntity dialog = dialogObject.AddComponent<DialogEntity>();
			GameObject textArea = new GameObject("_text");
			PositionUtils.CorrectTransform(dialogObject, textArea);
			// The label keeps a fixed width of 945 and grows in height to fit the text. It sits at
			// x 37, to the right of the 28-wide icon at the origin.
			UILabel dialogText = GuiWidgetsFactory.AddLabel(textArea, new Vector2(945f, 16f), ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL), 5, 16, UIWidget.Pivot.TopLeft, UILabel.Overflow.ResizeHeight);
			dialogText.effectStyle = UILabel.Effect.Outline;
			dialogText.effectDistance = new Vector2(1.5f, 1.5f);
			textArea.transform.localPosition = new Vector3(37,-6,0);
			
			UIButton clickSource = dialogObject.AddComponent<UIButton>();
			clickSource.defaultColor = ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_NPC_NAME);
			clickSource.hover = ImageUtils.HexStringToColor("f3c960");
			clickSource.pressed = ImageUtils.HexStringToColor("f3c960");
			clickSource.tweenTarget = textArea;
			clickSource.duration = 0.1f;
			
			
			
			
			GameObject obj = Resources.Load("GUI/gui_2013/gui_2013", typeof(GameObject)) as GameObject;
			if (obj == null) Debug.LogError("Atlas not found: GUI/gui_2013/ gui_2013");
			
			UIAtlas atlas = obj.GetComponent<UIAtlas>();
			GameObject dialogIconArea = new GameObject("_dialogType");
			
			PositionUtils.CorrectTransform(dialogObject, dialogIconArea);
			
			GameObject hoverBackground = new GameObject("_hoverBackground");
			
			PositionUtils.CorrectTransform(dialogObject, hoverBackground);
			 
			UISprite dialogIcon = dialogIconArea.AddComponent<UISprite>();
			dialogIcon.type = UIBasicSprite.Type.Simple;
			dialogIcon.pivot = UIWidget.Pivot.TopLeft;
			dialogIcon.width = 28;
			dialogIcon.height = 28;
			dialogIcon.transform.localPosition = new Vector3(0,0,0);
			dialogIcon.atlas = atlas;
			dialogIcon.pivot = UIWidget.Pivot.TopLeft;

			UISprite bgHover = hoverBackground.AddComponent<UISprite>();
			bgHover.type = UIBasicSprite.Type.Simple;
			bgHover.pivot = UIWidget.Pivot.TopLeft;
			bgHover.width = 300;
			bgHover.height = 28;
			bgHover.transform.localPosition = new Vector3(30,0,0);
			bgHover.atlas = atlas;
			bgHover.pivot = UIWidget.Pivot.TopLeft;

			
			// This button swaps the hover background between the transparent and hover sprites,
			// and the next one tints the icon. Both also overwrite clickSource's colours, so the
			// label ends up with the same normal and hover colours.
			var button = dialogObject.AddComponent<UIButton>();
			button.defaultColor = clickSource.defaultColor = ColorManager.currentColorScheme.Get (WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL);
			button.hover = ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_ANSWER_COLOR_HOVER);
			button.tweenTarget = hoverBackground;
			button.duration = 0.1f;
			button.normalSprite = "transparent";
			button.hoverSprite = "dialogue_hover_bg";
			
			var button2 = dialogObject.AddComponent<UIButton>();
			button2.defaultColor = clickSource.defaultColor = ColorManager.currentColorScheme.Get (WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL);
			button2.hover = clickSource.hover = button2.pressed = 
				clickSource.pressed = ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_ANSWER_COLOR_HOVER);
			button2.tweenTarget = dialogIconArea;
			button2.duration = 0.1f;		
			
			// The collider lets NGUI deliver hover and click events to this object, so it is added
			// after the widgets it is sized around.
			NGUITools.AddWidgetCollider(dialogObject);
			clickSource.enabled = true;
			button2.enabled = true;
			
			
			// Init and OnClick depend on these fields being set, either here or in the inspector.
			dialog.dialogText = dialogText;
			dialog.dialogTypeSprite = dialogIcon;
			dialog.backgroundSprite = bgHover;
			return dialogObject;
		}
	}
