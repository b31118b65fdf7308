/*
 * Atlas image whose texture and frame come from a GUICard. Setting a card registers Init with the
 * card's IsLoaded, and Init loads the atlas texture from the card's path and selects the card's
 * frame index. A null card clears the texture at once.
 */
using UnityEngine;

namespace Gui
{
	public class GuiAtlasImage : GuiAtlasImageBase
	{
        public GuiAtlasImage()
            : this(smallSize)
        {
        }

        public GuiAtlasImage(Vector2 textureSize)
			: base(textureSize)
        {
        }

        public GUICard GuiCard {
            get {
                return guiCard;
            }

            set {
                guiCard = value;
                if (guiCard != null) {
                    guiCard.IsLoaded.AddHandler(Init);
                } else {
                    Init();
                }
            }
        }

		private void Init() {
            if (guiCard != null) {
                Texture = ResourceLoader.Load<Texture2D>(guiCard.GUIAtlasTexturePath);
                TextureIndex = guiCard.FrameIndex;
            } else {
                Texture = null;
            }
        }

        private GUICard guiCard;
	}
}
