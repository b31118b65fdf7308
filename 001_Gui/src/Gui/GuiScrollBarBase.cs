/*
 * Base scroll bar panel loaded from a layout that provides a slide bar and two arrow buttons.
 * m_scrollPosition is the slide bar's offset in pixels along a track of length m_sliderDistance.
 * Arrow presses, wheel steps and slide bar drags all go through ScrollAmount, which clamps the
 * offset and reports the change through OnScroll. Subclasses supply the track length and the
 * button layout by overriding ScrollAmount and ElementHasChanged.
 */
using System;
using UnityEngine;
using BsgoEditor.GUIEditor;
using Gui;


namespace Gui
{
	public class GuiScrollBarBase : GuiPanel
	{
		#region Variables

		/// <summary>
		/// Pixels the slide bar moves per arrow press or wheel step.
		/// </summary>
		protected const float							mc_scrollSpeed			= 20.0f;
		
		[HideInInspector]
		protected GuiButton 							m_slideBar;
		[HideInInspector]
		protected GuiButton 							m_negativeScrollButton;
		[HideInInspector]
		protected GuiButton 							m_positiveScrollButton;
		
		[HideInInspector]
		public Action<float> 							OnScroll				= null;
		
		[HideInInspector]
		protected float 								m_scrollDistance 		= 0.0f;
		[HideInInspector]
		protected float 								m_sliderDistance 		= 0.0f;
		protected bool 									m_alwaysShow			= false;
		[HideInInspector]
		protected float 								m_scrollPosition 		= 0.0f;

		#endregion



		#region Properties
		
		public float 									ScrollDistance
		{
			// A new content length re-runs ScrollAmount(0), so the offset is clamped again.
			get { return m_scrollDistance;} set { if ( m_scrollDistance != value ) { m_scrollDistance = value; ScrollAmount(0.0f); } } 
		}


		public bool 									AlwaysShow																										{ get { return m_alwaysShow; }
																																										set { m_alwaysShow = value; } }
		
		/// <summary>
		/// Scales the slide bar offset by content length over track length; an offset of 10, a
		/// content length of 1000 and a track of 200 give 50.
		/// </summary>
		public float 									ScrollPosition 			{ get { return m_scrollPosition*(m_scrollDistance/m_sliderDistance); } }

		#endregion




		#region Constructors
		
		protected GuiScrollBarBase(string layoutFile)
		: base(layoutFile)
		{
			Initialize();
		}
		
		public GuiScrollBarBase()
		: base("GUI/_NewGui/layout/scrollBarLayout")
		{
			Initialize();
		}

		public GuiScrollBarBase(GuiScrollBarBase copy)
		: base(copy)
		{
			this.OnScroll = copy.OnScroll;
			m_alwaysShow = copy.m_alwaysShow;

			Initialize();
		}
		
		public GuiScrollBarBase(JScrollBarPanel json)
		: base(json)
		{
			m_alwaysShow = json.m_alwaysShow;

			Initialize();
		}
		
		#endregion
		
		
		
		
		#region Methods

		public override GuiElementBase CloneElement()
		{
			return new GuiScrollBarBase(this);
		}

		public override JElementBase Convert2Json ()
		{
			return new JScrollBarPanel(this);
		}

		public override void EditorDraw()
		{
			// The stencil clips the editor drawing of the bar and its children to this element's
			// rect.
			GuiElementBase.DrawElement.BeginStencil(this.Rect, true, false);

			base.EditorDraw ();

			for (int i=0; i<this.Children.Count; i++)
			if (this.Children[i].IsRendered) this.Children[i].EditorDraw();

			GuiElementBase.DrawElement.EndStencil();
		}

		public override void EditorUpdate ()
		{
			base.EditorUpdate ();
		}

