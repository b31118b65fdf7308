/*
 * Draws a full-screen black overlay in one of two modes. ActiveFading holds it at a fixed alpha
 * until DeactiveFading is called. StartFading fades it out from opaque and calls its handler when
 * the fade is done.
 */
using UnityEngine;

    public class RoomBlackFading : GUIPanel {
        public delegate void dHandler();

        private float currentFadingAlpha;
        private Texture2D blackTexture;

        private dHandler handlerFinish;

        public RoomBlackFading() : base(null) {
            blackTexture = Gui.TextureCache.Get(Color.black);
        }

        public void ActiveFading(float alpha) {
            currentFadingAlpha = alpha;
            // IsUpdated is not set here, so the alpha stays fixed.
            IsRendered = true;
        }

        public void DeactiveFading() {
            IsRendered = false;
        }

        public void StartFading(dHandler finish) {
            handlerFinish = finish;
            currentFadingAlpha = 1;
            IsRendered = true;
            IsUpdated = true;
        }

        public override void Update() {
            // Alpha falls by one per second. From 1, it drops below 0.1 after about 0.9 seconds;
            // that frame hides the overlay, stops updates and fires the handler.
            currentFadingAlpha -= Time.deltaTime;
            if(currentFadingAlpha < 0.1f) {
                IsRendered = false;
                IsUpdated = false;
                currentFadingAlpha = 0;
                // The handler is cleared before calling so it runs only once per fade.
                dHandler finish = handlerFinish;
                handlerFinish = null;
                if(finish != null) {
                    finish();
                }
            }
            base.Update();
        }

        public override void Draw() {
            GUI.color = new Color(0, 0, 0, currentFadingAlpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
            // Reset so later GUI drawing is not tinted.
            GUI.color = Color.white;
            base.Draw();
        }
    }
