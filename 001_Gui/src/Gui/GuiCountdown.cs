/*
 * Displays one frame of an atlas animation, selected by Progress, inside a child element sized to
 * one atlas cell; Scale resizes that child.
 */
using Gui;
using System;
using UnityEngine;

namespace Gui
{
    public class GuiCountdown : GuiPanel 
    {
        public AtlasAnimation m_inner;

        protected GuiElementBase m_srInner;

        public GuiCountdown(Texture2D texture, uint width, uint height) 
        {
            m_inner = new AtlasAnimation(texture, width, height);
            Position = new Vector2(0, 0);
            Size = new Vector2(m_inner.ElementSize.x, m_inner.ElementSize.y);
            m_srInner = new GuiElementBase(Position, Size);
            AddChild(m_srInner);
            m_inner.PlaybackPosition = 0;
        }

        /// <summary>
        /// Scales only the child; the panel's own Size stays the atlas cell size.
        /// </summary>
        public void Scale(float scaleFactor)
        {
            m_srInner.Position *= scaleFactor;
            m_srInner.Size *= scaleFactor;
        }

		/// <summary>
		/// Draws only on repaint events and does not call base.Draw, so other children of this
		/// panel are not drawn here.
		/// </summary>
		public override void Draw()
		{
            if(Event.current.type == EventType.Repaint)
            {
                Graphics.DrawTexture(m_srInner.Rect, m_inner.Texture, m_inner.FrameRect, 0, 0, 0, 0);
            }
		}

		public virtual float Progress
        {
            get
            {
                return m_inner.PlaybackPosition;
            }
            set
            {
                m_inner.PlaybackPosition = value;
            }
        }
    }
}
