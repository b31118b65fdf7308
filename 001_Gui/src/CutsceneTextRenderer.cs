/*
 * Shows three kinds of timed cutscene text: subtitles at the bottom, scene descriptions in the
 * lower right, and a centred caption that shrinks as it fades. Each kind has a SortedList of
 * pending texts keyed by the real time at which they may appear, filled by the Set and Queue
 * methods. On every OnGUI pass, a text whose lifetime has ended is cleared, the earliest due entry
 * becomes the current text with a lifetime based on its length, and the current text is drawn
 * sized to the screen height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class CutsceneTextRenderer : MonoBehaviour
{
    private const float CAPTION_HEIGHT = 0.1f;

    private GUIStyle subtitleFontStyle;
    /// <summary>
    /// Keys are absolute Time.realtimeSinceStartup values, so entries stay in order of appearance.
    /// Adding two texts with the same key makes SortedList.Add throw.
    /// </summary>
    private SortedList<float, string> subtitleTexts;
    private string currentSubtitleText = string.Empty;
    private float currentSubtitleLifeEnd;

    private GUIStyle shrinkingCenterFontStyle;
    private SortedList<float, string> shrinkingCenterTexts;
    private string currentShrinkingCenterText = string.Empty;
    private float currentShrinkingCenterTextLifeStart;
    private float currentShrinkingCenterTextLifeEnd;

    private GUIStyle sceneDescriptionFontStyle;
    private SortedList<float, string> sceneDescriptionTexts;
    private string currentSceneDescriptionText = string.Empty;
    private float currentSceneDescriptionTextLifeStart;
    private float currentSceneDescriptionTextLifeEnd;

    public void Awake()
    {
        subtitleFontStyle = new GUIStyle(GUIStyle.none);
        {
            subtitleFontStyle.font = Gui.Options.fontEurostileTRegCon;
            subtitleFontStyle.normal.textColor = Color.white;
            subtitleFontStyle.fontSize = 16;
            subtitleFontStyle.alignment = TextAnchor.MiddleCenter;
            subtitleFontStyle.wordWrap = true;
        }

        shrinkingCenterFontStyle = new GUIStyle(GUIStyle.none);
        {
            shrinkingCenterFontStyle.font = Gui.Options.fontEurostileTRegCon;
            shrinkingCenterFontStyle.normal.textColor = Color.white;
            shrinkingCenterFontStyle.fontSize = 25;
            shrinkingCenterFontStyle.alignment = TextAnchor.MiddleCenter;
            shrinkingCenterFontStyle.wordWrap = true;
        }

        sceneDescriptionFontStyle = new GUIStyle(GUIStyle.none);
        {
            sceneDescriptionFontStyle.font = Gui.Options.fontEurostileTRegCon;
            sceneDescriptionFontStyle.normal.textColor = Color.white;
            sceneDescriptionFontStyle.fontSize = 25;
            sceneDescriptionFontStyle.alignment = TextAnchor.LowerRight;
            sceneDescriptionFontStyle.wordWrap = true;
        }

        subtitleTexts = new SortedList<float, string>();
        shrinkingCenterTexts = new SortedList<float, string>();
        sceneDescriptionTexts = new SortedList<float, string>();
    }

    public void SetSubtitleText(string text)
    {
        // Replaces everything queued. If a subtitle is on screen it is blanked and the new one
        // waits 0.3 s, leaving a short gap.
        subtitleTexts.Clear();
        currentSubtitleLifeEnd = 0.0f;
        float startDelay = 0;
        if (!string.IsNullOrEmpty(currentSubtitleText))
        {
            currentSubtitleText = string.Empty;
            startDelay = 0.3f;
        }
        subtitleTexts.Add(Time.realtimeSinceStartup + startDelay, text);
    }

    public void QueueSubtitleText(string text, float timeDelay = 0.0f)
    {
        // The delay counts from now. Queuing "A" at delay 0 and "B" at delay 2 shows B two seconds
        // later, replacing A if A is still visible.
        subtitleTexts.Add(Time.realtimeSinceStartup + timeDelay, text);
    }

    public void QueueZoomingCenterText(string text, float timeDelay = 0.0f)
    {
        shrinkingCenterTexts.Add(Time.realtimeSinceStartup + timeDelay, text);
    }

    public void QueueSceneDescriptionText(string text, float timeDelay = 0.0f)
    {
        sceneDescriptionTexts.Add(Time.realtimeSinceStartup + timeDelay, text);

    }

    private void OnGUI()
    {
        PrintSubtitles();
        PrintSceneDescriptions();
        PrintShrinkingCenterTexts();
    }

    private void PrintSubtitles()
    {
        if (Time.realtimeSinceStartup > currentSubtitleLifeEnd)
        {
            currentSubtitleText = string.Empty;
        }

        // Only one entry is taken per OnGUI pass. Because of the strict greater-than, an entry
        // keyed at exactly this moment waits a pass.
        if (0 < subtitleTexts.Count && Time.realtimeSinceStartup > subtitleTexts.Keys[0])
        {
            float actualAppearTime = subtitleTexts.Keys[0];
            currentSubtitleText = subtitleTexts[actualAppearTime];
            subtitleTexts.RemoveAt(0);

            // The lifetime is 0.06 s per character with a one-second floor: 10 characters last 1 s
            // and 50 characters last 3 s.
            currentSubtitleLifeEnd = Time.realtimeSinceStartup + Mathf.Max(1.0f, currentSubtitleText.Length * 0.06f);
        }

        Rect captionRect = new Rect(0, 0.9f * Screen.height, Screen.width, CAPTION_HEIGHT * Screen.height);
        // A 768-pixel-high screen gives 16. A 1080-pixel screen gives 22.5, which is clamped to
        // 20.
        float newFontSize = 0.020833334f * Screen.height;
        newFontSize = Mathf.Clamp(newFontSize, 16, 20);
        subtitleFontStyle.fontSize = Mathf.RoundToInt(newFontSize);
        GUI.depth = 0;
        GUI.Label(captionRect, currentSubtitleText, subtitleFontStyle);
    }

    private void PrintSceneDescriptions()
    {
        // Scale is relative to a 768-pixel-high screen. At 1080 it is about 1.41, so the 20-point
        // base becomes 28 and is clamped to 24.
        float scale = Screen.height / 768f;

        if (Time.realtimeSinceStartup > currentSceneDescriptionTextLifeEnd)
        {
            currentSceneDescriptionText = string.Empty;
        }

        if (0 < sceneDescriptionTexts.Count && Time.realtimeSinceStartup > sceneDescriptionTexts.Keys[0])
        {
            float actualAppearTime = sceneDescriptionTexts.Keys[0];
            currentSceneDescriptionText = sceneDescriptionTexts[actualAppearTime].Replace("<br>", "\n");
            sceneDescriptionTexts.RemoveAt(0);

            currentSceneDescriptionTextLifeStart = Time.realtimeSinceStartup;
            currentSceneDescriptionTextLifeEnd = Time.realtimeSinceStartup + Mathf.Max(1.0f, currentSceneDescriptionText.Length * 0.06f);
        }

        float borderOffset = 10 * scale;
        // The rectangle covers the top 90% of the screen, raised and inset by borderOffset.
        // Lower-right alignment inside it keeps descriptions above the subtitle band, which starts
        // at 0.9 of the height.
        Rect captionRect = new Rect(borderOffset, -borderOffset, Screen.width - 2 * borderOffset, 0.9f * Screen.height);
        float newFontSize = 20 * scale;
        newFontSize = Mathf.Clamp(newFontSize, 16, 24);
        sceneDescriptionFontStyle.fontSize = Mathf.RoundToInt(newFontSize);

        // Progress is the fraction of the lifetime used: 0 at appearance and 1 at expiry. The
        // alpha sin(progress·3.14)·2 reaches 1 at about one sixth, peaks at 2 halfway and drops
        // back to 1 near five sixths.
        float progress = 1 - (currentSceneDescriptionTextLifeEnd - Time.realtimeSinceStartup) / (currentSceneDescriptionTextLifeEnd - currentSceneDescriptionTextLifeStart);
        Color backupedColor = GUI.color;
        Color tmpColor = backupedColor;
        tmpColor.a = Mathf.Sin(progress * 3.14f) * 2;
        GUI.depth = 0;
        GUI.color = tmpColor;
        GUI.Label(captionRect, currentSceneDescriptionText, sceneDescriptionFontStyle);
        GUI.color = backupedColor;
    }

    private void PrintShrinkingCenterTexts()
    {
        if (Time.realtimeSinceStartup > currentShrinkingCenterTextLifeEnd)
        {
            currentShrinkingCenterText = string.Empty;
        }

        if (0 < shrinkingCenterTexts.Count && Time.realtimeSinceStartup > shrinkingCenterTexts.Keys[0])
        {
            float actualAppearTime = shrinkingCenterTexts.Keys[0];
            currentShrinkingCenterText = shrinkingCenterTexts[actualAppearTime].Replace("<br>", "\n");
            shrinkingCenterTexts.RemoveAt(0);

            currentShrinkingCenterTextLifeStart = Time.realtimeSinceStartup;
            // Centre texts last twice as long per character, so 50 characters give 6 s.
            currentShrinkingCenterTextLifeEnd = Time.realtimeSinceStartup + Mathf.Max(1.0f, currentShrinkingCenterText.Length * 0.12f);
        }

        float progress = 1 - (currentShrinkingCenterTextLifeEnd - Time.realtimeSinceStartup) / (currentShrinkingCenterTextLifeEnd - currentShrinkingCenterTextLifeStart);

        float newFontSize = 0.052083332f * Screen.height;
        newFontSize = Mathf.Clamp(newFontSize, 20, 60);
        shrinkingCenterFontStyle.fontSize = Mathf.RoundToInt(newFontSize);
        GUI.depth = 0;
        Matrix4x4 backupedTransformMatrix = GUI.matrix;

        // The text shrinks from full size to 80% over its lifetime. The matrix places the origin
        // at the screen centre, so the rectangles below are shifted by half the screen to stay
        // centred while scaling about the middle.
        float scale = 1.0f - progress * 0.2f;
        GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));

        float borderOffset = 0.053f * newFontSize;
        Rect captionRectBlack = new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
        // The white copy is drawn after the black one, shifted up and left by about 5% of the font
        // size (about 2 pixels at 40 points), so the black copy shows as a shadow.
        Rect captionRectWhite = new Rect(-Screen.width / 2f - borderOffset, -Screen.height / 2f - borderOffset, Screen.width, Screen.height);

        Color backupedColor = GUI.color;
        Color colorWhite = Color.white;
        Color colorBlack = Color.black;
        colorWhite.a = colorBlack.a = Mathf.Sin(progress * 3.14f) * 2;
        GUI.color = colorBlack;
        GUI.Label(captionRectBlack, currentShrinkingCenterText, shrinkingCenterFontStyle);
        GUI.color = colorWhite;
        GUI.Label(captionRectWhite, currentShrinkingCenterText, shrinkingCenterFontStyle);
        GUI.color = backupedColor;
        GUI.matrix = backupedTransformMatrix;
    }
}
