/*
 * Shows a texture stretched over its rectangle and sizes itself to the texture's pixel dimensions
 * whenever a texture is assigned. It then draws its children above the texture.
 */
using UnityEngine;

namespace BsgoEditor.GUI
{
	public class Image : ElementBase
	{
	    private Texture2D texture;

	    public Image(Texture2D texture)
		{
			this.Texture = texture;
		}

        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                Size = new float2(texture.width, texture.height);
            }
        }

        public override void Draw()
		{
			UnityEngine.GUI.DrawTexture(AbsoluteRect, texture);
			base.Draw();
		}
	}
}
