/*
 * Shows a temporary panel that lists the reward items for a completed assignment, fades it over
 * five seconds and then removes it. The constructor builds a three-part stretched background, a
 * title, one row per item and a close button. It sizes the panel and only then picks a screen
 * slot. The static fields lastRewardTime, nextPositionY and xAnchor are shared by every toast, so
 * toasts created within five seconds of each other stack upward and spill into side columns
 * instead of overlapping.
 */
using System.Collections.Generic;
using Gui;
using Object = UnityEngine.Object;
using UnityEngine;

public class GuiRewardToast : GuiPanel
{
    /// <summary>
    /// Lifetime in seconds, and also the gap after which the shared stacking state goes back to the
    /// first slot.
    /// </summary>
    private const int FADEOUT_TIME = 5;
    private static readonly Texture2D top;
    private static readonly Texture2D center;
    private static readonly Texture2D bottom;

    /// <summary>
    /// Shared by all toasts: when the last one was created, the vertical offset for the next one,
    /// and which column the stack is filling.
    /// </summary>
    private static float lastRewardTime;
    private static float nextPositionY;
    private static XAnchor xAnchor;

    private readonly GuiLabel titleLabel;
    private float time;
    private readonly GuiImage topImage;
    private readonly GuiImage centerImage;
    private readonly GuiImage bottomImage;
    private readonly GuiButton closeButton;

    public GuiRewardToast(GUICard guiCard, List<ShipItem> reward)
    {
        var width = top.width;
        Size = new Vector2(width, 100);
        Align = Align.DownCenter;
        topImage = new GuiImage(top);
        AddChild(topImage);
        centerImage = new GuiImage(center);
        AddChild(centerImage);
        bottomImage = new GuiImage(bottom);
        AddChild(bottomImage);
        titleLabel = new GuiLabel(Options.fontEurostileTBlaExt)
        {
            NormalColor = ColorUtility.MakeColorFrom0To255(127, 179, 67),
            FontSize = 12,
            Text = guiCard != null ? BsgoLocalization.Get("%$bgo.etc.assignment_completed_title%", guiCard.Name) : string.Empty,
            WordWrap = true,
            Position = new Vector2(24, 14),
            Size = new Vector2(SizeX - 48, 24)
        };
        AddChild(titleLabel);

        for (var i = 0; i < reward.Count; i++)
        {
            var shipItem = reward[i];
            var item = new Item(shipItem.ItemGUICard,
                ((shipItem is ItemCountable ? ((ItemCountable)shipItem).Count + " " : string.Empty)) +
                shipItem.ItemGUICard.Name)
            {
                // Rows start 8 below the title (14 + 24 + 8 = 46) and are 40 apart, so the second
                // item sits at y 86.
                Position = new Vector2(16, titleLabel.PositionY + titleLabel.SizeY + 8 + i * 40),
            };

            AddChild(item);
        }

        closeButton = new GuiButton(string.Empty, Options.closeButtonNormal, Options.closeButtonOver, Options.closeButtonPressed)
        {
            Align = Gui.Align.UpRight,
            PressedSound = new GUISoundHandler(GUISound.Instance.OnWindowClose),
            Position = new Vector2(3, -3),
            Pressed = Close
        };
        AddChild(closeButton);

        // 64 covers the title and margins, plus 40 per item row; two items give 144. Resize must
        // run before GetFreePosition, which reads SizeY.
        Resize(64 + reward.Count * 40);
        Position = GetFreePosition();
        IsMouseInputGrabber = true;
        // Recorded after GetFreePosition so that call measures the gap since the previous toast,
        // not since this one.
        lastRewardTime = Time.realtimeSinceStartup;
    }

    static GuiRewardToast()
    {
        top = ResourceLoader.Load<Texture2D>("GUI/_NewGui/rewards/reward_toast_top");
        center = ResourceLoader.Load<Texture2D>("GUI/_NewGui/rewards/reward_toast_center");
        bottom = ResourceLoader.Load<Texture2D>("GUI/_NewGui/rewards/reward_toast_bottom");
    }

