using System.Collections.Generic;
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui
{
    /// <summary>
    /// This panel represents the game gui representation of the rostered wing. It is the main panel and contains a tabpanel with ther players and management tab
    /// </summary>
    public class GuiWingsMainPanel : GuiPanel
    {
        #region XML tags

        /// <summary>
        /// Default layout for this panel
        /// </summary>
        private const string mc_defaultLayout = "GUI/_NewGui/layout/wings/wingsMainPanel";

        /// <summary>
        /// Name Tag of the Label with the Name of the Wing
        /// </summary>
        private const string mc_wingNameLabel = "nameOfWing";

        /// <summary>
        /// Name Tag of the Label with the number of ppl online
        /// </summary>
        private const string mc_membersOnlineName = "membersOnlineLabel";

        /// <summary>
        /// Name tag of the hotkey lablel
        /// </summary>
        private const string mc_hotkeyLabelName = "hotKey";
        #endregion

        #region GUI Elements

        /// <summary>
        /// The Label that contains the Wing's name. To be set in the Initialize method
        /// </summary>
        private GuiLabel m_wingName;

        /// <summary>
        /// Label that contains the number of online and total members. To be set in the Initialize method
        /// </summary>
        private GuiLabel m_membersOnline;

        /// <summary>
        /// Label that contains the name of the hotkey to toggle this gui panel. To be set in the Initialize method
        /// </summary>
        private GuiLabel m_hoykeyLabel;

        /// <summary>
        /// The panel that creates a new (not yet existing) wing. To be set in the Initialize method. Is deactivated if we already have a Wing
        /// </summary>
        private GuiWingsCreationPanel m_creationPanel;

        /// <summary>
        /// The Tabpanel. to be set in the Initialize method. Is deactivated if we don't have a Wing
        /// </summary>
        private GuiTabPanel m_tabPanel;

        /// <summary>
        /// The GuiPanel for the Wing Management. Contained in the Tabpanel
        /// </summary>
        private GuiWingsManagementPanel m_managementPanel;
        #endregion

        #region Private Members

        /// <summary>
        /// True while a child input field holds focus; it keeps keyboard focus on this window.
        /// </summary>
        private bool toggleBlocked;

        #endregion

        #region Interface
        /// <summary>
        /// Constructor of a new WingsMainPanel. Sets up the Timer (when we are not in the Editor) and calls Initialize() to build this panel up
        /// </summary>
        public GuiWingsMainPanel()
            : base(mc_defaultLayout)
        {
            // The timer drives PeriodicUpdate; without a running game none is added.
            if (Game.Instance != null) AddChild(new Timer(1.0f)); //don't update in Editor!
            Initialize();
        }

        /// <summary>
        /// This Window is Big. Returms true. Real "Doku" in the parent/base method
        /// </summary>
        public override bool IsBigWindow
        {
            get { return true; }
        }





        #endregion

        #region private methods

        private void Initialize()
        {
            // The window starts hidden and is opened by its hotkey.
            IsRendered = false;
            Align = Align.MiddleCenter;

            Find<GuiButton>("closeButton").Pressed += () =>
                {
                    IsRendered = false;
                };

            m_wingName = Find<GuiLabel>(mc_wingNameLabel);
            m_membersOnline = Find<GuiLabel>(mc_membersOnlineName);
            m_hoykeyLabel = Find<GuiLabel>(mc_hotkeyLabelName);
            m_hoykeyLabel.AutoSize = true;
            m_creationPanel = Find<GuiWingsCreationPanel>();

            m_tabPanel = Find<GuiTabPanel>();
            // If no management tab exists, m_managementPanel stays null and Draw fails.
            foreach (var panel in m_tabPanel.GetGuiPanelList())
            {
                if (panel is GuiWingsManagementPanel)
                {
                    m_managementPanel = (GuiWingsManagementPanel)panel;
                }
            }


            RegisterHotKey(Action.ToggleWindowWingRoster, ToggleIsRendered);

            // Fills the labels right away instead of waiting for the first timer tick.
            PeriodicUpdate();

        }

        /// <summary>
        /// Sets the Labels periodically. Toggles IsRendered of CreationPanel and TabPanel
        /// </summary>
        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();
            if (Game.Instance != null)
            {
                m_wingName.Text = Game.Me.Guild.Name;
                m_membersOnline.Text = BsgoLocalization.Get("%$bgo.Wings.wings_labels.members_online%", new object[] { MembersOnline().Count, Game.Me.Guild.Players.Count });
                // Hide the tabpanel if we don't have a Wing yet.
                m_creationPanel.IsRendered = !Game.Me.Guild.Has;
                m_tabPanel.IsRendered = !m_creationPanel.IsRendered;
                m_membersOnline.IsRendered = !m_creationPanel.IsRendered;
                m_wingName.IsRendered = !m_creationPanel.IsRendered;
                m_hoykeyLabel.Text = Tools.GetHotKeyFor(Action.ToggleWindowWingRoster);
            }



        }

        /// <summary>
        /// Gets all online Players in a list
        /// </summary>
        /// <returns></returns>
        private List<Player> MembersOnline()
        {
            List<Player> onlineMembers = new List<Player>();

            for (int i = 0; i < Game.Me.Guild.Players.Count; ++i)
            {
                if (Game.Me.Guild.Players[i].Online) onlineMembers.Add(Game.Me.Guild.Players[i]);
            }

            return onlineMembers;
        }




        #endregion

        #region overwritten functions of parent

        /// <summary>
        /// Toggles the IsRendered
        /// </summary>
        public void ToggleIsRendered()
        {
            // The window does not toggle while the whole GUI is hidden.
            if (!Game.GUIManager.IsRendered) return;

            IsRendered = !IsRendered;
        }



        #endregion

        public override bool IsRendered
        {
            get
            {
                return base.IsRendered;
            }
            set
            {
                base.IsRendered = value;
                // Open chat keeps focus. Showing the window takes focus, and hiding it leaves
                // focus unchanged.
                if (!(Game.InputDispatcher.Focused is GUIChatNew))
                {
                    Game.InputDispatcher.Focused = value ? this : Game.InputDispatcher.Focused;
                }

            }
        }

        /// <summary>
        /// Draw Method. If the creation panel or Management panel request keyboard focus, we don't want to toggle this window
        /// </summary>
        public override void Draw()
        {
            // When both panels are rendered, the management panel's state wins because it is
            // checked last.
            if (m_creationPanel.IsRendered)
            {
                toggleBlocked = m_creationPanel.HasFocus();
            }

            if (m_managementPanel.IsRendered)
            {
                toggleBlocked = m_managementPanel.HasFocus();
            }


            if (!(Game.InputDispatcher.Focused is GUIChatNew))
            {
                Game.InputDispatcher.Focused = toggleBlocked ? this : Game.InputDispatcher.Focused;
            }
            base.Draw();
        }




        /// <summary>
        /// Toggles the visibility if the Player's Wing accepted the call.
        /// </summary>
        public void AddMeToWing()
        {
            if (Game.Instance != null)
            {
                // Here membership is judged by member count rather than by Guild.Has as in
                // PeriodicUpdate.
                m_creationPanel.IsRendered = Game.Me.Guild.Players.Count == 0;
                m_tabPanel.IsRendered = !m_creationPanel.IsRendered;
                m_membersOnline.IsRendered = !m_creationPanel.IsRendered;
                m_wingName.IsRendered = !m_creationPanel.IsRendered;
            }
        }


    }




}
