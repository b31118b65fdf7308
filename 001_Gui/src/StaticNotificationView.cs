/*
 * Shows notifications as a stack of up to four lines that fade in place, plus a separate flashing
 * label for special actions. Incoming notifications are split into two queues. Update serves the
 * special queue on its own cooldown. Once no push tweens are running, it removes one faded line,
 * shifts the rest up and adds at most one new line at the bottom. nextMessageIndex and
 * currentDisplayedMessages together track the occupied slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StaticNotificationView : OnScreenNotificationView
{
    const int MaxMessages = 4;

    const float FadeDuration = 4f;
    const float FadeDurationSpecial = 1.5f;

    const float Offset = 20f;
    const float MESSAGE_COOLDOWN = 0.5f;
    const float SPECIAL_ACTION_COOLDOWN = 2.75f;

    /// <summary>
    /// Neither field is assigned in this class, so both must be set on the component before the
    /// first special action arrives.
    /// </summary>
    public Text specialDisplayLabel;
    public UiSpriteAnimation flash;

    readonly Queue<OnScreenNotification> queue = new Queue<OnScreenNotification>();
    readonly Queue<OnScreenNotification> specialActionQueue = new Queue<OnScreenNotification>();
    readonly List<Text> currentDisplayedMessages = new List<Text>(MaxMessages);

    /// <summary>
    /// Counts the move tweens still shifting lines up. New work waits until it is back to zero.
    /// </summary>
    int pushTweensRunning;
    /// <summary>
    /// Slot for the next line. It equals the number of lines on screen and also sets the vertical
    /// offset.
    /// </summary>
    int nextMessageIndex;
    float lastMessageTimestamp;
    float lastSpecialActionTimestamp;

    public override void ShowOnScreenNotification(OnScreenNotification notification)
    {
        if(!notification.Show)
            return;

        // The limit looks only at the regular queue, but it drops special actions as well.
        if(queue.Count > 100)
        {
            Debug.LogWarning("Warning: Too many OnScreenNotifications in queue, discarding: " + notification.GetType());
            return;
        }

        if(notification is SpecialActionNotification)
        {
            specialActionQueue.Enqueue(notification);
        }
        else
        {
            queue.Enqueue(notification);
        }
    }

    void Update()
    {
        // This runs before the push-tween check, so special actions keep appearing while lines
        // shift. The 2.75 s cooldown is longer than the 0.5 s delay plus the 1.5 s fade, so the
        // label is hidden before it is reused.
        if((specialActionQueue.Count > 0) && (Time.time - lastSpecialActionTimestamp > SPECIAL_ACTION_COOLDOWN))
        {
            var specialNotification = specialActionQueue.Dequeue();
            ShowSpecialMessage(specialNotification.TextMessage, GetMessageColor(specialNotification));
            
            lastSpecialActionTimestamp = Time.time;
        }

        // Wait for push tweens to finish before doing anything
        if(pushTweensRunning > 0)
            return;

        // Only one faded line is cleared per frame, and nothing new is added in that frame.
        if(CheckForExpiredMessages())
        {
            return;
        }

        if(queue.Count == 0)
            return;

        // Four lines are already showing, so nothing new appears until one fades.
        if(nextMessageIndex >= MaxMessages)
        {
            return;
        }

        if((Time.time - lastMessageTimestamp) < MESSAGE_COOLDOWN)
            return;

        var notification = queue.Dequeue();

        // Empty text is dropped without updating the timestamp.
        if(string.IsNullOrEmpty(notification.TextMessage))
        {
            Debug.LogWarning("WARNING: OnScreenNotification " + notification.GetType() + " has no valid text");
            return;
        }

        ShowMessage(notification.TextMessage, GetMessageColor(notification));
        lastMessageTimestamp = Time.time;
    }

    Color GetMessageColor(OnScreenNotification notification)
    {
        // Same mapping as the scrolling view: unlisted categories stay white.
        var color = Color.white;
        switch(notification.Category)
        {
            case NotificationCategory.Positive:
                color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_POSITIVE);
                break;

            case NotificationCategory.Negative:
                color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_NEGATIVE);
                break;

            case NotificationCategory.Special:
                color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
                break;
        }

        return color;
    }

    void ShowMessage(string message, Color color)
    {
        var text = CreateOnScreenText();
        text.gameObject.SetActive(true);
        text.text = message.ToUpperInvariant();

        text.color = color;

        // Lines stack downward 20 units apart, so index 0 sits at 0 and index 3 at -60.
        text.rectTransform.localPosition = new Vector3(0f, -Offset*nextMessageIndex, 0f);

        // The line fades only to quarter opacity over 4 s. The completion callback hides it, which
        // is what CheckForExpiredMessages looks for.
        var tween = LeanTween.textAlpha(text.rectTransform, 0.25f, FadeDuration);
        tween.setOnComplete(() => text.gameObject.SetActive(false));

        currentDisplayedMessages.Add(text);

        nextMessageIndex++;
    }

    void ShowSpecialMessage(string message, Color color)
    {
        var text = specialDisplayLabel;
        text.gameObject.SetActive(true);
        text.text = message.ToUpperInvariant();

        text.color = color;

        // The single label is reused, and its fade starts after 0.5 s.
        var tween = LeanTween.textAlpha(text.rectTransform, 0.25f, FadeDurationSpecial);
        tween.setDelay(0.5f);
        tween.setOnComplete(() => text.gameObject.SetActive(false));

        flash.Play();
    }

    bool CheckForExpiredMessages()
    {
        var text = currentDisplayedMessages.FirstOrDefault(label => !label.gameObject.activeSelf);
        if(text == null)
            return false;

        OnMessageFaded(text);
        return true;
    }

    void OnMessageFaded(Text label)
    {
        // The label is destroyed rather than pooled, since ShowMessage creates a new one each
        // time.
        currentDisplayedMessages.Remove(label);
        Destroy(label.gameObject);

        // Every remaining line moves up 20 units over 0.4 s. Lines at -20 and -40 end at 0 and
        // -20, and with nextMessageIndex down from 3 to 2 the next line goes to -40.
        foreach(var text in currentDisplayedMessages)
        {
            pushTweensRunning++;

            float moveTo = text.rectTransform.localPosition.y + Offset;
            LTDescr tween = LeanTween.moveLocalY(text.gameObject, moveTo, FadeDuration / 10f);
            // Each callback undoes one increment, so Update carries on once all shifts finish.
            tween.setOnComplete(() => pushTweensRunning--);
        }

        nextMessageIndex--;
    }

    Text CreateOnScreenText()
    {
        var go = new GameObject("onscreen_notification");
        var text = go.AddComponent<Text>();

        text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 900);

        text.alignment = TextAnchor.LowerCenter;
        text.font = Gui.Options.fontEurostileTRegCon;
        text.fontSize = 20;

        go.transform.SetParent(transform, false);

        return text;
    }
}
