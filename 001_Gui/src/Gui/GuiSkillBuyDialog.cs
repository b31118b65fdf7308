/*
 * Builds a popup that offers to speed up the skill currently in training, using the layout bound
 * by the UseInGuiEditor attribute. Every constructor calls Initialize, which looks up the child
 * elements by name, wires Cancel to close the dialog and hides the panel. The parameterless
 * constructor sets the "complete" texts and wires OK to an instant buy. The PlayerSkill
 * constructor runs it first, then overwrites the texts and wires OK to a time reduction instead.
 * Both OK handlers send a request only while a skill is training, and they close the dialog
 * through GuiDialogPopupManager in every case.
 */
using System;
using System.Linq;
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui
{


    [UseInGuiEditor("GUI/SkillBuyPanel/SkillBuyDialog.txt")]
    public class GuiSkillBuyDialog : GuiPanel
    {
        /// <summary>
        /// These child elements stay null until Initialize finds them in the layout, so no
        /// constructor may touch them before calling Initialize.
        /// </summary>
        [HideInInspector]
        GuiImage m_back;
        [HideInInspector]
        GuiLabel m_description;
        [HideInInspector]
        GuiButton m_okbtn;
        [HideInInspector]
        GuiButton m_cancelbtn;

        [HideInInspector]
        GuiLabel m_headline;

        public GuiSkillBuyDialog()
            : base(UseInGuiEditor.GetDefaultLayout<GuiSkillBuyDialog>())
        {
            // Initialize must run first because it fills the element fields used just below. It
            // also sets IsRendered to false, which this constructor then reverses.
            Initialize();

            m_headline.Text = "%$bgo.instant_skill.complete%";

            TimeSpan timeSpan = TimeSpan.FromSeconds(Game.Me.SkillBook.TrainingEndTime - Time.time);
            // The remaining time is rounded up to whole minutes and turned back into seconds. For
            // example, 125 s left is 2.08 minutes, which ceils to 3 and gives 180.
            double timecalc = Math.Ceiling(timeSpan.TotalMinutes) * 60;
            m_description.Text = Tools.ParseMessage("%$bgo.instant_skill.complete.description%", timecalc);
            IsRendered = true;

            m_okbtn.OnClick = AcceptInstantBuy;
        }

        public GuiSkillBuyDialog(GuiSkillBuyDialog copy)
            : base(copy)
        {
            // The copy and JSON constructors only run Initialize. They leave the dialog hidden and
            // do not wire the OK button.
            Initialize();
        }

        public GuiSkillBuyDialog(JSkillBuyDialog json)
            : base(json)
        {
            Initialize();
        }

        public GuiSkillBuyDialog(PlayerSkill skill)
            : this()
        {
            // this() has already set the instant-buy texts and handler, so this constructor
            // overwrites the headline, the description and the OK handler.
            m_headline.Text = Tools.ParseMessage("%$bgo.instant_skill.reducetime%", 10);
            TimeSpan timeSpan = TimeSpan.FromSeconds(Game.Me.SkillBook.TrainingEndTime - Time.time);
            // The remaining minutes are divided by 10 and rounded up, then shown in seconds. For
            // example, 125 s left gives 2.08 / 10 = 0.21, which ceils to 1 and gives 60. The
            // formatted time that follows is 90% of the remaining seconds: 112.5 s in this case.
            double timecalc = Math.Ceiling(timeSpan.TotalMinutes / 10d) * 60d;
            m_description.Text = Tools.ParseMessage("%$bgo.instant_skill.reducetime.description%", 10, timecalc, Tools.FormatTime((Game.Me.SkillBook.TrainingEndTime - Time.time) * 0.9f));

            IsRendered = true;

            // This replaces the AcceptInstantBuy handler that this() assigned.
            m_okbtn.OnClick = AccepReducedBuy;
        }

        //clone constructor
        public override GuiElementBase CloneElement()
        {
            return new GuiSkillBuyDialog(this); //calls the copy constructor
        }

        public override BsgoEditor.GUIEditor.JElementBase Convert2Json()
        {
            return new JSkillBuyDialog(this);
        }

        public override void EditorUpdate()
        {
            base.EditorUpdate();
        }

        public override void EditorDraw()
        {
            base.EditorDraw();
        }

        public GuiImage Back
        {
            get { return m_back; }
        }

        public GuiLabel Description
        {
            get { return m_description; }
        }

        public GuiButton Okbtn
        {
            get { return m_okbtn; }
        }

        public GuiButton Cancelbtn
        {
            get { return m_cancelbtn; }
        }

        public GuiLabel Headline
        {
            get { return m_headline; }
        }

        /// <summary>
        /// Call this method from all constructors to initialize all
        /// members of this class.
        /// </summary>
        public void Initialize()
        {
            // The names must match the element names in the layout file, or the fields will not
            // point at the intended children.
            m_back = Find<GuiImage>("back");
            m_description = Find<GuiLabel>("description");
            m_okbtn = Find<GuiButton>("okbtn");
            m_cancelbtn = Find<GuiButton>("cancelbtn");
            m_headline = Find<GuiLabel>("headline");

            // Cancel is wired here rather than in a single constructor, so every construction
            // path, including the copy and JSON ones, gets a working Cancel button.
            m_cancelbtn.OnClick = Close;

            // it is a job given to the dialogmanager (no auto open)


            IsRendered = false;
        }

        private void AcceptInstantBuy()
        {

            // The request is sent only while a skill is training. The dialog closes either way.
            if (Game.Me.SkillBook.CurrentTrainingSkill != null)
            {
                PlayerProtocol.GetProtocol().InstantSkillBuy(Game.Me.SkillBook.CurrentTrainingSkill.ServerID);
            }
            Close();
        }

        private void AccepReducedBuy()
        {
            if (Game.Me.SkillBook.CurrentTrainingSkill != null)
            {
                PlayerProtocol.GetProtocol().ReduceSkillLearnTime(Game.Me.SkillBook.CurrentTrainingSkill.ServerID);
            }
            Close();
        }

        private void Close()
        {
            // Closing goes through the popup manager rather than this panel, because the manager
            // owns opening and closing dialogs.
            GuiDialogPopupManager.CloseDialog();
        }
    }
}
