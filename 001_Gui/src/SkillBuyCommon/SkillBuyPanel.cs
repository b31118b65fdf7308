/*
 * Container is one row of a skill list, bound to the skill-book entry at skillIndex. It shows an
 * icon, a name-level label, the cost, a buy button, and a progress bar while that skill is
 * training. Availability and max-level flags are cached; PeriodicUpdate re-reads the skill and
 * redraws through MakeViewActual only when one of those flags changes. It recomputes the tooltip
 * reason only when the reason itself changes. Selection through the parent ISelectableContainer
 * toggles the buy button, which sends BuySkill and reports the skill to updateDesc. GroupDelimeter
 * is a caption-only row of nearly the same size.
 */
using Gui;
using Gui.Core;
using UnityEngine;

namespace SkillBuyCommon { 
	public class Container : GuiPanel, ISelectable
	{
        /// <summary>
        /// The reasons WhyCantTrainingSkill can return; none means no reason was found, and
        /// UpdateTooltip then sets an empty tooltip.
        /// </summary>
        private enum tooltipType
        {
            anotherTrainig,
            thisSkillTraining,
            enoughtXP,
            lowPrimarySkillLevel,
            levelUpperLimit,
            none
        }

		/// <summary>
		/// Reassigned from the skill book on every periodic update and on every press, so it tracks
		/// whatever entry sits at skillIndex.
		/// </summary>
		public PlayerSkill skill;
		private GuiAtlasImage book;
		/// <summary>
		/// Cached with IsMaxLevel so PeriodicUpdate can detect a change and skip redrawing when
		/// nothing changed.
		/// </summary>
		private bool Available;
        private bool IsMaxLevel;
        private bool isSelect;
        private int skillLevel;
        private int skillIndex;
        private System.Action<PlayerSkill> updateDesc;

        private tooltipType TooltipType = tooltipType.none;

		private GuiLabel skillName;
		private GuiLabel costValue;
		private GuiButton buyButton;
		private GuiLabel costText;

		private Color skillNameTextColor = SkillBuyPanel.captionColor;
		private Color unavailableColor = ColorUtility.MakeColorFrom0To255(221, 47, 82);

        GuiHealthbar progressBar = new GuiHealthbar();

		public Container(int skillIndex, System.Action<PlayerSkill> updateDesc, AtlasCache atlasCache)
		{
            skill = Game.Me.SkillBook[skillIndex];
            this.skillIndex = skillIndex;
            this.updateDesc = updateDesc;
            Available = skill.IsAvailable;
			IsMaxLevel = skill.IsMaxLevel;

			book = new GuiAtlasImage(new Vector2(47, 40));
			book.Align = Align.MiddleLeft;
			book.PositionX += 10;

			// Skills that require another skill get an extra 20 of indent, so their book sits at x
			// 30 instead of 10.
			if(skill.Card.RequireSkillHash != 0)
				book.PositionX += 20;

			AddChild(book);

			skillLevel = skill.Level;
			skillName = new GuiLabel(skill.Name + "-" + skillLevel, Gui.Options.FontBGM_BT, 17);
			skillName.Align = Align.MiddleLeft;
			// The name and cost labels start 10 right of the book's right edge, so they follow the
			// indent applied above.
			skillName.Position = new Vector2(book.SizeX + book.PositionX + 10, -10);
			AddChild(skillName);

			costText = new GuiLabel("%$bgo.CharacterStatusWindow.skills.layout.costLabel%", Gui.Options.FontBGM_BT, 12);
			costText.Align = Align.MiddleLeft;
			costText.Position = new Vector2(book.SizeX + book.PositionX + 10, 5);
			AddChild(costText);

			costValue = new GuiLabel(Gui.Options.FontBGM_BT, 12);
			costValue.Align = Align.MiddleLeft;
			// Placed 5 after the cost text's width, so it depends on costText already being sized
			// from its text.
			costValue.Position = costText.Position + new Vector2(costText.SizeX + 5, 0);
			AddChild(costValue);

			buyButton = new GuiButton("%$bgo.etc.skills_learn%");
			buyButton.Align = Align.DownRight;
			buyButton.SizeX -= 20;
			buyButton.Position -= new Vector2(5, 5);
			// Checks availability on a freshly read skill but uses the cached IsMaxLevel. The
			// description callback runs even when no purchase was sent, and the button hides after
			// every press.
			buyButton.Pressed = delegate
			{
				skill = Game.Me.SkillBook[skillIndex];

                if (skill != null && skill.IsAvailable && !this.IsMaxLevel)
                {
                    PlayerProtocol.GetProtocol().BuySkill(skill.ServerID);
                }

                if (updateDesc != null)
                {
                    updateDesc(skill);
                }

                buyButton.IsRendered = false;
			};

			buyButton.SetTooltip("%$bgo.etc.skills_use_xp%");
			AddChild(buyButton);

			this.Size = new Vector2(375, 43);

            progressBar.Size = new Vector2(305, 5);
            this.AddChild(progressBar, new Vector2(54, 35));

            // Fills the progress bar first, then draws the labels and sets the tooltip from the
            // cached flags.
            PeriodicUpdate();
			// Called directly because PeriodicUpdate returns early when the just-cached flags
			// still match the skill, which would leave labels and tooltip unset.
			MakeViewActual();
            TooltipType = WhyCantTrainingSkill();
            UpdateTooltip();
		}

