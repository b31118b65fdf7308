/*
 * Radio message box that shows an NPC portrait and name, a message and an optional hint with a
 * typewriter effect, plus left and right page navigation. SetMainText and SetHintText only store
 * strings. DisplayMessageText then runs a coroutine that reveals the message and afterwards the
 * hint, one character every 0.015 seconds. typewriterFinished records whether the effect ran to
 * the end, so re-enabling the box restarts the effect only if it was cut short.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RadioMessageBoxUgui : RadioMessageBoxUi
{
    [SerializeField]
    private GameObject okButton;

    [SerializeField]
    private TextMeshProUGUI okButtonLabel;

    [SerializeField]
    private TextMeshProUGUI messageLabel;

    [SerializeField]
    private TextMeshProUGUI hintLabel;

    [SerializeField]
    private GameObject hintImageParent;

    [SerializeField]
    private Image hintImage;

    [SerializeField]
    private Image npcPortrait;

    [SerializeField]
    private TextMeshProUGUI npcNameLabel;

    [SerializeField]
    private Button navButtonLeft;

    [SerializeField]
    private Button navButtonRight;

    [SerializeField]
    private GameObject pageIndexGroup;

    [SerializeField]
    private Text pageIndexLabel;

    private string mainText = string.Empty;
    private string hintText = string.Empty;
    private Coroutine runningCoroutine;
    /// <summary>
    /// Stays false until the coroutine has revealed the last hint character; OnEnable reads it.
    /// </summary>
    private bool typewriterFinished;

    protected override void SetOkButtonText( string text )
    {
        okButtonLabel.text = text;
    }

    protected override void SetMainText( string mainText )
    {
        this.mainText = mainText;
    }

    protected override void SetHintText( string hintText )
    {
        this.hintText = hintText;
    }

    protected override void SetHintImage2D( Texture2D hintImageTex2D )
    {
        hintImage.sprite = Sprite.Create( hintImageTex2D, new Rect( 0.0f, 0.0f, hintImageTex2D.width, hintImageTex2D.height ), new Vector2( 0.5f, 0.5f ) );
    }

    protected override void ShowHintImage( bool isVisible )
    {
        hintImageParent.gameObject.SetActive( isVisible );
        hintImage.enabled = isVisible;
    }

    protected override void ShowOkButton( bool isVisible )
    {
        okButton.SetActive( isVisible );
    }

    protected override void EnableLeftNavigationButton( bool isEnabled )
    {
        navButtonLeft.interactable = isEnabled;
        UpdateNavigationElements();
    }

    protected override void EnableRightNavigationButton( bool isEnabled )
    {
        navButtonRight.interactable = isEnabled;
        UpdateNavigationElements();
    }

    private void UpdateNavigationElements()
    {
        // The page index is shown while at least one navigation button can be pressed.
        var shouldShow = navButtonLeft.interactable || navButtonRight.interactable;
        pageIndexGroup.gameObject.SetActive( shouldShow );
    }

    protected override void SetNavigationLabel( string navPageIndex )
    {
        pageIndexLabel.text = navPageIndex;
    }

    protected override void SetPilotName( string pilotName )
    {
        npcNameLabel.text = pilotName.ToUpper();
    }

    protected override void SetPilotPortrait( Texture2D portrait )
    {
        // A null portrait is logged and the previous sprite is kept.
        if ( portrait == null )
        {
            Debug.LogError("[SetPilotPortrait] portrait is NULL");
            return;
        }

        npcPortrait.sprite = Sprite.Create( portrait, new Rect( 0.0f, 0.0f, portrait.width, portrait.height ), new Vector2( 0.5f, 0.5f ) );
    }

    protected override void DisplayMessageText()
    {
        // Stopping a running effect first keeps two coroutines from writing to the same labels.
        if ( runningCoroutine != null )
        {
            StopCoroutine( runningCoroutine );
        }

        runningCoroutine = StartCoroutine( DisplayMessageWithFx() );
    }

    private IEnumerator DisplayMessageWithFx()
    {
        typewriterFinished = false;

        // Both labels are emptied so that a restart reveals the texts from the first character.
        messageLabel.text = string.Empty;
        hintLabel.text = string.Empty;

        var startTime = Time.time;
        while ( TextPrinter( messageLabel, mainText, startTime ) )
        {
            yield return null;
        }

        // The clock restarts so that the hint only begins once the message is complete.
        startTime = Time.time;
        while ( TextPrinter( hintLabel, hintText, startTime ) )
        {
            yield return null;
        }

        typewriterFinished = true;
    }

    private bool TextPrinter( TextMeshProUGUI textfield, string text, float startTime )
    {
        var timePassed = Time.time - startTime;
        // At 0.015 seconds per character, 0.1 seconds gives 6 characters and one second gives 66.
        var charCountPrintable = (int) ( timePassed / 0.015f );
        // A negative count is replaced by a large value, which the clamp below cuts to the full
        // text length, so the whole text is shown.
        if ( charCountPrintable < 0 )
        {
            charCountPrintable = 1073741823;
        }

        charCountPrintable = Mathf.Min( charCountPrintable, text.Length );
        textfield.text = text.Substring( 0, charCountPrintable );

        // Returns true while characters remain, which keeps the caller's loop yielding one frame
        // at a time; empty text returns false at once.
        return !( charCountPrintable == text.Length );
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Unity stops a behaviour's coroutines when its object is disabled, so an interrupted
        // effect is restarted from the beginning here.
        if ( !typewriterFinished )
        {
            DisplayMessageText();
        }
    }

    protected override void DestroyWindow()
    {
        Destroy( gameObject );
    }
}
