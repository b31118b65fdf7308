/*
 * Holds the event identifier strings that effect configurations store as their eventId and that
 * group lookups match exactly.
 */
namespace Assets.Scripts.EffectSystem
{
    public class EventTypes
    {
        public const string CLICK = "Click";
        public const string DOUBLE_CLICK = "DoubleClick";
        public const string DRAG = "Drag";
        public const string DROP = "Drop";
        public const string HOVER_ROLLOVER = "Hover_Rollover";
        public const string HOVER_ROLLOUT = "Hover_Rollout";
        public const string INPUT = "Input";
        public const string KEY = "Key";
        public const string PRESS_DOWN = "Press_Down";
        public const string PRESS_UP = "Press_Up";
        public const string SCROLL = "Scroll";
        public const string SELECT_IS = "Select_Is";
        public const string SELECT_NOT = "Select_Not";
        public const string TOOLTIP_VISIBLE = "Tooltip_Visible";
        public const string TOOLTIP_HIDDEN = "Tooltip_Hidden";
        /// <summary>
        /// These values are compared exactly as written, case included, so changing any text stops
        /// matching configurations already saved with the old value.
        /// </summary>
        public const string STATUS_CHANGED_ACTIVE = "Status_Canged_activ";
        public const string STATUS_CHANGED_INACTIVE = "Status_Canged_inactiv";
    }
}
