/*
 * Holds at most one active tooltip, shows it after a delay and drops it when the pointer leaves it
 * or its parent. ShowTooltip hides a newly set tooltip and sets a deadline. Update turns the
 * tooltip on once Time.time passes that deadline.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedTooltipManager
	{
		private	GuiAdvancedTooltipBase	m_activeTooltip;
		private float					m_popupTime;
		private float					m_popupDelay = 0.25f;

		public GuiAdvancedTooltipManager()
		{
			m_activeTooltip = null;
		}

		public float PopupDelay
		{
			get { return m_popupDelay; }
			set { m_popupDelay = value; }
		}

		public void ShowTooltip(GuiAdvancedTooltipBase tooltip)
		{
			if (m_activeTooltip != tooltip)
			{
				m_activeTooltip = tooltip;

				if (m_activeTooltip != null)
				{
					m_activeTooltip.IsRendered = false;
				}

				// Example: a delay of 0.25 set at time 10.0 shows the tooltip at the first Update
				// after 10.25. Showing the same tooltip again keeps its deadline.
				m_popupTime = m_popupDelay + Time.time;
			}
		}

		/// <summary>
		/// With a tooltip argument it clears only when that tooltip is the active one; with null it
		/// always clears.
		/// </summary>
		public void HideTooltip(GuiAdvancedTooltipBase tooltip = null)
		{
			if (m_activeTooltip != null && tooltip != null)
			{
				if (tooltip == m_activeTooltip)
				{
					m_activeTooltip = null;
				}
			}
			else
			{
				m_activeTooltip = null;
			}
		}
		
		public void Update()
		{
			if (m_activeTooltip != null)
			{
				m_activeTooltip.Update();

				if (!m_activeTooltip.IsRendered && Time.time > m_popupTime)
				{
					m_activeTooltip.IsRendered = true;
				}
			}

		}

		public void Draw()
		{
			if (m_activeTooltip != null && m_activeTooltip.IsRendered)
			{
				m_activeTooltip.Draw();
			}
		}

		/// <summary>
		/// A click outside the active tooltip drops it; the result is always false.
		/// </summary>
		public bool MouseDown(float2 position, KeyCode key)
		{
			if (m_activeTooltip != null && m_activeTooltip.Contains(position))
			{
			}
			else
			{
				m_activeTooltip = null;
			}

			return false;
		}

		public bool MouseUp(float2 position, KeyCode key)
		{
			if (m_activeTooltip != null && m_activeTooltip.Contains(position))
			{
			}
			else
			{
				m_activeTooltip = null;
			}

			return false;
		}

		public bool MouseMove(float2 position)
		{
			if (m_activeTooltip != null)
			{
				m_activeTooltip.OnMouseMove(position);

				// A tooltip without a parent that is marked HideManually is kept, and so is a
				// parented one while the pointer is over its parent; otherwise it is dropped.
				// Returns true while it is kept.
				if (m_activeTooltip.Parent == null && m_activeTooltip.HideManually)
				{
					return true;
				}
				
				if (m_activeTooltip.Parent != null)
				{
					if (m_activeTooltip.Parent.Rect.Contains(position.ToV2()))
					{
						return true;
					}
				}

				m_activeTooltip = null;
			}

			return false;
		}
	}
}
