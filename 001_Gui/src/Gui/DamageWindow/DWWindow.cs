/*
 * Top-level repair window. It creates the DWEnvironment that its children read through
 * GetEnvironment and hosts hold/locker tabs over a DWMainWindow, plus cubit and money panels. The
 * tab callbacks choose which of the main window's two lists renders, and showing the window
 * reselects the current tab to apply that choice again. Update finds the titanium shop item and
 * stores it in the environment, and RepairDialog waits for it before showing costs.
 */
using Gui.Common;
using System;
using UnityEngine;

namespace Gui.DamageWindow
{
    /// <summary>
    /// State shared with every child panel: the player, this window for opening modal dialogs, and
    /// the titanium shop item, which stays null until Update finds it.
    /// </summary>
    public class DWEnvironment
    {
        public Me me;
        public DWWindow baseDialog;
        public ItemCountable itemTitanium;
    }

    public class DWWindow : GuiPanel
    {
        private DWMainWindow mainWindow;
        private GuiTabsSimple tabs;
        private MoneyPlayer money;
        private GetCubits getCubits;
        private Shop shop;
        private readonly string hold = "%$bgo.etc.dw_hold%";
        private readonly string locker = "%$bgo.etc.dw_locker%";
        /// <summary>
        /// Run by the main window's close action just before this window hides; when null, only the
        /// hide happens.
        /// </summary>
        private AnonymousDelegate handlerClose = null;

        public DWWindow()
        {
            MouseTransparent = true;
            enabled = false;

            DWEnvironment environment = new DWEnvironment();
            environment.me = Game.Me;
            environment.baseDialog = this;
            SetEnvironment(environment);

            Align = Align.MiddleCenter;

            IsRendered = false;

            tabs = new GuiTabsSimple();
            // These callbacks read mainWindow, which is assigned only further down. They must not
            // run before then, and the closing SelectButtonWithText call respects that.
            tabs.AddTab(hold, delegate
            {
                mainWindow.listHold.IsRendered = true;
                mainWindow.listLocker.IsRendered = false;
            });
            tabs.AddTab(locker, delegate
            {
                mainWindow.listHold.IsRendered = false;
                mainWindow.listLocker.IsRendered = true;
            });
            AddChild(tabs, new Vector2(48, 0));

            mainWindow = new DWMainWindow();
            AddChild(mainWindow, new Vector2(0, tabs.SizeY + 10));
            mainWindow.OnClose = delegate
            {
                if (handlerClose != null)
                    handlerClose();
                IsRendered = false;
            };

            AddChild(new Timer(0.5f));

            getCubits = new GetCubits();
            AddChild(getCubits, Align.UpRight, new Vector2(-40 , -47));
            money = new MoneyPlayer();
            AddChild(money, Align.UpRight, new Vector2(-160 , 15));           

            // Height adds the tab row and the same 10-unit gap used to place mainWindow below it.
            Size = new Vector2(mainWindow.SizeX, mainWindow.SizeY + tabs.SizeY + 10);

            tabs.GetButton(hold).SetTooltip("%$bgo.etc.dw_hold_tooltip%");
            tabs.GetButton(locker).SetTooltip("%$bgo.etc.dw_locker_tooltip%");

            tabs.SelectButtonWithText(hold);
        }

        public AnonymousDelegate HandlerClose
        {
            set { handlerClose = value; }
        }

        public override bool IsBigWindow
        {
            get { return true; }
        }

        public override void OnShow()
        {
            base.OnShow();
            FeedbackProtocol.GetProtocol().ReportUiElementShown(FeedbackProtocol.UiElementId.RepairWindow);
        }

        public override void OnHide()
        {
            base.OnHide();
            FeedbackProtocol.GetProtocol().ReportUiElementHidden(FeedbackProtocol.UiElementId.RepairWindow);
        }

        public override void Update()
        {
            base.Update();

            DWEnvironment env = GetEnvironment<DWEnvironment>();

            if (env.itemTitanium == null)
            {
                // The shop comes from the room level, or from the space level if the room has
                // none, and is kept across ticks until the item is found.
                if (shop == null)
                {
                    shop = RoomLevel.GetLevel().Shop;
                    if (shop == null)
                        shop = SpaceLevel.GetLevel().Shop;
                }

                // Filters the shop by a fixed card id. The first match becomes the titanium item
                // and the cached shop is released, so later ticks skip the search.
                ItemList titList = shop.Filter(si => si.CardGUID == 207047790);

                if (titList.Count > 0)
                {
                    env.itemTitanium = titList[0] as ItemCountable;
                    shop = null;
                }
            }
        }

        public override bool IsRendered
        {
            get { return base.IsRendered; }
            set
            {
                base.IsRendered = value;

                if (value)
                {
                    // Reselecting the current tab reruns its callback, which restores the
                    // hold/locker visibility each time the window is shown.
                    tabs.SelectButton(tabs.GetSelected());
                }

            }
        }
        public override bool Contains(float2 point)
        {
            // The cubits and money panels are tested separately because they are placed by their
            // own offsets.
            return base.Contains(point) || getCubits.Contains(point) || money.Contains(point);
        }
    }
}
