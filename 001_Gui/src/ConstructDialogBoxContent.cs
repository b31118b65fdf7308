/*
 * Drives a construction dialog. StartTimerBasedProgressBar resets the timer and polls
 * UpdateProgress every 0.07 seconds, which advances a counted elapsed time and updates the bar and
 * the percent label. Once the ratio passes 1, CompleteConstruction stops the polling, grows the
 * background with a height tween, retitles the dialog and calls onComplete. When the tween
 * finishes, it reveals the message and the button bar.
 */
using UnityEngine;

public class ConstructDialogBoxContent : DialogBoxContent 
{
    private const float UPDATE_RATE = 0.07f;

    [SerializeField]
    private UIProgressBar progressBar;

    [SerializeField]
    private UILabel progressBarLabel;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private OneButtonBar buttonBar;

    private float duration;
    private float passedTime;

    public Gui.AnonymousDelegate onComplete;

    public override void OnAccept()
    {
    }

    public override void OnCancel()
    {
    }

    public void StartTimerBasedProgressBar(float duration)
    {
        this.duration = duration;
        this.passedTime = 0;
        InvokeRepeating("UpdateProgress", UPDATE_RATE, UPDATE_RATE);

        FacadeFactory.GetInstance().SendMessage(Message.Play2dSound, "Sound/construction");
    }

    private void UpdateProgress()
    {
        // Time is counted in fixed ticks, not measured: with duration 3, the 43rd tick reaches
        // 3.01 and completes, and a duration of 0 gives infinity and completes on the first tick.
        passedTime += UPDATE_RATE;
        float ratio = passedTime / duration;

        if (ratio > 1f)
        {
            CompleteConstruction();
        }

        // Clamping makes the tick that completes still show 100%; the label truncates, so 0.456
        // shows as 45%.
        ratio = Mathf.Clamp01(ratio);
        progressBar.value = ratio;
        progressBarLabel.text = (int)(ratio*100) + "%";
    }

    private void CompleteConstruction()
    {
        CancelInvoke("UpdateProgress");
        var tween = background.gameObject.AddComponent<TweenHeight>();
        tween.duration = 0.4f;
        tween.to = 160;
        tween.onFinished = new System.Collections.Generic.List<EventDelegate>(1);
        tween.onFinished.Add(new EventDelegate(OnHeightTweenCompleted));

        GetComponentInChildren<DialogBoxTitleElement>().Init("%$bgo.event_shop.dialog.success%");

        if (onComplete != null)
        {
            onComplete();
        }
    }

    private void OnHeightTweenCompleted()
    {
        messageLabel.gameObject.SetActive(true);
        messageLabel.text = Gui.BsgoLocalization.Get("bgo.event_shop.dialog.construction_completed");

        buttonBar.gameObject.SetActive(true);
        buttonBar.SetButtonDelegate(null, Message.HideDialogBox);
    }
}
