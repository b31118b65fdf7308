using UnityEngine;
using System;

/// <summary>
/// Vertical scroller class
/// </summary>
public class GUIVScroller : GUIPanel
{
	public GUIVScroller(float areaHeight, Texture2D sliderTexture, SmartRect parent) : base(parent)
	{
		IsRendered = true;
		scroller = new GUIImageNew(sliderTexture, root);

        root.Height = areaHeight;
        root.Width = 5;

        scroller.Position = new float2(0, 0);

		RecalculateAbsCoords();
	}

	public float MinScrollerHeight
	{
		get { return scroller.Texture.height;  }
	}

	public float MaxScrollerHeight
	{
		// The slider may take at most 70 percent of the track.
		get { return root.Height * MAX_SCROLLER_PERCENT_LIMIT;  }
	}

	public bool IsScrolling
	{
		get {return isScrolling;  }

		set
		{
			isScrolling = value;
			offsetToUpperY = 0;
			if (isScrolling)
			{
				// Stores where inside the slider the grab happened, measured from its top edge, so
				// dragging does not make the slider jump.
				offsetToUpperY = MouseSetup.MousePositionGui.y - (scroller.SmartRect.AbsPosition.y - scroller.SmartRect.Height / 2);
			}
		}
	}

	/// <summary>
	/// value can be from 0 to 1
	/// sets scroller position according to value
	/// </summary>
	public float Value
	{
		get { return scrollPosition; }

		set
		{
			scrollPosition = Mathf.Clamp(value, 0, 1); 
			// Positions are centre based; for a 100 high track and 20 high slider, Value 0.5 gives
			// 0.5 * 80 + 10 - 50 = 0, the middle.
			float max = root.Height - scroller.SmartRect.Height;
			float localScrollPosition = scrollPosition * max + scroller.SmartRect.Height / 2;
			localScrollPosition -= root.Height / 2;
			scroller.Position = new float2(0, Mathf.Clamp(localScrollPosition, -root.Height / 2, root.Height / 2));
			scroller.RecalculateAbsCoords();
		}
	}

	/// <summary>
	/// Changes scroller height
	/// </summary>
	/// Value can be from 0 to 1
	public float ScrollerHeight
	{
		get { return scroller.Rect.height; }
		set
		{
			// 0 gives the texture height and 1 gives 70 percent of the track; if the texture is
			// taller than that, larger values shrink the slider.
			float localScrollerHeight = MinScrollerHeight + value * (MaxScrollerHeight - MinScrollerHeight);
			scroller.SmartRect.Height = localScrollerHeight;
			// Sets the position again so the resized slider stays inside the track.
			Value = Value;
		}

	}

	const float MAX_SCROLLER_PERCENT_LIMIT = 0.7f;
	public GUIImageNew scroller;

	float scrollPosition;
	bool isScrolling;
	float offsetToUpperY;

	public override void Draw()
	{
		base.Draw();
		scroller.Draw();
	}

	public override void RecalculateAbsCoords()
	{
		base.RecalculateAbsCoords();
		scroller.RecalculateAbsCoords();
	}

	/// <summary>
	/// This method intended for using GUIPanel derived objects (Menu for example)
	/// so if mouseDown hits a scroller we start to srcoll
	/// and we claim to panel manager that a scroller is the one and it (scroller) started scrolling itself already
	/// otherwise we delegate handling to panelManager by returning false
	/// </summary>
	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse0 && scroller.Contains(mousePosition))
		{
			IsScrolling = true;
			return true;
		}
		return false;
	}

	public override void OnMouseMove(float2 mousePosition)
	{
		if (IsScrolling)
		{
			float localMousePosY = mousePosition.y - (root.AbsPosition.y - root.Height / 2);
			// Subtracting the grab offset keeps the slider under the cursor; clamping keeps it
			// inside the track before it is turned into a 0 to 1 value.
			localMousePosY = Mathf.Clamp(localMousePosY - offsetToUpperY, 0, root.Height - scroller.SmartRect.Height);
			Value = Mathf.Clamp01(localMousePosY / (root.Height - scroller.SmartRect.Height));
		}
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse0 && IsScrolling)
		{
			IsScrolling = false;
			return true;
		}
		return false;
	}

	public override bool Contains(float2 point)
	{
		// Only the slider counts as a hit, not the whole track.
		return scroller.Contains(point);
	}

}