    /// <summary>
    /// With no toast in the last five seconds, this returns y -100 and restarts the stack.
    /// Otherwise it places this toast above the last by the accumulated nextPositionY. If that
    /// would rise past 70% of the screen height, it restarts at y -100 in the next column, cycling
    /// Default, OneLeft, OneRight, TwoLeft, TwoRight and back. Each call lowers nextPositionY by
    /// this toast's height.
    /// </summary>
    private Vector2 GetFreePosition()
    {
        var pos = new Vector2(PositionX, -100);
        var timeSinceLastReward = Time.realtimeSinceStartup - lastRewardTime;
        if (timeSinceLastReward >= FADEOUT_TIME)
        {
            nextPositionY = -SizeY;
            xAnchor = XAnchor.Default;
            return pos;
        }
        else
        {
            pos.y = -100 + nextPositionY;
            if (pos.y < -Screen.height * .7f)
            {
                nextPositionY = 0;
                pos.y = -100;
                xAnchor = xAnchor + 1;
                if ((int)xAnchor > (int)XAnchor.TwoRight) xAnchor = XAnchor.Default;
            }

            pos.x = GetXPosition(xAnchor);
            nextPositionY -= SizeY;
            return pos;
        }
    }


    /// <summary>
    /// Column offsets are whole multiples of the toast width: one or two widths to the left
    /// (negative) or to the right.
    /// </summary>
    private float GetXPosition(XAnchor anchor)
    {
        switch (anchor)
        {
            case XAnchor.OneLeft:
                return -SizeX;
            case XAnchor.OneRight:
                return SizeX;
            case XAnchor.TwoLeft:
                return -2 * SizeX;
            case XAnchor.TwoRight:
                return 2 * SizeX;
        }
        return 0;
    }
    /// <summary>
    /// Hides the toast and releases the mouse at once, but defers removal from the parent; the
    /// close button and the timeout both use it.
    /// </summary>
    private void Close()
    {
        IsRendered = false;
        IsMouseInputGrabber = false;
        RemoveThisFromParentLater();
    }

    /// <summary>
    /// The center strip takes whatever height the top and bottom caps leave, and the bottom cap is
    /// placed right under it.
    /// </summary>
    private void Resize(int height)
    {
        SizeY = height;
        centerImage.SizeY = Size.y - top.height - bottom.height;
        centerImage.PositionY = topImage.SizeY;
        bottomImage.PositionY = centerImage.PositionY + centerImage.SizeY;
    }

    public override void Draw()
    {
        // Time advances only on Repaint, because Draw runs for several GUI events per frame and
        // would otherwise age the toast faster.
        if (Event.current.type == EventType.Repaint)
        {
            time += Time.deltaTime;
            if (time >= FADEOUT_TIME)
            {
                Close();
                return;
            }
        }

        var prev = GUI.color;
        var current = prev;
        // Alpha starts at 1.5 and drops by 0.3 per second, so it is 1.0 at 2.5 seconds and 0.5
        // when the toast closes at 5.
        current.a = 1.5f - time / FADEOUT_TIME;
        GUI.color = current;

        // The same color tints the background pieces; the previous GUI.color is restored after
        // drawing so that later panels are unaffected.
        topImage.OverlayColor = centerImage.OverlayColor = bottomImage.OverlayColor = current;
        base.Draw();

        GUI.color = prev;
    }

    /// <summary>
    /// One reward row: the item icon with the count-and-name label 50 to its right. The row is
    /// sized to fit both and shows the card description as a tooltip when a card exists.
    /// </summary>
    private class Item : GuiPanel
    {
        private readonly GuiAtlasImage image = new GuiAtlasImage();
        private readonly GuiLabel label = new GuiLabel(Options.fontEurostileTRegCon);

        public Item(GUICard guiCard, string text)
        {
            image.GuiCard = guiCard;
            label.Text = text;
            label.NormalColor = Color.white;
            label.FontSize = 14;

            AddChild(image, Gui.Align.MiddleLeft);
            AddChild(label, Gui.Align.MiddleLeft, new Vector2(50, 0));
            if (guiCard != null)
                SetTooltip(guiCard.Description);
            SizeX = label.PositionX + label.SizeX + 10;
            SizeY = Mathf.Max(image.SizeY, label.SizeY);
        }
    }

    private enum XAnchor
    {
        Default,
        OneLeft,
        OneRight,
        TwoLeft,
        TwoRight
    }
}
