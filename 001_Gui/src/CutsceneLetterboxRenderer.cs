/*
 * Draws black letterbox bars at the top and bottom of the screen. Their height and opacity follow
 * fadeProgress, which FadeIn and FadeOut tween between 0 and 1 with iTween.
 */
using System.Collections;
using UnityEngine;

internal class CutsceneLetterboxRenderer : MonoBehaviour
{
    private const float BAR_HEIGHT = 0.1f;

    private float fadeProgress;
    private Texture2D blackTex;
    private Color drawColor = new Color(0, 0, 0, 1);

    public void Awake()
    {
        // A one-pixel black texture, tinted by GUI.color when drawn.
        blackTex = ImageUtils.CreateTexture(Vector2i.one, drawColor);
    }

    private void OnGUI()
    {
        drawColor.a = fadeProgress;
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;

        Color backupedColor = GUI.color;
        int backupedDepth = GUI.depth;
        {
            GUI.depth = 10;
            GUI.color = drawColor;
            GUI.DrawTexture(new Rect(0, 0, screenWidth,
                                     screenHeight * BAR_HEIGHT * fadeProgress),
                            blackTex);
            // The bottom bar's top edge rises as the fade grows. At height 1000 and fade 0.5 it
            // starts at 950, while its full 0.1 height runs past the screen edge. The top bar at
            // that fade is 50 pixels tall.
            GUI.DrawTexture(new Rect(0, (1 - BAR_HEIGHT * fadeProgress) * screenHeight,
                                     screenWidth, screenHeight * BAR_HEIGHT),
                            blackTex);
        }
        GUI.color = backupedColor;
        GUI.depth = backupedDepth;
    }

    public void FadeIn(float fadeInTime)
    {
        // iTween calls UpdateFade by name on this GameObject with each interpolated value, so
        // renaming that method stops the fade.
        Hashtable ht = iTween.Hash(
                        "from", 0,
                        "to", 1.0f,
                        "time", fadeInTime,
                        "onupdate", "UpdateFade");
        iTween.ValueTo(gameObject, ht);
    }

    public void FadeOut()
    {
        Hashtable ht = iTween.Hash(
                        "from", 1.0f,
                        "to", 0f,
                        "time", 1.0f,
                        "onupdate", "UpdateFade");
        iTween.ValueTo(gameObject, ht);
    }

    private void UpdateFade(float newAlpha)
    {
        fadeProgress = newAlpha;
    }
}
