/*
 * Shows a discount percentage and a countdown for a shop item that is on sale. SetProperties looks
 * up a discount for the item's GUID, and the panel is hidden when there is no discount or when the
 * player has a hangar ship with that GUID. While a discount is held, Update rewrites the countdown
 * and re-lays out the labels. ShowUpgradeSales instead looks up a discount across the upgrade
 * levels of the item stored by the last SetProperties call.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui.GameItem
{
    /// <summary>
    /// This class is meant for showing a "Sale" icon when it appears in the shop panel.
    /// </summary>
    [UseInGuiEditor("GUI/Tooltips/ShopPanels/AdvancedShopSalePanelLayout")]
    public class GuiShopSalePanel : GuiItemPanelBase
    {
        #region memberdata

        [HideInInspector]
        private GuiLabel m_amountOffLabel;

        [HideInInspector]
        private GuiLabel m_saleTimeLabel;

        private const string mc_amountOffName = "amountOff";
        private const string mc_saleTimeName = "saleTime";

        /// <summary>
        /// This field is shared by SetProperties, ShowUpgradeSales and Update. When it is non-null,
        /// Update keeps refreshing the countdown.
        /// </summary>
        [HideInInspector]
        private ShopDiscount m_itemDiscount;

        /// <summary>
        /// This field is set by SetProperties. ShowUpgradeSales reads it, so it depends on
        /// SetProperties having run first.
        /// </summary>
        private ShipItem shipItem;
        #endregion

        #region methods

        public GuiShopSalePanel()
            : base(UseInGuiEditor.GetDefaultLayout<GuiShopSalePanel>())
        {
            Initialize();
        }

        public GuiShopSalePanel(GuiShopSalePanel copy)
            : base(copy)
        {
            Initialize();
        }

        public GuiShopSalePanel(JSalesPanel json) 
            : base(json)
        {
            Initialize();
        }

        public override GuiElementBase CloneElement()
        {
            return new GuiShopSalePanel(this);
        }

        public override JElementBase Convert2Json()
        {
            return new JSalesPanel(this);
        }

        public override void EditorUpdate()
        {
            base.EditorUpdate();
            SetSaleTimeLeft();
            ResizePanel();
        }

        public override void EditorDraw()
        {
            base.EditorDraw();
        }


        /// <summary>
        /// All three constructors run this. Both labels are looked up by name, so the layout must
        /// contain elements with those names.
        /// </summary>
        private void Initialize()
        {
            m_amountOffLabel = Find<GuiLabel>(mc_amountOffName);
            m_saleTimeLabel = Find<GuiLabel>(mc_saleTimeName);

            m_amountOffLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.percent_off%","25%\n");
        }

        /// <summary>
        /// If the stored item is not a ShipSystem, nothing changes, including visibility. Otherwise
        /// the panel is shown only when some upgrade level has a discount.
        /// </summary>
        public void ShowUpgradeSales()
        {
            if (shipItem is ShipSystem)
            {
                ShipSystem upgradeItem = shipItem as ShipSystem;
                m_itemDiscount = upgradeItem.FindDiscountInUpgradeLevels();
                if (m_itemDiscount != null)
                {
                    m_amountOffLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.percent_off%",m_itemDiscount.Percentage.ToString() + "%\n");
                    SetSaleTimeLeft();

                    IsRendered = true;
                }
                else
                {
                    IsRendered = false;
                }
            }
        }

        /// <summary>
        /// The panel is hidden for condensed tooltips and for null items. The item is stored after
        /// the discount lookup, for later use by ShowUpgradeSales.
        /// </summary>
        public override bool SetProperties(GameItemCard item, bool condensedVersion)
        {
            IsRendered = false;

            if (!condensedVersion && item != null)
            { 
                IsRendered = SetProperties(item.CardGUID);

                shipItem = item as ShipItem;
            }
            return IsRendered;
        }

        public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
        {
            return false;
        }
        
        /// <summary>
        /// A discount is shown only when it exists and no hangar ship's GUID matches the item's
        /// GUID. The width is zeroed here, and ResizePanel, which runs from Update while a discount
        /// is held, later sets it from the parent. In every other case the time label gets the
        /// expired text and this returns false.
        /// </summary>
        private bool SetProperties(uint GUID)
        {
            m_itemDiscount = Shop.FindItemDiscount(GUID);
            bool ownThisItem = false;

            foreach (HangarShip hangarShip in Game.Me.Hangar.Ships)
            {
                if (hangarShip.GUID == GUID)
                {
                    ownThisItem = true;
                    break;
                }
            }

            if (!ownThisItem && m_itemDiscount != null)
            {
                m_amountOffLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.percent_off%", m_itemDiscount.Percentage.ToString() + "%\n");
                SetSaleTimeLeft();
                SizeX = 0f;
                return true;
            }
            else
            {
                m_saleTimeLabel.Text = "%$bgo.shop_tooltip.sale_expired%";
            }

            return false;
        }

        /// <summary>
        /// The duration in seconds is split into days, hours, minutes and seconds, each printed
        /// with at least two digits. For example, 93784 seconds gives 1563 minutes and 4 seconds,
        /// then 26 hours and 3 minutes, then 1 day and 2 hours, shown as "01:02:03:04".
        /// </summary>
        private void SetSaleTimeLeft()
        {
            int seconds = (m_itemDiscount != null) ? m_itemDiscount.Duration : 123456789;
            int minutes = seconds / 60;
            seconds -= minutes * 60;
            int hours = minutes / 60;
            minutes -= hours * 60;
            int days = hours / 24;
            hours -= days * 24;

            m_saleTimeLabel.Text = "%$bgo.shop_tooltip.time_remaining% " + days.ToString("D2") + ":" + hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
        }

        /// <summary>
        /// When there is a parent, the panel stretches to the parent's width minus padding. The
        /// time label sits to the right of the amount label and is centred on the amount label's
        /// vertical midpoint. The panel's height comes only from the amount label.
        /// </summary>
        protected override void ResizePanel()
        {
            if (Parent != null)
            {
                PositionX = ElementPadding.Left;
                SizeX = Parent.SizeX - PositionX - ElementPadding.Right;
            }

            m_amountOffLabel.Position = m_amountOffLabel.ElementPadding.TopLeft;

            float nextHorPos = m_amountOffLabel.PositionY + m_amountOffLabel.SizeY * 0.5f;
            m_saleTimeLabel.PositionX = m_amountOffLabel.BottomRightCornerWithPadding.x + m_saleTimeLabel.ElementPadding.Left;
            m_saleTimeLabel.PositionY = nextHorPos - m_saleTimeLabel.SizeY * 0.5f;


            SizeY = m_amountOffLabel.BottomRightCornerWithPadding.y;
        }

        public override void Update()
        {
            base.Update();
            if (m_itemDiscount != null)
            {
                //Keep the time left on sale updated
                SetSaleTimeLeft();
                ResizePanel();
            }
        }
        #endregion
    }
}
