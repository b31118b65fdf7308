/*
 * Scrolls a line of uppercase messages, separated by asterisks, leftward along the bottom edge of
 * the screen. New messages wait in pendingMessages and join the horizontal train only when the
 * train is empty or has scrolled fully past the left edge. At that point an expired message is
 * dropped, pending ones are added and the train restarts from its own width. The train keeps the
 * pattern delimiter, message, delimiter, so removals take two children from the front.
 */
using System;
using System.Collections.Generic;
using Gui;
using UnityEngine;
using Object = System.Object;

public class GuiTicker : QueueVertical
{
    private class Delimeter : GuiLabel
    {
        public Delimeter() : base("*", Options.FontBGM_BT, 14) { }
    }

    private class Message : GuiLabel, IMessage
    {
        /// <summary>
        /// Server time at which the message expires; TimeToLive turns negative after it.
        /// </summary>
        protected double end;

        public Message(string text, float timeToLive)
            : base(text.ToUpper(), Options.FontBGM_BT, 14)
        {
            end = Game.TimeSync.ServerTime + timeToLive;
        }

        public double TimeToLive
        {
            get { return end - Game.TimeSync.ServerTime; }
        }

        public void Cancel()
        {
            // Expires the message now; it can be dropped once TimeToLive falls below zero, on a
            // later wrap of the train.
            end = Game.TimeSync.ServerTime;
        }
    }

    public interface IMessage
    {
        void Cancel();
    }

    private class CountdownMessage : Message
    {
        protected readonly string baseText;
        private readonly double countdownEnd;
        private int lastSeconds = -1;

        /// <summary>
        /// The base constructor treats endTime as a duration, so end is overwritten here with the
        /// absolute end time.
        /// </summary>
        public CountdownMessage(string text, double endTime)
            : base(text, (float)endTime)
        {
            end = endTime;
            baseText = text;
            countdownEnd = endTime;
        }

        public override void Update()
        {
            // Whole seconds remaining; the text is rebuilt only when this changes. For 3725
            // seconds, baseText gets hours 1, minutes 2 and seconds 5 as arguments 0, 1 and 2.
            var seconds = (int)(countdownEnd - Game.TimeSync.ServerTime);
            if (lastSeconds != seconds)
            {
                lastSeconds = seconds;
                int minutes = seconds / 60;
                seconds = seconds % 60;

                int hours = minutes / 60;
                minutes = minutes % 60;

                Text = string.Format(baseText, hours, minutes, seconds);
            }
        }
    }

    private const float MOVE_SPEED = 160;

    private readonly QueueHorizontal train = new QueueHorizontal();
    private readonly List<GuiLabel> pendingMessages = new List<GuiLabel>();

    public GuiTicker()
    {
        Name = "GuiTicker";
        train.Align = Align.MiddleRight;
        train.ContainerAutoSize = true;
        train.RequireBackRepositioning = false;
        AddChild(train);
    }

    /// <summary>
    /// Moves every pending label into the train, each followed by a delimiter, and drops the oldest
    /// message pair while the count exceeds 22. It then resets the scroll offset.
    /// </summary>
    private void PopulateTrain()
    {
        if (train.Children.Count == 0)
            // to make the left margin
            train.AddChild(new Delimeter());

        foreach (var guiLabel in pendingMessages)
        {
            // remove first 2 elements (message+delimiter) if there are more than 22 elements in queue
            if (train.Children.Count > 22)
            {
                train.RemoveChild(train.Children[0]);
                train.RemoveChild(train.Children[0]);
            }

            train.AddChild(guiLabel);
            train.AddChild(new Delimeter());
        }

        pendingMessages.Clear();

        train.PositionX = train.SizeX;
    }

    public void AddPendingMessage(GuiTickerMessage tickerMessage)
    {
        var text = tickerMessage.Text;

        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentException("Text for GuiTicker is NULL or empty: " + text);
        }

        var timeToLive = tickerMessage.TimeToLive;

        IMessage message = new Message(text, timeToLive);
        pendingMessages.Add((GuiLabel)message);
        // A message is added at once only when the train is empty; otherwise it waits for the
        // train's next wrap.
        if (train.Children.Count == 0)
            PopulateTrain();
    }

    /// <summary>
    /// Countdowns are returned as IMessage so callers can Cancel them later.
    /// </summary>
    public IMessage AddPendingCountdown(string text, long endTime)
    {
        var countdown = new CountdownMessage(text, endTime);
        pendingMessages.Add(countdown);

        if (train.Children.Count == 0)
            PopulateTrain();
        return countdown;
    }

    public void Clear()
    {
        train.EmptyChildren();
    }

    public override void Update()
    {
        base.Update();
        if (train.Children.Count == 0)
        {
            return;
        }

        // Scrolls left at 160 pixels per second.
        train.PositionX -= MOVE_SPEED * Time.deltaTime;

        // Only once the whole train has left the view is anything removed. The first expired
        // message found drops the leading delimiter and the oldest message, or everything when a
        // single message (3 children) remains. At most one removal happens per pass.
        if (train.PositionX < -SizeX)
        {
            foreach (var gui in train.Children)
            {
                if (gui is Message)
                {
                    var m = gui as Message;
                    if (m.TimeToLive < 0)
                    {
                        // to lower the chances of infinite moving
                        if (train.Children.Count == 3)
                            train.EmptyChildren();
                        else
                        {
                            train.RemoveChild(train.Children[0]);
                            train.RemoveChild(train.Children[0]);
                        }
                        break;
                    }
                }
            }

            if (pendingMessages.Count != 0)
                PopulateTrain();

            if (train.Children.Count > 0)
                train.PositionX = train.SizeX;
        }
    }

    public override void Reposition()
    {
        // A full-width strip 16 high, pinned to the bottom of the screen.
        SizeX = Screen.width;
        SizeY = 16;
        PositionY = Screen.height - SizeY;
        base.Reposition();
    }
}
