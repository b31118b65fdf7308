/*
 * Exit button for dialogs. Start forces its background to a fixed sprite tinted with the dialog
 * answer normal colour, and OnHover switches the tint to the hover colour while the pointer is
 * over it.
 */
using UnityEngine;

	public class DialogExitBtn : ButtonWidget
	{
		private const string SPRITE_NAME = "btn_dialog_exit";
		
	
		public override void Start()
		{
			base.Start();
			
			if (this.bgSprite == null)
			{
				this.bgSprite = this.GetComponent<UISprite>();
			}
			
			this.bgSprite.spriteName = SPRITE_NAME;
			this.bgSprite.color = ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL);
		}
		
		public override void OnHover(bool isOver)
		{
			base.OnHover(isOver);
			
			if(bgSprite != null)
				bgSprite.color = isOver ? ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_ANSWER_COLOR_HOVER) : ColorManager.currentColorScheme.Get(WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL);
		}
	}
