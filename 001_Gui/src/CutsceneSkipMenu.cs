/*
 * Draws the pause overlay shown during cutscenes: a darkened full screen, a title, and resume and
 * skip buttons. CutsceneManager toggles or hides the overlay, and OnGUI draws only while isShown
 * is set. Skip aborts every queued and running cutscene through CutsceneManager.Instance; resume
 * only hides the overlay.
 */
using UnityEngine;

public class CutsceneSkipMenu : MonoBehaviour
{
    private Texture2D greyAlphaTex;
    private bool isShown;

    private GUIStyle fontStyle;
    private string cutsceneText;
    private string skipText;
    private string continueText;

    private void Awake()
    {
        Color color = new Color(0.05f, 0.05f, 0.05f, 0.8f);
        // A one-pixel texture that OnGUI stretches over the whole screen.
        greyAlphaTex = ImageUtils.CreateTexture(Vector2i.one, color);

        fontStyle = new GUIStyle(GUIStyle.none);
        fontStyle.font = Gui.Options.fontEurostileTRegCon;
        fontStyle.normal.textColor = Color.grey;
        fontStyle.hover.textColor = Color.white;
        fontStyle.fontSize = 40;
        fontStyle.alignment = TextAnchor.LowerCenter;
        fontStyle.wordWrap = true;

        cutsceneText= Gui.Tools.ParseMessage("%$bgo.cutscenes.skip_screen.cutscene%").ToUpper();
        skipText = Gui.Tools.ParseMessage("%$bgo.cutscenes.skip_screen.skip%").ToUpper();
        continueText = Gui.Tools.ParseMessage("%$bgo.cutscenes.skip_screen.resume%").ToUpper();
    }

    private void OnGUI()
    {
        if (!isShown)
        {
            return;
        }

        // Lower depth draws on top, so this overlay lies above the loading screen, which draws at
        // depth 0.
        GUI.depth = -1;

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), greyAlphaTex);

        // Sizes scale with screen height: at 768 px the title is 40 and the buttons 35; at 1080 px
        // they are 56 and 49.
        float fontScale = Screen.height / 768f;
        fontStyle.fontSize = (int)(40f * fontScale);
        // Style fields are set again for every element because one shared style is changed between
        // title and buttons each frame.
        fontStyle.alignment = TextAnchor.LowerCenter;
        fontStyle.normal.textColor = Color.white;
        Rect titleRect = new Rect(0f, 0f, Screen.width, Screen.height * .4f);
        GUI.Label(titleRect, cutsceneText, fontStyle);

        fontStyle.fontSize = (int)(35f * fontScale);
        fontStyle.alignment = TextAnchor.UpperLeft;

        var grayNegativeColor = new Color(0.5f, 0.5f, 0.5f);

        var resumeContent = new GUIContent(continueText);
        var resumeSize = fontStyle.CalcSize(resumeContent);
        // Resume is centred at 30% of screen width and skip at 70%, both with their top at 60% of
        // the height.
        var resumeRect = new Rect(Screen.width * 0.3f - resumeSize.x / 2f, Screen.height * 0.6f, resumeSize.x, resumeSize.y);
        // The text turns white while the mouse is over the button.
        fontStyle.normal.textColor = resumeRect.Contains(Event.current.mousePosition) ? Color.white : grayNegativeColor;
        if (GUI.Button(resumeRect, resumeContent, fontStyle))
        {
            OnContinueClicked();
        }

        fontStyle.fontSize = (int)(35f * fontScale);
        fontStyle.alignment = TextAnchor.UpperLeft;
        var grayOrangeColor = new Color(0.5f, 0.5f, 0.5f);

        GUIContent buttonTextLabel = new GUIContent(skipText);
        var skipSize = fontStyle.CalcSize(buttonTextLabel);
        Rect skipButtonRect = new Rect(Screen.width * 0.7f - skipSize.x / 2f, Screen.height * 0.6f, skipSize.x, skipSize.y);
        fontStyle.normal.textColor = skipButtonRect.Contains(Event.current.mousePosition) ? Color.white : grayOrangeColor;

        if (GUI.Button(skipButtonRect, buttonTextLabel, fontStyle))
        {
            OnSkipClicked();
        }
    }

    public void Toggle()
    {
        isShown = !isShown;
    }

    public void Hide()
    {
        isShown = false;
    }

    private void OnSkipClicked()
    {
        CutsceneManager.Instance.AbortAllCutscenes();
        Hide();
    }

    private void OnContinueClicked()
    {
        Hide();
    }
}
