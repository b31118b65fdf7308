/*
 * Shows notifications one at a time as rising, pulsing text taken from a fixed pool.
 * ShowOnScreenNotification filters and queues them. Update dequeues at most one per frame, once
 * the cooldown has passed and a pooled label is free. A label goes back to the pool when its alpha
 * tween completes and deactivates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollingNotificationView : OnScreenNotificationView
{
    /// <summary>
    /// Pool size, so at most five messages animate at once.
    /// </summary>
    const int MaxMessages = 5;

    /// <summary>
    /// Minimum seconds between the start of two messages.
    /// </summary>
    const float MessageCooldown = 0.45f;
    const float FadeDuration = 2f;

    const float Offset = 100f;

    private float lastMessageTimestamp;

    readonly Queue<OnScreenNotification> queue = new Queue<OnScreenNotification>();
    readonly List<Text> textPool = new List<Text>();

    void Awake()
    {
        // Labels are created once and kept inactive, and an inactive label counts as free.
        for(var i = 0; i < MaxMessages; ++i)
        {
            var scrollingText = CreateOnScreenText();

            scrollingText.gameObject.SetActive(false);
            textPool.Add(scrollingText);
        }
    }

    public override void ShowOnScreenNotification(OnScreenNotification notification)
    {
        if(!notification.Show)
            return;

        // The check runs before enqueueing, so the queue can reach 101 entries before later
        // notifications are dropped.
        if(queue.Count > 100)
        {
            Debug.LogWarning("Warning: Too many OnScreenNotifications in queue, discarding: " + notification.GetType());
            return;
        }

        queue.Enqueue(notification);
    }

    void Update()
    {
        if(queue.Count == 0)
            return;

        // lastMessageTimestamp starts at zero, so the first message waits until Time.time reaches
        // 0.45.
        if((Time.time - lastMessageTimestamp) < MessageCooldown)
            return;

        var text = GetTextFromPool();
        // When every label is busy, the notification stays queued for a later frame.
        if(text == null)
            return;

        var notification = queue.Dequeue();

        // A notification with empty text is dequeued and dropped without updating the timestamp,
        // so the next one can start on the following frame.
        if(string.IsNullOrEmpty(notification.TextMessage))
        {
            Debug.LogWarning("WARNING: OnScreenNotification " + notification.GetType() + " has no valid text");
            return;
        }

        ShowMessage(text, notification.TextMessage, GetMessageColor(notification));
        
        lastMessageTimestamp = Time.time;
    }

    /// <summary>
    /// Neutral, System and any other unlisted category stay white.
    /// </summary>
    Color GetMessageColor(OnScreenNotification notification)
    {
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

    Text GetTextFromPool()
    {
        for(var i = 0; i < textPool.Count; ++i)
        {
            var text = textPool[i];
            if(!text.gameObject.activeSelf)
            {
                return text;
            }
        }

        return null;
    }

    void ShowMessage(Text text, string message, Color color)
    {
        text.gameObject.SetActive(true);
        text.text = message.ToUpperInvariant();

        // Text starts at quarter opacity, and the ping-pong alpha tween brings it up to full and
        // back.
        color.a = 0.25f;
        text.color = color;

        // The label is reset 100 units below the view locally, and the target below is taken from
        // its world y after that reset.
        text.rectTransform.localPosition = new Vector3(0f, -Offset, 0f);

        var moveTo = text.transform.position.y + Offset;

        LeanTween.moveY(text.gameObject, moveTo, FadeDuration);

        var scaleTween = LeanTween.scale(text.rectTransform, Vector3.one * 1.1f, 1f);
        scaleTween.loopCount = 2;
        scaleTween.setLoopPingPong();

        var alphaTween = LeanTween.textAlpha(text.rectTransform, 1f, 1f);
        alphaTween.setLoopPingPong();
        alphaTween.loopCount = 2;
        // Deactivating on completion is what frees the label for GetTextFromPool.
        alphaTween.setOnComplete(() => text.gameObject.SetActive(false));
    }

    Text CreateOnScreenText()
    {
        var go = new GameObject("onscreen_notification");
        var text = go.AddComponent<Text>();
        
        // Each label is 900 units wide, centred at the bottom, using the game font at size 20.
        text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 900);

        text.alignment = TextAnchor.LowerCenter;
        text.font = Gui.Options.fontEurostileTRegCon;
        text.fontSize = 20;

        // worldPositionStays false keeps the local size and position relative to this view.
        go.transform.SetParent(transform, false);

        return text;
    }
}
