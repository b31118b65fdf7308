/*
 * Gives every panel the same colours and assets from one static place. The colour fields are built
 * once, when the class is first used. Each font and texture getter asks ResourceLoader for its
 * asset path anew on every read and holds no reference itself.
 */
using UnityEngine;

namespace Gui
{
	// The shared look of the panel toolkits: fonts, colours and the common button textures. Assets go
	// through ResourceLoader, which caches them per level and picks the faction variant.
	public static class Options
	{
		/// <summary>
		/// The colours are plain static fields, not readonly, so assigning one changes the look of
		/// every element that reads it afterwards. Color is a struct, so an element that copied a
		/// value earlier keeps the old one.
		/// </summary>
		public static Color NormalColor = ColorUtility.MakeColorFrom0To255(195, 228, 239);
		public static Color OverColor = ColorUtility.MakeColorFrom0To255(255, 255, 255);
		/// <summary>
		/// MouseOverColor starts equal to NormalColor, and StrikeHudElementsColor starts equal to
		/// ProgressBarColor. They are separate fields, so either can be changed on its own.
		/// </summary>
		public static Color MouseOverColor = ColorUtility.MakeColorFrom0To255(195, 228, 239);
		public static Color MouseOverInvertColor = ColorUtility.MakeColorFrom0To255(14, 14, 14);
		public static Color PositiveColor = ColorUtility.MakeColorFrom0To255(107, 189, 78);
		public static Color NegativeColor = ColorUtility.MakeColorFrom0To255(214, 54, 54);
		public static Color BackgroundColor = ColorUtility.MakeColorFrom0To255(94, 94, 94);
		public static Color ProgressBarColor = ColorUtility.MakeColorFrom0To255(61, 191, 153);
		public static Color ColorDarkened = ColorUtility.MakeColorFrom0To255(120, 140, 150);
		public static Color StrikeHudElementsColor = ColorUtility.MakeColorFrom0To255(61, 191, 153);

		/// <summary>
		/// The path string is the only link to the asset. Renaming or moving a font or texture
		/// means changing the path here, and every caller picks up the change through the getter.
		/// </summary>
		public static Font FontBGM_BT
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/BGM BT"); }
		}

		public static Font FontDS_DIGIB
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/DS-DIGIB"); }
		}

		public static Font FontDS_EF_M
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/DS EF M"); }
		}

		public static Font FontVerdana
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/Verdana"); }
		}

		public static Font FontEurostileT
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/EurostileT"); }
		}

		public static Font fontEurostileTRegCon
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/EurostileT RegCon"); }
		}

		public static Font fontEurostileTBlaExt
		{
			get { return ResourceLoader.Load<Font>("GUI/Fonts/EurostileT BlaExt"); }
		}

		/// <summary>
		/// Button textures come in normal, over, pressed and inactive states, the same four states
		/// as the checkbox set below. The close button has only normal, over and pressed textures.
		/// </summary>
		public static Texture2D buttonNormal
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/button_normal"); }
		}

		public static Texture2D buttonOver
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/button_over"); }
		}

		public static Texture2D buttonPressed
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/button_pressed"); }
		}

		public static Texture2D buttonInactive
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/button_inactive"); }
		}

		public static Texture2D closeButtonNormal
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/close_normal"); }
		}

		public static Texture2D closeButtonOver
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/close_over"); }
		}

		public static Texture2D closeButtonPressed
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/close_pressed"); }
		}

		// The _x variants show the ticked box.
		public static Texture2D checkboxNormal
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox"); }
		}

		public static Texture2D checkboxNormal_x
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_x"); }
		}

		public static Texture2D checkboxOver
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_over"); }
		}

		public static Texture2D checkboxOver_x
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_over_x"); }
		}

		public static Texture2D checkboxPressed
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_pressed"); }
		}

		public static Texture2D checkboxPressed_x
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_pressed_x"); }
		}

		public static Texture2D checkboxInactive
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_inactive"); }
		}

		public static Texture2D checkboxInactive_x
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/checkbox_inactive_x"); }
		}

		/// <summary>
		/// The three queue textures share one base name: the plain texture is the normal state, and
		/// the _up and _down suffixes mark the other two.
		/// </summary>
		public static Texture2D QueueSelectTextureUp
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/queue_select_up"); }
		}

		public static Texture2D QueueSelectTextureNormal
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/queue_select"); }
		}

		public static Texture2D QueueSelectTextureDown
		{
			get { return ResourceLoader.Load<Texture2D>("GUI/Common/queue_select_down"); }
		}
	}
}
