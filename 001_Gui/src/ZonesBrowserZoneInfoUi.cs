/*
 * Fills one zone card view in the browser. SetZoneData stores the zone and hooks the load events
 * of both cards to fill the texts and the reward. It resets the icon, picture, conditions, info
 * button and fee, then styles the card by whether the zone is active. After that, Update
 * recomputes the countdown from server time every frame. Subclasses implement the abstract
 * setters.
 */
using System;
using UnityEngine;

// One zone's card in the zones browser: its name, description and reward, and for a running zone
// the time until it ends, for a coming one the time until it starts. The look is up to the
// subclass.
public abstract class ZonesBrowserZoneInfoUi : MonoBehaviour
{
    /// <summary>
    /// Zone times are Unix seconds counted from this UTC instant. UpdateRemainingTime adds them to
    /// it.
    /// </summary>
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private ZoneData zoneData;

    public static void OnZonesBrowserClick()
    {
        FacadeFactory.GetInstance().SendMessage(Message.ToggleZonesBrowser);
    }

    public void SetZoneData(ZoneData data)
    {
        zoneData = data;
        GUICard guiCard = (GUICard)Game.Catalogue.FetchCard(data.ZoneCard.CardGUID, CardView.GUI);
        // Name and texts stay unset until the GUI card reports that it is loaded.
        guiCard.IsLoaded.AddHandler(() =>
        {
            SetEventNameTop(guiCard.Name);
            SetEventNameBottom(guiCard.ShortDescription);
            SetDescriptionText(guiCard.Description);
        });
        data.ZoneCard.IsLoaded.AddHandler(() => SetZoneReward(data.ZoneCard));
        // These go back to blank defaults on each call, so nothing from an earlier zone stays
        // shown.
        SetZoneIcon(null);
        SetZonePicture(null);
        SetConditionsText(string.Empty);
        ShowInfoButton(Message.None);
        ShowAdmissionFee(null);

        // An upcoming zone gets a grey name, no play button, a full hourglass, the "starts in"
        // label and a greyscale picture. Only an active never-ending zone shows the infinity icon.
        bool active = data.ZoneDataType == ZoneDataType.Active;
        ZoneActive activeZone = data as ZoneActive;
        SetEventNameColor(active ? Color.white : Color.grey);
        EnablePlayButton(active);
        EnableInfinityIcon(activeZone != null && activeZone.IsNeverEnding);
        SetHourGlassStateToFull(!active);
        SetStartOrEndText(Gui.BsgoLocalization.Get(active ? "%$bgo.zone_browser.ends_in%" : "%$bgo.zone_browser.starts_in%"));
        if (!active)
        {
            MakeZoneImageGreyscale();
        }
        // Called here so the countdown shows before the first Update.
        UpdateRemainingTime();
    }

    private void Update()
    {
        if (zoneData != null)
        {
            UpdateRemainingTime();
        }
    }

    private void UpdateRemainingTime()
    {
        ZoneActive activeZone = zoneData as ZoneActive;
        ZoneUpcoming upcomingZone = zoneData as ZoneUpcoming;
        // A zone without an end has no countdown.
        if (activeZone != null && activeZone.IsNeverEnding)
        {
            SetRemainingTime(string.Empty);
            return;
        }
        // The target time is the end for an active zone and the start for an upcoming one.
        long until = activeZone != null ? activeZone.EndTimeUnix : upcomingZone.StartTimeUnix;
        TimeSpan remaining = UnixEpoch.AddSeconds(until) - Game.TimeSync.ServerDateTime;
        // A time already passed shows zero: an end 30 seconds ago gives -30 s, which is clamped to
        // 0.
        SetRemainingTime(Gui.Tools.FormatTime(remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining));
    }

    protected abstract void EnablePlayButton(bool enable);
    protected abstract void SetEventNameTop(string text);
    protected abstract void SetEventNameBottom(string text);
    protected abstract void SetEventNameColor(Color color);
    protected abstract void SetZoneReward(ZoneCard zoneCard);
    protected abstract void SetZoneIcon(Sprite zoneIconSprite);
    protected abstract void SetZonePicture(Sprite zonePicture);
    protected abstract void SetConditionsText(string conditionsText);
    protected abstract void ShowInfoButton(Message mvcMessage);
    protected abstract void ShowAdmissionFee(ShipItem[] price);
    protected abstract void EnableInfinityIcon(bool enable);
    protected abstract void SetHourGlassStateToFull(bool isFull);
    protected abstract void SetStartOrEndText(string startOrEndText);
    protected abstract void SetRemainingTime(string remainingTime);
    protected abstract void SetDescriptionText(string description);
    protected abstract void MakeZoneImageGreyscale();
}
