/*
 * Shows a black screen with an animated loading caption in the lower right corner while a cutscene
 * loads. Awake blacks out the screen through a fader attached to an added VideoUiHandler and
 * builds the text style. OnGUI then resizes and redraws the caption every frame.
 */
using System;
using UnityEngine;

public class CutsceneLoadingScreen : MonoBehaviour
{
    private VideoUiHandler uiHandler;
    private GUIStyle loadingTextStyle;
    private string loadingText;

    private void Awake()
    {
        uiHandler = gameObject.AddComponent<VideoUiHandler>();
        CutsceneVideoFx.TurnToBlack(uiHandler);

        loadingTextStyle = new GUIStyle(GUIStyle.none);
        loadingTextStyle.font = Gui.Options.fontEurostileTRegCon;
        loadingTextStyle.normal.textColor = Color.white;
        loadingTextStyle.fontSize = 14;
        loadingTextStyle.alignment = TextAnchor.LowerLeft;
        loadingTextStyle.padding = new RectOffset(0, 30, 20, 20);
        loadingTextStyle.wordWrap = true;

        loadingText = Gui.Tools.ParseMessage("%$bgo.cutscenes.loading_screen.loading%");
    }

    private void OnGUI()
    {
        // Font size follows screen height and is clamped to 14–18: at 768 px it is 14, and at 1080
        // px the result of 19.7 is cut to 18.
        float fontSizeFloat = 0.018229166f * Screen.height;
        fontSizeFloat = (float)Math.Max(Math.Min(fontSizeFloat, 18), 14); // also known as: Math.Clamp, but not available for this Unity version
        loadingTextStyle.fontSize = (int)Math.Round(fontSizeFloat);

        // Width is measured with three dots, so the rect stays flush with the right edge and does
        // not move as dots appear; the dot count cycles 0–3, changing every quarter second.
        float loadingTextWidth = loadingTextStyle.CalcSize(new GUIContent(loadingText + "...")).x;
        Rect loadingTextRect = new Rect(Screen.width - loadingTextWidth, 0, loadingTextWidth, Screen.height);
        int numberOfDots = (int)(Time.time*4) % 4;
        string currentText = loadingText;
        for (int i = 0; i < numberOfDots; i++)
        {
            currentText += ".";
        }

        GUI.depth = 0;
        GUI.Label(loadingTextRect, currentText, loadingTextStyle);
    }
}