		public override void PeriodicUpdate()
		{
			base.PeriodicUpdate();

            // The current training skill is matched by ServerID rather than by the cached object.
            bool isCurrentSkill = Game.Me.SkillBook.CurrentTrainingSkill != null && Game.Me.SkillBook.CurrentTrainingSkill.ServerID == skill.ServerID;

            progressBar.IsRendered = isCurrentSkill;

            if (isCurrentSkill)
            {
                // Example: training time 100 and end time 60 seconds away gives 1 - 60/100 = 0.4.
                // The value is not clamped here.
                float progress = 1 - (Game.Me.SkillBook.TrainingEndTime - Time.time) / Game.Me.SkillBook.CurrentTrainingSkill.Card.TrainingTime;
                progressBar.Progress = progress;
            }

            //обновить текущий скилл
            skill = Game.Me.SkillBook[skillIndex];
            //если ничего не изменилось выходим
            if (Available == skill.IsAvailable && IsMaxLevel == skill.IsMaxLevel)
            {
                return;
            }

            // The cache is updated before MakeViewActual, because the colours and the buy button
            // read these flags.
            Available = skill.IsAvailable;
			IsMaxLevel = skill.IsMaxLevel;
            // обновить отображение компонента с учетом доступности скилла
            MakeViewActual();
            tooltipType tmp = WhyCantTrainingSkill();
            // The tooltip is rebuilt only when the reason differs from the last one shown.
            if (TooltipType != tmp)
            {
                TooltipType = tmp;
                UpdateTooltip();
            }
        }

        public PlayerSkill Skill
        {
            get
            {
                return skill;
            }
        }

		/// <summary>
		/// Checks run in order and the first match wins. For example, an unavailable skill whose XP
		/// is short while another skill trains returns anotherTrainig, because that check comes
		/// first.
		/// </summary>
		private tooltipType WhyCantTrainingSkill()
		{
			if(Available)
				return tooltipType.none;

			Me me = Game.Me;

			if(me.SkillBook.CurrentTrainingSkill == skill)
                return tooltipType.thisSkillTraining;

			if(IsMaxLevel)
                return tooltipType.levelUpperLimit;

			if(me.SkillBook.CurrentTrainingSkill != null)
                return tooltipType.anotherTrainig;

			if(me.FreeExperience < skill.Cost)
                return tooltipType.enoughtXP;

			// Reached only when no earlier reason applies and the skill has a requirement hash.
			if(skill.Card.RequireSkillHash != 0)
                return tooltipType.lowPrimarySkillLevel;

            return tooltipType.none;
        }

