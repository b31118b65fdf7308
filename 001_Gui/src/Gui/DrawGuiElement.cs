using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Gui
{
	/// <summary>
	/// Immediate-mode drawing helper. Keeps a stack of viewports so nested stencils clip to each
	/// other; every push must be matched by a pop within one frame.
	/// </summary>
	public class DrawGuiElement
	{
		private static Rect ms_screenRect;
		/// <summary>
		/// Refreshes width and height from the current screen on every read, so a resolution change
		/// is picked up; x and y stay zero.
		/// </summary>
		public static Rect ScreenRect
		{
			get
			{
				ms_screenRect.width = Screen.width;
				ms_screenRect.height = Screen.height;
				return ms_screenRect;
			}
		}

		[SerializeField]
		private float m_scaleValue = 1.0f;
		public float ScaleValue
		{
			get
			{
				return m_scaleValue;
			}
			set
			{
				m_scaleValue = value;
				// Stored value is kept between 0.5 and 2.0, e.g. setting 3 stores 2.
				m_scaleValue = Mathf.Clamp(m_scaleValue, 0.5f, 2.0f);
			}
		}

		/// <summary>
		/// DrawTexture:
		/// Draws a sprite with the specified Rect and border
		/// </summary>
		#region DrawTexture
		public void DrawTexture(Texture2D texture, Rect drawRect, GuiElementPadding border, Rect? texCoords = null, Color? overlayColor = null, bool dontStencil = false)
		{
			if (dontStencil)
			{
				// Uses ms_screenRect, whose size is only filled in after ScreenRect has been read;
				// unclamped, so the texture escapes any active stencil.
				PushViewport(CreateViewportRect(ms_screenRect, false));
				GL.modelview = BuildMatrix(m_currentViewport);
			}

			Rect newTexCoords = texCoords.HasValue ? texCoords.Value : new Rect(0, 0, 1, 1);

			// Graphics.DrawTexture only draws in the Repaint event; other events still run the
			// viewport push and pop above and below.
			if (Event.current.type == EventType.Repaint)
			{
				if (overlayColor.HasValue)
				{
					// The overlay colour is halved before it is passed as the tint.
					Graphics.DrawTexture(drawRect, texture, newTexCoords, (int)border.Left, (int)border.Right, (int)border.Top, (int)border.Bottom, overlayColor.Value * 0.5f);
				}
				else
				{
					Graphics.DrawTexture(drawRect, texture, newTexCoords, (int)border.Left, (int)border.Right, (int)border.Top, (int)border.Bottom);
				}
			}

			if (dontStencil)
			{
				PopViewport();
			}
		}
		#endregion

		/// <summary>
		/// DrawLabel:
		/// Draws a Unity GUI Label
		/// </summary>
		#region DrawLabel
		/// <summary>
		/// DrawLabel
		/// </summary>
		/// <param name="text">This is the text to be drawn</param>
		/// <param name="drawRect">This is the rect that is relative to Gui.m_currentViewport</param>
		public void DrawLabel(string text, Rect drawRect, GUIStyle style, Color? overlayColor = null)
		{
			// GUI.color is global state, so it is saved here and restored at the end even when no
			// overlay is given.
			Color originalColor = GUI.color;

			if (overlayColor.HasValue)
			{
				GUI.color = overlayColor.Value;
			}

			GL.PushMatrix();
			// GUI drawing is done with the full screen as the GL viewport and the current viewport
			// applied as a GUI group instead.
			GL.Viewport(ScreenRect);

			// GUI stuff is stupid, it flips the viewport, so we have to do this 
			Rect invViewport = m_currentViewport;
			// Flips y from GL (bottom-up) to GUI (top-down), e.g. screen 768 high, viewport y 100
			// and height 200 gives 468.
			invViewport.y = Screen.height - invViewport.height - invViewport.y;
			GUI.BeginGroup(invViewport);

			// need to shift the drawRect because of the viewport movement
			drawRect.x -= invViewport.x;
			// drawRect comes in screen space and the group offsets by invViewport, so the group
			// origin is subtracted.
			drawRect.y -= invViewport.y;
			GUI.Label(drawRect, text, style);

			// restore everything
			GUI.EndGroup();
			// Puts back the stencil viewport that GUI.Label drew outside of.
			GL.Viewport(m_currentViewport);
			GL.PopMatrix();

			GUI.color = originalColor;
		}
		#endregion

		public string DrawTextArea(string text, Rect drawRect, int maxLength, GUIStyle style, string controlName)
		{
			string result = text;

			// With null text nothing is drawn and null is returned.
			if (text != null)
			{
				GL.PushMatrix();
				GL.Viewport(ScreenRect);

				// GUI stuff is stupid, it flips the viewport, so we have to do this 
				Rect invViewport = m_currentViewport;
				invViewport.y = Screen.height - m_currentViewport.height - m_currentViewport.y;
				GUI.BeginGroup(invViewport);

				// need to shift the drawRect because of the viewport movement
				drawRect.x -= invViewport.x;
				drawRect.y -= invViewport.y;
				// Names the text area so focus can be queried or set by controlName.
				GUI.SetNextControlName(controlName);
				result = GUI.TextArea(drawRect, text, maxLength, style);

				// restore everything
				GUI.EndGroup();
				GL.Viewport(m_currentViewport);
				GL.PopMatrix();
			}

			return result;
		}

		/// <summary>
		/// This is used to make any element below this "cull" to the sub-rect, but making any element outside this transparent
		/// </summary>
		#region Stencil Culling
		/// <summary>
		/// This will restrict the  sub-rect for any element drawn before the EndStencil call with in this stencilRect
		/// </summary>
		/// <param name="stencilRect">Stencil rect is relative to the viewport that was provided in StartFrame(); This stencil rect will be translated to viewport space.</param>
		/// <param name="stencilFromParent">When true, make the overlapping sides of the stencilRect be clamped to the last viewport.</param>
		public void BeginStencil(Rect stencilRect, bool stencilFromParent = true, bool drawStencilBackground = false)
		{
			// The new viewport becomes current until EndStencil; the modelview matrix is rebuilt
			// so drawing coordinates stay in screen space.
			PushViewport(CreateViewportRect(stencilRect, stencilFromParent));
			GL.modelview = BuildMatrix(m_currentViewport);
			if (drawStencilBackground)
			{
				Graphics.DrawTexture(stencilRect, m_stencilBackgroundTexture);
			}
		}
		
		/// <summary>
		/// Ends a stencil that began with in the flashassets.gui frame.
		/// </summary>
		public void EndStencil()
		{
			PopViewport();
		}

		#endregion

		private Rect m_scaledScreenRect = new Rect();
		private Rect m_currentViewport = new Rect(0, 0, Screen.width, Screen.height);
		private Stack m_viewportRects = new Stack();
		private Texture2D m_stencilBackgroundTexture;

		/// <summary>
		/// This needs to be called by the Input Handling Component 
		/// before drawing any Gui Elements to setup the global state of the flashassets.gui
		/// </summary>
		public void StartFrame()
		{
			// Must run before any stencil, because BuildMatrix divides this scaled size by the
			// viewport size.
			m_scaledScreenRect.Set(0.0f, 0.0f, ScreenRect.width * m_scaleValue, ScreenRect.height * m_scaleValue);
			// reset the viewport
			m_currentViewport = ScreenRect;

			// Error checking
			if (m_viewportRects.Count > 0)
			{
				Debug.LogError("You are pushing more viewports then you are popping\nCheck that all of your BeginStencil and EndStencil calls match");
				m_viewportRects.Clear();
				GL.Viewport(m_currentViewport);
			}

			if(m_stencilBackgroundTexture == null)
			{
				m_stencilBackgroundTexture = TextureCache.Get(new Color(0.5f, 0.5f, 0.5f, 0.25f));
			}
		}

		#region Stencil Helpers
		private void PushViewport(Rect viewport)
		{
			GL.PushMatrix();
			// The previous viewport is saved so PopViewport can restore it.
			m_viewportRects.Push(m_currentViewport);
			m_currentViewport = viewport;
			GL.Viewport(m_currentViewport);
		}

		private void PopViewport()
		{
			// On an unmatched pop the full screen is used and an error is logged, rather than
			// throwing.
			if (m_viewportRects.Count > 0)
			{
				m_currentViewport = (Rect)m_viewportRects.Pop();
				GL.Viewport(m_currentViewport);
			}
			else
			{
				Debug.LogError("You are popping more viewports then you are pushing\nCheck that all of your BeginStencil and EndStencil calls match");
				m_currentViewport = ScreenRect;
				GL.Viewport(m_currentViewport);
			}

			// Matches the GL.PushMatrix in PushViewport, so the modelview set after the push is
			// discarded.
			GL.PopMatrix();
		}

		private Matrix4x4 BuildMatrix(Rect viewport)
		{
			// A zero-width or zero-height viewport makes the scale below infinite.
			Vector3 scale = new Vector3(viewport.width, viewport.height, 1);
			scale.x = m_scaledScreenRect.width / scale.x;
			scale.y = m_scaledScreenRect.height / scale.y;
			// Moves the viewport origin to zero; y is converted between bottom-up GL and top-down
			// screen coordinates.
			Vector3 translate = new Vector3(-viewport.x, viewport.y - (ScreenRect.height - viewport.height), 0);
			Matrix4x4 scaleMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
			Matrix4x4 translateMatrix = Matrix4x4.TRS(translate, Quaternion.identity, Vector3.one);

			// Translation is applied first, then scaling.
			return scaleMatrix * translateMatrix;
		}

		private Rect CreateViewportRect(Rect viewport, bool clampToLastViewport = true)
		{
			// Create false viewport sizes. These will be clamped to remain with the bounds of the last viewport. 
			// The idea behind this is to prevent bleeding,
			// but still allow the viewports to gradually scale down into the current resolution.
			Rect falseViewport = new Rect(viewport.x, ScreenRect.height - viewport.y - viewport.height, viewport.width, viewport.height);
			// These scaled sizes are not used by the returned rect.
			viewport.width *= m_scaleValue;
			viewport.height *= m_scaleValue;
			if (clampToLastViewport)
			{
				return ClampRect(falseViewport, m_currentViewport);
			}
			else
			{
				return falseViewport;
			}
		}

		private Rect ClampRect(Rect value, Rect clamp)
		{
			Rect result = new Rect();
			// Clamp the position of the viewport
			result.x = ClampFloat(value.x, clamp.x + clamp.width, clamp.x);
			result.y = ClampFloat(value.y, clamp.y + clamp.height, clamp.y);

			// Find the different between the value and the result and compensate for the clamping 
			value.width -= result.x - value.x;
			value.height -= result.y - value.y;

			// Calculate the completed side of the clamping rect
			float maxWidth = clamp.width - (result.x - clamp.x);
			float maxHeight = clamp.height - (result.y - clamp.y);

			// Clamp the size
			result.width = ClampFloat(value.width, maxWidth, 0);
			result.height = ClampFloat(value.height, maxHeight, 0);

			return result;
		}

		private float ClampFloat(float value, float max, float min)
		{
			return Mathf.Min(max, Mathf.Max(min, value));
		}
		#endregion


	}
}
