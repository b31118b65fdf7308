using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
    /// <summary>
    /// This is the GUI Panel that has the ability to create a new Wing
    /// </summary>
    [UseInGuiEditor("GUI/_NewGui/layout/wings/wingsCreationPanel")]
    public class GuiWingsCreationPanel : GuiPanel
    {
        #region XML tags
        private const string mc_newWingPanelName = "newWingPanel";
        private const string mc_nameTakenLabelName = "nameTakenLabel";
        #endregion

        #region GUI Elements
        /// <summary>
        /// The Panel containing the Input-text for the name of the Wing and the create button
        /// </summary>
        [HideInInspector]
        private GuiPanel m_newWingPanel;

        /// <summary>
        /// InputTextbox for new wing name.
        /// </summary>
        [HideInInspector]
        private GuiInputTextBox m_newWingName;

        /// <summary>
        /// Button to create the wing. (Als the hotkey "Enter" can be used)
        /// </summary>
        [HideInInspector]
        private GuiButton m_createWingButton;

        /// <summary>
        /// Label that is shown if the wing name is already taken
        /// </summary>
        [HideInInspector]
        private GuiLabel m_nameTakenLabel;

        #endregion
        #region Private Members

        /// <summary>
        /// The minimum length of the wings name when we want to create one.
        /// </summary>
        private int m_minWingNameLength = 3;
        #endregion

        #region Interface

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GuiWingsCreationPanel()
            : base(UseInGuiEditor.GetDefaultLayout<GuiWingsCreationPanel>())
        {
            // Initialize looks up child elements by name, so the layout must provide
            // "newWingPanel" and "nameTakenLabel".
            Initialize();
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="copy">The copy.</param>
        public GuiWingsCreationPanel(GuiWingsCreationPanel copy)
            : base(copy)
        {
            Initialize();
        }

        public GuiWingsCreationPanel(JWingsCreationPanel json) : base(json)
        {
            // The minimum length comes from the editor data before Initialize runs.
            m_minWingNameLength = json.m_minWingNameLength;
            Initialize();
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override GuiElementBase CloneElement()
        {
            return new GuiWingsCreationPanel(this);
        }

        /// <summary>
        /// Editor Interface uses jsons. We need a conversion
        /// </summary>
        public override JElementBase Convert2Json()
        {
            return new JWingsCreationPanel(this);
        }

        public override void EditorUpdate()
        {
            base.EditorUpdate();
            // The editor always shows the error label so it can be laid out.
            m_nameTakenLabel.IsRendered = true;
        }


        #endregion

        #region public Properties

        /// <summary>
        /// Property to get the minimum length for a Wings name
        /// </summary>
        public int MinWingNameLength
        {
            get { return m_minWingNameLength; }
        }


        #endregion

        #region private methods

        private void Initialize()
        {
            m_newWingPanel = this.Find<GuiPanel>(mc_newWingPanelName);
            m_newWingName = m_newWingPanel.Find<GuiInputTextBox>();
            // Enter in the text box and the button share the same handler.
            m_newWingName.OnHitEnter = TryToCreateNewWing;
            m_nameTakenLabel = this.Find<GuiLabel>(mc_nameTakenLabelName);
            m_nameTakenLabel.IsRendered = false;
            m_createWingButton = m_newWingPanel.Find<GuiButton>();
            m_createWingButton.Pressed = TryToCreateNewWing;

        }

        private void TryToCreateNewWing()
        {
            // Only length is checked here; a duplicate name is reported later through
            // NameIsAlreadyTaken.
            if (m_newWingName.Text != null && m_newWingName.Text.Length >= m_minWingNameLength)
            {
                Game.Guilds.StartGuild(m_newWingName.Text);
            }
            else
            {
                m_nameTakenLabel.IsRendered = true;
                m_nameTakenLabel.Text = BsgoLocalization.Get("%$bgo.Wings.create_wing.invalid_name_length%", m_minWingNameLength);
                // The label is recentred horizontally in its parent after the text changes its
                // width.
                m_nameTakenLabel.PositionX = (m_nameTakenLabel.Parent.SizeX - m_nameTakenLabel.SizeX) * 0.5f;
            }
        }
        #endregion

        #region overwriten functions of parent

        /// <summary>
        /// Adds the Keyboard focus to the input element
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();
            // Every show starts with an empty name and no error.
            m_newWingName.Text = string.Empty;
            m_nameTakenLabel.IsRendered = false;
            Game.InputDispatcher.Focused = this;
            
        }

        public override void OnHide()
        {
            base.OnHide();
            // Focus is released on hide so key input is no longer routed here.
            Game.InputDispatcher.Focused = null;
        }

        #endregion

        #region used elsewhere


        /// <summary>
        /// Another Wing with this name already exists
        /// </summary>
        /// <param name="nameTried"></param>
        public void NameIsAlreadyTaken(string nameTried)
        {
            // Reuses the same label for the duplicate-name message; its position is not recentred.
            m_nameTakenLabel.Text = BsgoLocalization.Get("%$bgo.guild.wing_exists%", nameTried);
            m_nameTakenLabel.IsRendered = true;
        }

        /// <summary>
        /// Called by GuiWingsMainPanel
        /// </summary>
        /// <returns></returns>
        public bool HasFocus()
        {
            return m_newWingName.IsFocused;
        }

        #endregion
    }
}
