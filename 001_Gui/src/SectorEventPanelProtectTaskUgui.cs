/*
 * Shows a protect task for a sector event. Initialize stores the protected object's id and the end
 * time and fills the localized texts for the task subtype. Each frame, the panel looks up the
 * protected object, shows its hull as a progress bar and shows the time left in server time. The
 * quick-select button targets that object once it is found.
 */
using UnityEngine;
using Gui;

public class SectorEventPanelProtectTaskUgui : SectorEventPanelTaskUgui
{
    private static readonly ProtectTaskLocalizer localizer = new ProtectTaskLocalizer();

    [SerializeField]
    TMPro.TextMeshProUGUI progressBarLabel;
    [SerializeField]
    ProgressBarUgui progressBar;
    [SerializeField]
    TMPro.TextMeshProUGUI timeLabel;
    [SerializeField]
    TMPro.TextMeshProUGUI remainingTimeLabel;

    private uint vipObjectId;
    private System.DateTime endTime;
    /// <summary>
    /// A cached lookup result; it stays null until the object with vipObjectId appears in the space
    /// level's registry.
    /// </summary>
    private SpaceObject vipObject;

    public void Initialize(SectorEventProtectTask task, Faction ownerFaction)
    {
        vipObjectId = task.VipObjectId;
        endTime = task.EndTime;
        SetDescriptionText(localizer.GetDescription(task.SubType, ownerFaction, Game.Me.Faction));
        remainingTimeLabel.text = localizer.GetTimeText(task.SubType);
        progressBarLabel.text = localizer.GetProgressbarText(task.SubType);
    }

    public void OnQuickSelectClick()
    {
        if (this.VipObject == null)
        {
            return;
        }
        TargetSelector.SelectTargetRequest(this.VipObject, false);
    }

    SpaceObject VipObject
    {
        get
        {
            // The registry is searched again on every access until the object is found. It is
            // subscribed only once, when it is first cached.
            if (this.vipObject == null)
            {
                this.vipObject = SpaceLevel.GetLevel().GetObjectRegistry().Get(vipObjectId);
                if (this.vipObject != null)
                {
                    this.vipObject.AutoSubscribe = true;
                    this.vipObject.Subscribe();
                }
            }
            return this.vipObject;
        }
    }

    void Update()
    {
        if (this.VipObject == null)
        {
            return;
        }
        // The bar shows current hull points over maximum hull points.
        this.progressBar.SetProgress01(this.VipObject.Props.HullPoints / this.VipObject.Props.MaxHullPoints);
        // Once the end time has passed, the label shows a zero duration instead of a negative one.
        if (endTime < Game.TimeSync.ServerDateTime)
        {
            this.timeLabel.text = Tools.FormatTime(System.TimeSpan.FromTicks(0));
        }
        else
        {
            System.TimeSpan remainingTimeSpan = endTime - Game.TimeSync.ServerDateTime;
            this.timeLabel.text = Tools.FormatTime(remainingTimeSpan);
        }
    }
}
