/*
 * Runs a per-slot tutorial for a ship's missile launcher: while the slot's ability can be cast,
 * the slot blinks on the small paperdoll and a press-to-fire notice shows at most every three
 * seconds, and touching the ability while it cools down shows a reloading notice. A static
 * registry keyed by slot id allows one tutorial per slot; EnableTutorialForSlot creates, starts
 * and registers one, and DisableTutorialForSlot stops and removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gui;
using UnityEngine;

public class StoryMissileTutorial
{
    private const float messageInterval = 3f;

    /// <summary>
    /// Shared by all instances; its keys are the slots with a running tutorial.
    /// </summary>
    private static Dictionary<uint, StoryMissileTutorial> runningSlotTutorials = new Dictionary<uint, StoryMissileTutorial>();
    private Timer runningUpdater;
    private readonly ShipSlot missileSlot;
    private readonly uint slotId;
    private float lastMessageTime = 0f;
    private readonly string pressToFireText;
    private readonly string missileOnCooldownText;

    private StoryMissileTutorial(uint slotId)
    {
        this.slotId = slotId;
        // First throws InvalidOperationException when the active ship has no slot with this id.
        missileSlot = Game.Me.Hangar.ActiveShip.Slots.First(shipSlot => shipSlot.Card.SlotId == slotId);
        if (missileSlot == null)
        {
            Debug.LogError("StoryMissileTutorial: Couldn't find a shipSlot with id " + slotId);
            return;
        }

        string hotkeyText = Gui.Tools.GetHotKeyFor(missileSlot.Action);
        pressToFireText = Gui.BsgoLocalization.Get("%$bgo.tutorial.notification.press_to_fire_missile%", hotkeyText);
        missileOnCooldownText = Gui.BsgoLocalization.Get("%$bgo.tutorial.notification.missile_launcher_still_reloading%", hotkeyText);
    }

    public static void EnableTutorialForSlot(uint slotId)
    {
        // A second enable for the same slot is rejected and logged, leaving the running tutorial
        // untouched.
        if (runningSlotTutorials.ContainsKey(slotId))
        {
            Debug.LogError("Couldn't enable a tutorial for slot " + slotId + ". Another tutorial is already running on this slot.");
            return;
        }

        StoryMissileTutorial newTutorial = new StoryMissileTutorial(slotId);
        newTutorial.Start();
        runningSlotTutorials.Add(slotId, newTutorial);
    }

    public static void DisableTutorialForSlot(uint slotId)
    {
        // Disabling a slot with no running tutorial does nothing.
        if (!runningSlotTutorials.ContainsKey(slotId))
        {
            return;
        }

        runningSlotTutorials[slotId].Stop();
        runningSlotTutorials.Remove(slotId);
    }

    private void Start()
    {
        if (runningUpdater != null)
        {
            UnityEngine.Object.Destroy(runningUpdater);
        }

        missileSlot.Ability.OnTouch += TouchedWhileCooldownNotification();
        // A repeating timer named after the slot calls Updater for the missile slot.
        runningUpdater =
            Timer.CreateTimer(
                "StoryMissileTutorial: SlotTutorialTimer " + slotId,
                0.1f,
                0.1f,
                () => Updater(missileSlot)
            );
    }

    private void Stop()
    {
        if (runningUpdater != null)
        {
            UnityEngine.Object.Destroy(runningUpdater);
        }

        missileSlot.Ability.OnTouch -= TouchedWhileCooldownNotification();
        Game.GUIManager.Find<GUISmallPaperdoll>().SetBlink(slotId, false);
    }

    private void Updater(ShipSlot slot)
    {
        ShipAbility ability = slot.Ability;
        bool visible = ability.CanCast;

        Game.GUIManager.Find<GUISmallPaperdoll>().SetBlink(slotId, visible);

        float time = Time.realtimeSinceStartup;
        if (visible && time - lastMessageTime > messageInterval)
        {
            lastMessageTime = time;
            FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(pressToFireText, NotificationCategory.Neutral));
        }

        // Resetting to zero when the ability cannot be cast makes the next castable poll show the
        // notice at once; e.g. castable again at 100.0 s shows it then, again after 103.0 s, but
        // not at 102.0 s.
        if (!visible)
        {
            lastMessageTime = 0f;
        }
    }

    private Gui.AnonymousDelegate TouchedWhileCooldownNotification()
    {
        return () =>
        {
            if (missileSlot.Ability.IsCooling)
            {
                FacadeFactory.GetInstance()
                    .SendMessage(Message.ShowOnScreenNotification,
                        new PlainNotification(missileOnCooldownText, NotificationCategory.Neutral)
                    );
            }
        };
    }
}
