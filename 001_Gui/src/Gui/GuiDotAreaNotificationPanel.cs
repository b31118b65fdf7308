/*
 * A warning panel tied to a location marker: every assignment to IsRendered shows or hides the
 * panel and also sends LocationMarkerStatusChanged with the marker and the new visibility.
 * Initialize hides the panel, so each panel reports its marker as hidden when it is constructed;
 * Show places the panel and makes it visible.
 */
using UnityEngine;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;

namespace Gui
{
    [UseInGuiEditor("GUI/MessageBox/dotarea_warning.txt")]
    public class GuiDotAreaNotificationPanel : GuiPanel
    {
        #region hideInInspector

        [HideInInspector]
        GuiImage m_BackgroundImage;
        [HideInInspector]
        GuiLabel m_Headline;
        [HideInInspector]
        GuiLabel m_Subtitle;
        [HideInInspector]
        GuiLabel m_Warning;

        #endregion
        /// <summary>
        /// One marker per panel, set to the origin in Initialize and sent as the ISpaceEntity key
        /// of each status message.
        /// </summary>
        private readonly SpaceLocationMarker safetyMarker = new SpaceLocationMarker();


        #region Constructors

        public GuiDotAreaNotificationPanel()
            : base(UseInGuiEditor.GetDefaultLayout<GuiDotAreaNotificationPanel>())
        {
            Initialize();
        }

        public GuiDotAreaNotificationPanel(GuiDotAreaNotificationPanel copy)
            : base(copy)
        {
            Initialize();
        }

        public GuiDotAreaNotificationPanel(JDotAreaNotificationPanel json)
            : base(json)
        {
            Initialize();
        }

        #endregion


        #region element copying
        public override GuiElementBase CloneElement()
        {
            return new GuiDotAreaNotificationPanel(this);
        }
        #endregion

        #region element conversion
        public override JElementBase Convert2Json()
        {
            return new JDotAreaNotificationPanel(this);
        }
        #endregion

        public override bool IsRendered
        {
	        set
	        {
	            // Marker visibility follows the panel's visibility.
	            base.IsRendered = value;
	            // Sent on each assignment, even when the value does not change.
	            FacadeFactory.GetInstance().SendMessage(Message.LocationMarkerStatusChanged,new KeyValuePair<ISpaceEntity, bool>(safetyMarker, value));
	        }
        }
        #region Local

        public void Initialize()
        {
            m_BackgroundImage = Find<GuiImage>("BackgroundImage");
            m_Headline = Find<GuiLabel>("Headline");
            m_Subtitle = Find<GuiLabel>("Subtitle");
			m_Warning = Find<GuiLabel>("Warning");
			
			safetyMarker.Position = Vector3.zero;
			
            IsRendered = false;
        }

        public void Show()
        {
            // Centred horizontally, with the bottom edge 230 pixels above the bottom of the
            // screen; e.g. a 1920x1080 screen and a 400x100 panel give (760, 750). Screen.width /
            // 2 is integer division.
            this.Position = new Vector2((Screen.width / 2) - (Size.x / 2f), Screen.height - Size.y - 230);
            IsRendered = true;
        }



        #endregion
    }
}