		/// <summary>
		/// Expects the layout to contain buttons named slideBar, negativeArrow and positiveArrow,
		/// and wires the two arrows to the scroll steps.
		/// </summary>
		private void Initialize()
		{
			m_slideBar 				= this.Find<GuiButton>("slideBar");

			m_negativeScrollButton  = this.Find<GuiButton>("negativeArrow");
			m_negativeScrollButton.Pressed = this.ScrollNegative;

			m_positiveScrollButton  = this.Find<GuiButton>("positiveArrow");
			m_positiveScrollButton.Pressed = this.ScrollPositive;

			m_scrollPosition		= 0.0f;
			this.ScrollAmount(0.0f);

		}

		protected virtual void ScrollAmount(float amount)
		{
			float tmp = m_scrollPosition + amount;
			float min = 0;
			// The offset may range from 0 to the track length minus the slide bar height; with a
			// track of 200, a bar of 50 and an offset of 140, a step of +20 is clamped to 150.
			float max = m_sliderDistance - m_slideBar.SizeY;

			tmp = Mathf.Max(min, Mathf.Min(max, tmp));
			
			if ( m_scrollPosition != tmp && OnScroll != null )
			{
				// OnScroll receives the old offset minus the new one, so moving the slide bar down
				// by 10 reports -10.
				OnScroll(m_scrollPosition - tmp);
				m_scrollPosition = tmp;
			}


		}

		protected virtual void ElementHasChanged()
		{
			// Resets the offset and track to zero; the clamp in ScrollAmount then keeps the offset
			// at 0.
			m_scrollPosition		= 0.0f;
			m_sliderDistance		= 0.0f;
			this.ScrollAmount(0.0f);
		}

		public void ScrollNegative()
		{
			this.ScrollAmount(-mc_scrollSpeed);
		}

		public void ScrollPositive()
		{
			this.ScrollAmount(+mc_scrollSpeed);
		}

		#endregion
		
		
		
		
		#region Event methods

		public override bool MouseDown (float2 position, KeyCode key)
		{
			// A press reaches a button only if it is inside that button and the button handles it;
			// pressing the slide bar marks it held so MouseMove can drag it.
			if (m_slideBar.Contains(position))
			if (m_slideBar.MouseDown(position, key))
			{
				m_slideBar.IsPressedManual = true;
				return true;
			}

			if (m_negativeScrollButton.Contains(position))
			if (m_negativeScrollButton.MouseDown( position, key ))
				return true;

			if (m_positiveScrollButton.Contains( position ))
			if (m_positiveScrollButton.MouseDown( position, key ))
				return true;

			// Otherwise the press counts as handled only when it falls inside the bar.
			return this.Contains(position);
		}

		public override bool MouseUp (float2 position, KeyCode key)
		{
			// Releasing the mouse anywhere ends a drag, even outside the slide bar.
			m_slideBar.IsPressedManual = false;

			if (m_slideBar.Contains(position))
			if (m_slideBar.MouseUp(position, key))
				return true;

			if (m_negativeScrollButton.Contains(position))
			if (m_negativeScrollButton.MouseUp( position, key ))
				return true;

			if (m_positiveScrollButton.Contains( position ))
			if (m_positiveScrollButton.MouseUp( position, key ))
				return true;


			return this.Contains(position);
		}

		public override bool MouseMove (float2 position, float2 previousPosition)
		{
			m_slideBar.MouseMove( position, previousPosition);
			m_negativeScrollButton.MouseMove( position, previousPosition);
			m_positiveScrollButton.MouseMove( position, previousPosition);

			// While the slide bar is held, it follows the vertical mouse movement.
			if ( m_slideBar.IsPressedManual )
				ScrollAmount(position.y - previousPosition.y);

			return base.MouseMove (position, previousPosition);
	
		}

		public override bool ScrollUp (float2 position)
		{
			this.ScrollNegative();
			return true;
		}

		public override bool ScrollDown (float2 position)
		{
			this.ScrollPositive();
			return true;
		}
		
		#endregion
	}
}
