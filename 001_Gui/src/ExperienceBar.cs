/*
 * Draws a horizontal experience bar along the bottom of the screen, lifted above the ticker when
 * one exists, from three-piece textured lines and evenly spaced divider marks. The constructor
 * must create the geometry, then load textures, then read sizes from them, because each step uses
 * what the one before made. Update turns the player's normalized experience into a 0 to 100 length
 * for the fill line, while the frame gets one fixed length that always draws at full width.
 * RecalculateAbsCoords recomputes the position and re-lays the dividers, and hovering shows a
 * localized experience tooltip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Gui;

public class ExperienceBar : GUIPanel
{
	/// ------- data -------
	static public bool ShowXpBar 
    { get; set; }
	private ChatTransform		frameParent;
	private ChatTransform		barParent;
	private ChatTransform		myRoot;

	private Line				frame;
	private Line				expBar;

	private DivideLines			divLines;

	public ExperienceBar() : base(null)
	{
		CreateGeometry();
		LoadTextures();
		SetupSizes();

		// Line.Draw clamps 255 down to 98, so the frame always spans the whole width.
		frame.SetLength(ExperienceMaxLevel);
		expBar.SetLength(ExperienceMaxLevel);
	}

	public override float Height{
		get { return myRoot.rect.height; }
	}

    private const int ExperienceMaxLevel = 255;
	/// ------- constructing -------
	private void CreateGeometry()
	{
		myRoot = new ChatTransform();

		frameParent = new ChatTransform();
		frameParent.parent = myRoot;
		barParent = new ChatTransform();
		barParent.parent = myRoot;

		frame = new Line( frameParent );
		expBar = new Line( frameParent );

		divLines = new DivideLines( frameParent );

	}

	private void LoadTextures()
	{
		frame.LoadTextures( "GUI/ExperienceBar/xpbar_frame" );
		expBar.LoadTextures( "GUI/ExperienceBar/xpbar" );
		divLines.LoadTextures( "GUI/ExperienceBar/" );
	}

	private void SetupSizes()
	{
		frame.TakeSizesFromTexture();
		expBar.TakeSizesFromTexture();

		divLines.TakeSizesFromTextures();

		// Needs the textures already loaded; the bar's height follows the frame's left cap
		// texture.
		myRoot.rect.height = frame.begin.texture.height;
	}

	private void SetExperienceLevel( int newValue )
	{
		// Example: normal experience 0.5 arrives from Update as 50. A value of 0 hides the fill
		// line entirely, because Line.Draw skips lengths below 1.
		expBar.SetLength( Mathf.Clamp( newValue, 0, 100 ) );
	}

	/// -------- rendering ---------
	public override void Update()
	{
		var me = Game.Me;
		if (me == null)
		    return;
		// The cast truncates toward zero, so 0.999 becomes 99.
		int value = (int)(me.NormalExperience * 100);
		SetExperienceLevel(value);
	}

	public override void Draw()
	{
	    if (!ShowXpBar)
	        return;

		frame.Draw();
		expBar.Draw();
		divLines.Draw();
	}

	public override void RecalculateAbsCoords()
	{
		base.RecalculateAbsCoords();

		myRoot.rect.x = 10;
		// Anchors the bar to the screen bottom, then raises it by the ticker height so the two do
		// not overlap.
		myRoot.rect.y = Screen.height - myRoot.rect.height;
		GuiTicker ticker = Game.Ticker;
		if (ticker != null)
		{
			myRoot.rect.y -= ticker.SizeY;
		}

		myRoot.rect.width = Screen.width - 20;

		frameParent.rect = new Rect(0, 0, myRoot.rect.width, myRoot.rect.height);
		barParent.rect = new Rect(2, 2, myRoot.rect.width - 4, myRoot.rect.height);

		divLines.Resize();
	}

	public override bool Contains(float2 point)
	{
		return myRoot.rect.Contains(point.ToV2());
	}

	public override bool OnShowTooltip(float2 mousePosition)
	{
		if(Contains(mousePosition))
		{
			const string tooltip = "%$bgo.etc.experience_bar_tooltip1%";
			string textToDisplay = BsgoLocalization.Get(tooltip, Game.Me.Experience);
			// The next-level line is appended only below level 20.
			if (Game.Me.Level < 20)
			{
				textToDisplay += BsgoLocalization.Get("%$bgo.etc.experience_bar_tooltip2%", Game.Me.Level + 1, Game.Me.NextLevelExperience);
			}
			SetTooltip(textToDisplay);
			Game.TooltipManager.ShowTooltip(advancedTooltip);
			return true;
		}
		return false;
	}


	/// ------------------------- inner structures ---------------------
	private class ChatTransform 
	{
		public ChatTransform parent;
		public Rect					rect;

		public ChatTransform()
		{
			parent = null;
			rect = new Rect();
		}

		public ChatTransform( ChatTransform another )
		{
			rect = another.rect;
			parent = another.parent;
		}

		/// <summary>
		/// Resolves a node's screen rect by recursively adding every ancestor's x and y offsets;
		/// width and height come from the node alone.
		/// </summary>
		public static Rect CalculateRect( ChatTransform node )
		{
			if( node.parent == null ) return node.rect;
	
			Rect parentRect = CalculateRect( node.parent );
			Rect ret = node.rect;
			ret.x += parentRect.x;
			ret.y += parentRect.y;
	
			return ret;
		}
	}

	private class Element
	{
		public Texture2D texture;
		public ChatTransform transform;

		public Element(ChatTransform parent)
		{
			transform = new ChatTransform();
			transform.parent = parent;
			texture = null;
		}
	}

	private class Line
	{
		private ChatTransform parent;
		public Element begin, end, middle;
		private int lineLength;

		public Line( ChatTransform parent )
		{
			this.parent = parent;
			begin = new Element( parent );
			end = new Element( parent );
			middle = new Element( parent );
		}

		public void SetLength( int value )
		{
			lineLength = value;
		}

		public void Draw()
		{
			if( lineLength > 0 )
			{
				Rect beginPos = ChatTransform.CalculateRect( begin.transform );
				GUI.DrawTexture( beginPos, begin.texture );

				float maxLength = parent.rect.width - begin.texture.width - end.texture.width;
				Rect middlePos = ChatTransform.CalculateRect( middle.transform );
				// The length minus the two caps maps onto 0 to 98. Example: length 51 gives 49/98,
				// so the middle fills half the width left after both caps. Lengths 1 and 2 draw
				// only the caps.
				middlePos.width = Mathf.Clamp( lineLength - 2, 0, 98 ) / 98.0f * maxLength;
				GUI.DrawTexture( middlePos, middle.texture );

				Rect endPos = ChatTransform.CalculateRect( end.transform );
				// The right cap is placed directly after the stretched middle, not at its own
				// stored x.
				endPos.x = beginPos.x + beginPos.width + middlePos.width;
				GUI.DrawTexture( endPos, end.texture );
			}
		}

		public void LoadTextures( string pathPrefix )
		{
			begin.texture = ResourceLoader.Load( pathPrefix + "_left" ) as Texture2D;
			end.texture = ResourceLoader.Load( pathPrefix + "_right" ) as Texture2D;
			middle.texture = ResourceLoader.Load( pathPrefix + "_center" ) as Texture2D;
		}

		public void TakeSizesFromTexture()
		{
			begin.transform.rect.width = begin.texture.width;
			begin.transform.rect.height = begin.texture.height;

			end.transform.rect.width = end.texture.width;
			end.transform.rect.height = end.texture.height;

			middle.transform.rect.width = middle.texture.width;
			middle.transform.rect.height = middle.texture.height;
			// The middle piece starts right after the left cap.
			middle.transform.rect.x = begin.texture.width;
		}
	}

	// ------ dividing lines ----------
	private class DivideLines
	{
		private ChatTransform parent;
		private Rect lineRect;
		private Texture2D divideLine;

		Vector2[] points;

		public DivideLines( ChatTransform parent )
		{
			this.parent = parent;
			points = new Vector2[0];
		}

		public void Draw()
		{
			for( int i = 0; i < points.Length; i ++ )
			{
				// Centers each marker texture horizontally on its point.
				lineRect.x = points[i].x - lineRect.width / 2.0f;
				lineRect.y = points[i].y;
				GUI.DrawTexture( lineRect, divideLine );
			}
		}

		public void LoadTextures( string pathPrefix )
		{
			divideLine = ResourceLoader.Load( pathPrefix + "xpbar_divideline" ) as Texture2D;
		}

		public void TakeSizesFromTextures()
		{
			lineRect = new Rect( 0, 0, divideLine.width, divideLine.height );
		}

		public void Resize()
		{
			Rect full = ChatTransform.CalculateRect( parent );
			List<Vector2> filter = new List<Vector2>();
			// The threshold is a tenth of the bar width, so the recursive halving puts markers at
			// the same fractions of the width at any screen size.
			CalcPointPosition( ( int )( full.width / 10.0f ), ref filter, new Vector2( full.x, full.y ), new Vector2( full.x + full.width, full.y ) );

			points = filter.ToArray();
		}

		private void CalcPointPosition( int threshold, ref List<Vector2> points, Vector2 left, Vector2 right )
		{	
			// Bisects each segment while its half length is at least the threshold. Example: width
			// 1000 gives threshold 100; half lengths of 500, 250 and 125 qualify but 62.5 does
			// not, which yields 7 marks, one at each eighth of the width.
			if( ( left - right ).magnitude / 2.0f < threshold )	return;

			Vector2 middle = new Vector2( ( left.x + right.x ) / 2.0f, left.y );
			points.Add( middle );
			CalcPointPosition( threshold, ref points, left, middle );
			CalcPointPosition( threshold, ref points, middle, right );
		}
	}
}
