/*
 * Covers the whole screen with black at alpha FadeLevel. FadeIn and FadeOut start coroutines that
 * wait a delay, set FadeLevel to its start value and let iTween drive it to the other end through
 * UpdateFadeInOut. TurnToBlack sets full black at once.
 */
using System.Collections;
using UnityEngine;

public class CutsceneScreenFader : MonoBehaviour
{
    public float FadeLevel;

    private Texture2D blackTex;
    private Color drawColor = new Color(0f, 0f, 0f, 1f);

    public void Awake()
    {
        blackTex = ImageUtils.CreateTexture(Vector2i.one, drawColor);
    }

    private void OnGUI()
    {
        drawColor.a = FadeLevel;
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;
        Color backupedColor = GUI.color;
        {
            GUI.color = drawColor;
            GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), blackTex);
        }
        GUI.color = backupedColor;
    }

    public void FadeIn(float delay, float duration)
    {
        StartCoroutine(this.ProcessFadeIn(delay, duration));
    }

    private IEnumerator ProcessFadeIn(float delay, float duration)
    {
        // Delays within 0.0001 of zero skip the wait, so the screen turns black in the same call
        // that started the coroutine.
        if (Mathf.Abs(delay) > 0.0001f)
        {
            yield return new WaitForSeconds(delay);
        }

        // FadeIn runs from opaque to clear, revealing the scene.
        this.FadeLevel = 1f;

        Hashtable ht = iTween.Hash(
            "from", 1,
            "to", 0f,
            "time", duration,
            "onupdate", "UpdateFadeInOut");
        iTween.ValueTo(this.gameObject, ht);
    }

    public void FadeOut(float delay, float duration)
    {
        StartCoroutine(this.ProcessFadeOut(delay, duration));
    }

    private IEnumerator ProcessFadeOut(float delay, float duration)
    {
        // Unlike ProcessFadeIn, this always yields, even for a zero delay.
        yield return new WaitForSeconds(delay);

        this.FadeLevel = 0f;

        Hashtable ht = iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", duration,
            "onupdate", "UpdateFadeInOut");
        iTween.ValueTo(this.gameObject, ht);
    }

    public void TurnToBlack()
    {
        this.FadeLevel = 1f;
    }

    private void UpdateFadeInOut(float newAlpha)
    {
        this.FadeLevel = newAlpha;
    }
}
