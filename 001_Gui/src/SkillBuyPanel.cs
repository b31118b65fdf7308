/*
 * Shows the player's skill book as a scrolling list grouped by skill group, with a description
 * area for the skill picked from the list. Each list Container gets updateDesc as a callback, so
 * picking an entry fills the caption, level, description, cost and training time. Two buttons,
 * shown only while the described skill is the one in training, compare the player's cubits with a
 * price based on the remaining training time. They then either open a purchase dialog or report
 * missing cubits. Update keeps the buttons' visibility current and rebuilds the list whenever the
 * skill book reports a change.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Gui;
using SkillBuyCommon;
using Color = UnityEngine.Color;
using Time = UnityEngine.Time;

#endregion

public class SkillBuyPanel : GuiPanel
{
    public static Color captionColor = ColorUtility.MakeColorFrom0To255(255, 255, 255);
    /// <summary>
    /// Icon cells of 47x40, shared by every list entry through the Container constructor.
    /// </summary>
    private readonly AtlasCache atlasCache = new AtlasCache(new float2(47, 40));
    private GuiPanelVerticalScroll skillList;
    private bool isSelectSkill;
    private GuiButton reduceButton;
    private GuiButton instantButton;
    private GuiLabel caption;
    private GuiLabel costValue;
    private GuiLabel timeValue;
    private GuiLabel costLabel;
    private GuiLabel timeLabel;

    public SkillBuyPanel()
        : base()
    {

        Gui.Loaders.Load(this, "GUI/CharacterStatusWindow/skills/layout");
        // The panel takes the size of the layout's background image.
        Size = Find<GuiImage>(mc_backgroundElementName).Size;

        // The layout's ScrollLayout image is only a placeholder for position and size; it is
        // replaced by the scroll list and removed below.
        var scrollImage = Find<GuiImage>("ScrollLayout");
        skillList = new GuiPanelVerticalScroll();
        skillList.Position = scrollImage.Position;
        skillList.Size = scrollImage.Size;
        skillList.RenderDelimiters = true;
        costValue = Find<GuiLabel>("costValue");
        timeValue = Find<GuiLabel>("timeValue");
        costLabel = Find<GuiLabel>("costLabel");
        timeLabel = Find<GuiLabel>("timeLabel");
        caption = Find<GuiLabel>("caption");


        // skillList is already assigned here, so updateSkillList's null check passes and the list
        // is filled before it is added.
        updateSkillList();
        



        AddChild(skillList);

        RemoveChild(scrollImage);


        // isSelectSkill is still false, so this hides the description group and shows the noHave
        // label until a skill is described.
        DescGroupRendered = isSelectSkill;

        reduceButton = Find<GuiButton>("reducetime");
        reduceButton.Text = "%$bgo.instant_skill.reducetime%".ParseMessage(10);
        reduceButton.IsRendered = false;
        // A non-null skill makes CheckAvaibleCubits divide the time by 10; the instant button
        // passes null to pay the full amount.
        reduceButton.OnClick = () => CheckAvaibleCubits(new PlayerSkill());

        instantButton = Find<GuiButton>("instant");
        instantButton.Text = "%$bgo.instant_skill.complete%";
        instantButton.IsRendered = false;
        instantButton.OnClick = () => CheckAvaibleCubits(null);


       
  
    }

    private void CheckAvaibleCubits(PlayerSkill skill)
    {
        float factor = 10;
        if (skill == null){ factor = 1; }

        // The price is the remaining minutes divided by factor, rounded up, times 60. With 25
        // minutes left, reducing costs ceil(2.5) * 60 = 180 cubits and completing instantly costs
        // 25 * 60 = 1500.
        TimeSpan ts = TimeSpan.FromSeconds(Game.Me.SkillBook.TrainingEndTime - Time.time);
        double minutes = Math.Ceiling(ts.TotalMinutes / factor)*60;

        if (Game.Me.Hold.Cubits >= minutes)
        {
            if (skill != null)
            {
                // The dialog is built with the skill for the reduce path and without it for the
                // instant path.
                GuiDialogPopupManager.ShowDialog(new GuiSkillBuyDialog(skill), true);
            }
            else
            {
                GuiDialogPopupManager.ShowDialog(new GuiSkillBuyDialog(), true);
            }
        }
        else
        {
            // With too few cubits, a ShopResourcesMissing message listing cubits is sent instead
            // of opening the dialog.
            FacadeFactory.GetInstance().SendMessage(
                    Message.ShopResourcesMissing,
                    new List<ResourceType>()
                        {
                           ResourceType.Cubits
                        });
        }

    }

    private void updateDesc(PlayerSkill skill)
    {

        // While the group is hidden, the cost and time fields are hidden and noHave is shown. A
        // null skill stops the method just below and leaves that state.
        if (!DescGroupRendered)
        {
            costValue.IsRendered = timeLabel.IsRendered = timeValue.IsRendered = costLabel.IsRendered = false;
            Find<GuiLabel>("noHave").IsRendered = true;

        }

        if (skill == null) { return; }

        if (!DescGroupRendered)
        {
            DescGroupRendered = true;

        }
        var level = Find<GuiLabel>("level");
        caption.Text = skill.Name;
        // The caption height is set from the measured text, and the level label is placed directly
        // beneath it.
        Size size = TextUtility.CalcTextSize(caption.Text, caption.Font, caption.SizeX);
        caption.SizeY = size.height;
        // Shows the next level to train, or the current level once the skill is maxed; a maxed
        // skill also takes its description from its card.
        level.Text = "%$bgo.etc.skills_level%" + (!skill.IsMaxLevel ? skill.NextLevel.ToString() : skill.Level.ToString());
        level.PositionY = caption.PositionY + caption.SizeY;
        Find<GuiLabel>("description").Text = (!skill.IsMaxLevel ? skill.Description : skill.Card.GUICard.Description).ParseMessage();

        if (skill.IsAvailable)
        {
            costValue.IsRendered = timeValue.IsRendered = costLabel.IsRendered = timeLabel.IsRendered = true;
            costValue.Text = skill.Cost + " %$bgo.etc.skills_exp%";
            // Above 60, the text shows whole hours plus the remaining minutes, using integer
            // division: 135 gives 2 hours 15 mins and 120 gives 2 hours. A value of exactly 60
            // stays as 60 mins.
            if (skill.TrainingTime > 60)
            {
                timeValue.Text = (skill.TrainingTime / 60).GetFormatted() + " %$bgo.etc.skills_hours%";
                int minutes = skill.TrainingTime - ((skill.TrainingTime / 60) * 60);
                if (minutes > 0) { timeValue.Text += " " + minutes + "%$bgo.etc.skills_mins%"; }

            }
            else
                timeValue.Text = skill.TrainingTime + " %$bgo.etc.skills_mins%";


        }
        else
        {
            costValue.IsRendered = timeValue.IsRendered = costLabel.IsRendered = timeLabel.IsRendered = false;
        }
    }

    public bool DescGroupRendered
    {
        get { return isSelectSkill; }

        set
        {
            // One switch covers the caption, level, description, cost and time labels, and noHave
            // always takes the opposite value.
            caption.IsRendered = costLabel.IsRendered = timeLabel.IsRendered = timeValue.IsRendered = costValue.IsRendered = this.Find<GuiLabel>("description").IsRendered = this.Find<GuiLabel>("level").IsRendered = value;
            this.Find<GuiLabel>("noHave").IsRendered = !value;
            isSelectSkill = value;
        }
    }

    private void updateSkillList()
    {
        try
        {
            // Nothing is rebuilt for an empty skill book, so the previous entries stay.
            if (Game.Me.SkillBook.Count > 0)
            {
                if (skillList != null)
                {
                    skillList.EmptyChildren();


                        // Groups are added from value 4 down to 1. Each group gets a delimiter
                        // header followed by its skills in skill book order; a group value with no
                        // case in GetSkillGroup gets an empty header.
                        for (byte module = 4; module > 0; module--)
                        {
                            var group = (SkillGroup)module;
                            skillList.AddChild(new GroupDelimeter(GetSkillGroup(group)));
                            for (int i = 0; i < Game.Me.SkillBook.Count; i++)
                            {
                                if (Game.Me.SkillBook[i].Card.Group == group)
                                    skillList.AddChild(new Container(i, updateDesc,this.atlasCache));
                            }
                        }


                   
                    
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed, so the list can be left partly filled.
            UnityEngine.Debug.LogError("Exception inside the new Version of the Skill List " + e);
        }
    }

    private string GetSkillGroup(SkillGroup skillGroup)
    {
        switch (skillGroup)
        {
            case SkillGroup.Computer:
                return BsgoLocalization.Get("%$bgo.etc.skillgroup_Computer%");
            case SkillGroup.Engine:
                return BsgoLocalization.Get("%$bgo.etc.skillgroup_Engine%");
            case SkillGroup.Hull:
                return BsgoLocalization.Get("%$bgo.etc.skillgroup_Hull%");
            case SkillGroup.Weapon:
                return BsgoLocalization.Get("%$bgo.etc.skillgroup_Weapon%");

            default:
                return string.Empty;
        }
    }


    public override void OnShow()
    {
        base.OnShow();

        // A null training skill only resets the description group to its empty state.
        updateDesc(Game.Me.SkillBook.CurrentTrainingSkill);

        // The query is lazy, so CurrentTrainingSkill.ServerID is read only when the loop inside
        // the null check enumerates it.
        IEnumerable<Container> queue = skillList.Queue.Where(p => p is Container && ((Container)p).Skill.ServerID == Game.Me.SkillBook.CurrentTrainingSkill.ServerID).Select(p => p as Container);
        if (Game.Me.SkillBook.CurrentTrainingSkill != null)
        {
            foreach (var container in queue)
                    if (skillList.Selected != container)
                    {
                        skillList.Selected = container;
                    }
        }
        SelectActualLeraningSkill();
    }

    private void SelectActualLeraningSkill()
    {
        bool value = Game.Me.SkillBook.CurrentTrainingSkill != null;
        // The buttons show only while a skill is in training and the caption matches that skill's
        // card name. The && stops before the name lookup when no skill is in training.
        instantButton.IsRendered = reduceButton.IsRendered = value && caption.Text == Game.Me.SkillBook.CurrentTrainingSkill.Card.GUICard.Name;

    }

    public override void Update()
    {

        base.Update();

        SelectActualLeraningSkill();

        // The list is rebuilt only when the skill book reports a change.
        if (Game.Me.SkillBook.IsUpdated)
        {
            updateSkillList();
        }
    }
}