		private void UpdateTooltip()
		{
			// An available skill clears the tooltip entirely instead of setting text.
			if(Available)
			{
				ToolTip = null;
				return;
			}

			string tooltip = string.Empty;

            switch (TooltipType)
            {
                case tooltipType.anotherTrainig:
                    // The name and level of the skill in training are appended after the
                    // localization key.
                    tooltip = "%$bgo.etc.skills_can_not_learn%" + Game.Me.SkillBook.CurrentTrainingSkill.Name + "-" + Game.Me.SkillBook.CurrentTrainingSkill.Level;
                    break;
                case tooltipType.enoughtXP:
                    // Cost and free experience are formatted into the localized text.
                    tooltip = BsgoLocalization.Get("%$bgo.etc.skills_can_not_learn_adv%", skill.Cost, Game.Me.FreeExperience);
                    break;
                case tooltipType.lowPrimarySkillLevel:
                    tooltip = "%$bgo.etc.skills_can_not_learn2%";
                    break;
                case tooltipType.thisSkillTraining:
                    tooltip = "%$bgo.etc.skills_can_not_learn3%";
                    break;
                case tooltipType.levelUpperLimit:
                    tooltip = "%$bgo.etc.skills_can_not_learn4%";
                    break;
                default:
                    break;
            }
			
            SetTooltip(tooltip);
		}

        /// <summary>
        /// The setter writes one colour to the normal and over states of both labels, so hovering
        /// does not recolour them; the getter reads only the name label.
        /// </summary>
        private Color SkillNameAndCostValueColor
        {
            get
            {
                return skillName.NormalColor;
            }
            set
            {
                costValue.OverColor = costValue.NormalColor = skillName.OverColor = skillName.NormalColor = value;
            }
        }

        void MakeViewActual()
        {
            skillName.Text = skill.Name + "-" + skill.Level;
            // A max-level skill shows a cost of "0".
            costValue.Text = IsMaxLevel ? "0" : skill.Cost.ToString();

            if (skill.Card != null && skill.Card.GUICard != null)
            {
                book.GuiCard = skill.Card.GUICard;
            }

            // A maxed skill that is not currently training shows in PositiveColor with its cost
            // hidden; otherwise the colour follows availability.
            if (IsMaxLevel && Game.Me.SkillBook.CurrentTrainingSkill != skill)
            {
                SkillNameAndCostValueColor = Gui.Options.PositiveColor;
                costText.IsRendered = costValue.IsRendered = false;
            }
            else
            {
                costText.IsRendered = costValue.IsRendered = true;
                SkillNameAndCostValueColor = Available ? skillNameTextColor : unavailableColor;
            }

            // выбранный pressed
            buyButton.IsRendered = isSelect && Available;
        }

		public override bool MouseUp(float2 position, KeyCode key)
		{
			// Registers this row as selected on the nearest selectable container before the base
			// handling runs.
			this.FindParent<ISelectableContainer>().Selected = this;
			return base.MouseUp(position, key);
		}

		public void OnSelected()
		{
            isSelect = true;

            // Stricter than MakeViewActual: the button also stays hidden while any skill trains or
            // the skill is maxed.
            if (Available && Game.Me.SkillBook.CurrentTrainingSkill == null && !IsMaxLevel)
            {
                buyButton.IsRendered = true;
            }

            if (updateDesc != null)
            {
                updateDesc(skill);
            }
		}

		public void OnDeselected()
		{
            isSelect = false;
			// The buy button is hidden whenever the row loses selection.
			buyButton.IsRendered = false;
		}
	}

	/// <summary>
	/// A caption-only separator row, 373 wide next to the 375-wide skill rows.
	/// </summary>
	public class GroupDelimeter : GuiPanel
	{

		public GroupDelimeter(string text)
		{
			Color captionColor = SkillBuyPanel.captionColor;
            GuiLabel caption = new GuiLabel(text, captionColor, captionColor, Gui.Options.FontBGM_BT);

            caption.FontSize = 17;
			caption.Align = Align.MiddleLeft;
			caption.PositionX += 30;

			AddChild(caption);

			this.Size = new Vector2(373, 43);
		}
	}
}
