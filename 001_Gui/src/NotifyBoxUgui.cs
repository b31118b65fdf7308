/*
 * uGUI notify box that writes each NotifyBoxUi text setter to its own TextMeshPro field and shows
 * the countdown in a separate timer label. On close it destroys its game object.
 */
using TMPro;
using UnityEngine;

public class NotifyBoxUgui : NotifyBoxUi
{
    [SerializeField]
    private TextMeshProUGUI headerText;

    [SerializeField]
    private TextMeshProUGUI okButtonText;

    [SerializeField]
    private TextMeshProUGUI messageText;

    [SerializeField]
    private TextMeshProUGUI timerText;

    protected override void SetTitleText( string text )
    {
        headerText.text = text;
    }

    protected override void SetOkButtonText( string text )
    {
        okButtonText.text = text;
    }

    protected override void SetMainText( string mainText )
    {
        messageText.text = mainText;
    }

    protected override void DestroyWindow()
    {
        Destroy( gameObject );
    }

    protected override void SetTimerText( string text )
    {
        timerText.text = text;
    }

    public override void ShowTimer( bool show )
    {
        // Toggles only the timer text component, not its game object.
        timerText.enabled = show;
    }
}
