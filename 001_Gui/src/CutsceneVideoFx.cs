/*
 * Static helpers that drive cutscene screen effects through components on a VideoUiHandler's
 * GameObject. Each helper looks for its component (fader, letterbox, text renderer or logo
 * renderer), adds it when missing and forwards the call, so repeated calls reuse one component of
 * each type per object. SetMotionBlur and HideUI act on a camera and on the global GUI manager
 * instead.
 */
using System;
using UnityEngine;

/// <summary>
/// Empty component that serves as the host object for the effect components added below.
/// </summary>
public class VideoUiHandler : MonoBehaviour { }

public static class CutsceneVideoFx
{
    public static void FadeIn(VideoUiHandler videoUiHandler, float duration, float delay = 0)
    {
        var fader = GetFader(videoUiHandler);
        // The fader takes the delay first, the reverse of this method's parameter order.
        fader.FadeIn(delay, duration);
    }

    public static void FadeOut(VideoUiHandler videoUiHandler, float duration, float delay = 0)
    {
        var fader = GetFader(videoUiHandler);
        fader.FadeOut(delay, duration);
    }

    public static void TurnToBlack(VideoUiHandler videoUiHandler)
    {
        var fader = GetFader(videoUiHandler);
        fader.TurnToBlack();
    }
    
    public static void FadeInVideoStripes(VideoUiHandler videoUiHandler, float fadeInTime = 1f)
    {
        // Unity overloads == for destroyed objects, so a destroyed component is replaced.
        var letterBox = videoUiHandler.gameObject.GetComponent<CutsceneLetterboxRenderer>();
        if (letterBox == null) letterBox = videoUiHandler.gameObject.AddComponent<CutsceneLetterboxRenderer>();
        letterBox.FadeIn(fadeInTime);
    }

    public static void FadeOutVideoStripes(VideoUiHandler videoUiHandler)
    {
        var letterBox = videoUiHandler.gameObject.GetComponent<CutsceneLetterboxRenderer>();
        if (letterBox == null) letterBox = videoUiHandler.gameObject.AddComponent<CutsceneLetterboxRenderer>();
        // Clears the subtitle before the stripes fade out.
        ShowSubtitleText(videoUiHandler, 0, string.Empty);
        letterBox.FadeOut();
    }

    public static void ShowSubtitleText(VideoUiHandler videoUiHandler, float delay, string textId)
    {
        var text = Gui.Tools.ParseMessage(textId);

        var textRenderer = videoUiHandler.GetComponent<CutsceneTextRenderer>();
        if (textRenderer == null)
        {
            textRenderer = videoUiHandler.gameObject.AddComponent<CutsceneTextRenderer>();
        }

        textRenderer.SetSubtitleText(text);
    }

    public static void ShowShrinkingCenterText(VideoUiHandler videoUiHandler, float delay, string textId)
    {
        var locaText = Gui.Tools.ParseMessage(textId);
        var secondLine = Gui.Tools.ParseMessage(string.Empty);

        var textRenderer = videoUiHandler.GetComponent<CutsceneTextRenderer>();
        if (textRenderer == null)
        {
            textRenderer = videoUiHandler.gameObject.AddComponent<CutsceneTextRenderer>();
        }
        textRenderer.QueueZoomingCenterText(locaText, delay);
    }

    public static void ShowSectorTextRight(VideoUiHandler videoUiHandler, float delay, string textId)
    {
        var text = Gui.Tools.ParseMessage(textId);

        var textRenderer = videoUiHandler.GetComponent<CutsceneTextRenderer>();
        if (textRenderer == null)
        {
            textRenderer = videoUiHandler.gameObject.AddComponent<CutsceneTextRenderer>();
        }

        textRenderer.QueueSceneDescriptionText(text, delay);
    }

    public static void HideUI()
    {
        // Turns off rendering of the whole game GUI; nothing in this class turns it back on.
        Game.GUIManager.IsRendered = false;
    }

    /// <summary>
    /// Returns the object's CutsceneScreenFader, adding one on first use; FadeIn, FadeOut and
    /// TurnToBlack all go through it.
    /// </summary>
    public static CutsceneScreenFader GetFader(VideoUiHandler videoUiHandler)
    {
        var fader = videoUiHandler.gameObject.GetComponent<CutsceneScreenFader>();
        if (fader == null)
        {
            fader = videoUiHandler.gameObject.AddComponent<CutsceneScreenFader>();
        }
        return fader;
    }

    public static void SetMotionBlur(Camera cam, float blurAmount, bool useExtraBlur)
    {
        // A null camera and a camera without MotionBlur are both logged and ignored.
        if (cam == null)
        {
            Debug.LogError("SetMotionBlur(): Passed camera is null.");
            return;
        }

        var camInDisguise = cam.gameObject.GetComponent<MotionBlur>();

        if (camInDisguise == null)
        {
            Debug.LogError("SetMotionBlur(): Passed camera didn't have a motion blur component.");
            return;
        }

        camInDisguise.enabled = true;
        camInDisguise.blurAmount = blurAmount;
        camInDisguise.extraBlur = useExtraBlur;

        // A near-zero amount disables the blur after the values are set: 0.0005 turns it off,
        // while -0.5 or 0.5 leaves it on.
        if (Math.Abs(blurAmount) < 0.001f)
        {
            camInDisguise.enabled = false;
        }
    }
    public static void ShowFadingBsgoLogo(VideoUiHandler videoUiHandler)
    {
        // Same get-or-add pattern as GetFader, here for the logo renderer.
        var logo = videoUiHandler.gameObject.GetComponent<CutsceneBsgoLogoRenderer>();

        if (logo == null)
        {
            logo = videoUiHandler.gameObject.AddComponent<CutsceneBsgoLogoRenderer>();
        }
        logo.ShowLogo();
    }
}
