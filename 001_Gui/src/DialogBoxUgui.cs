/*
 * uGUI dialog box that routes each text setter of DialogBoxUi to its own TextMeshPro field and
 * shows or hides the countdown label. On close it destroys its game object, but only while that
 * object still exists.
 */
using TMPro;
using UnityEngine;

public class DialogBoxUgui : DialogBoxUi
{
    [SerializeField]
    private TextMeshProUGUI headerText;

    [SerializeField]
    private TextMeshProUGUI okButtonText;

    [SerializeField]
    private TextMeshProUGUI cancelButtonText;

    [SerializeField]
    private TextMeshProUGUI messageText;

    [SerializeField]
    private TextMeshProUGUI timerText;

    protected override void SetTitleText( string text )    
    {
        headerText.text = text;
    }

    protected override void SetTimerText( string text )
    {
        timerText.text = text;
    }

    public override void ShowTimer( bool show )
    {
        // Only the timer text component is toggled; the label's game object stays active.
        timerText.enabled = show;
    }

    protected override void SetOkButtonText( string text )
    {
        okButtonText.text = text;
    }

    protected override void SetCancelButtonText( string text )
    {
        cancelButtonText.text = text;
    }

    protected override void SetMainText( string mainText )
    {
        messageText.text = mainText;
    }

    /// <summary>
    /// Unity's overloaded equality makes a destroyed component or game object compare equal to
    /// null, and the guard below relies on that.
    /// </summary>
    protected override void DestroyWindow()
    {
        // the panel may be destroyed when the time is out
        // better to not try to destroy possibly non-existing objects
        if ( this == null || gameObject == null )
        {
            return;
        }

        Destroy( gameObject );
    }
}
