/*
 * Checks the GUI layout files against the code that loads them. One test loads every layout
 * through the editor loaders and checks that each listed name exists at its path with exactly the
 * expected element class. It collects every mismatch so that a single run reports all of them. A
 * theory then calls each window's constructor inside a new level with a main camera, and passes
 * when the constructor finishes without throwing. A last test builds a few panels outside any
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BsgoEditor.GUIEditor;
using Gui;
using Gui.GameItem;
using Gui.Tooltips;
using UnityEngine;
using Xunit;
using LayoutLoaders = BsgoEditor.GUIEditor.Loaders;

namespace Tests.Gui
{
    public class LayoutFileTests
    {
        // Each layout as its window loads it, with the names the window looks up and their kind:
        // L label, B button, I image, P pivot, G plain panel, else the J class. "a/b" is b inside
        // panel a. Names sit in the main panel when the layout has one, else at the top.
        private static readonly Dictionary<string, string> Layouts = new Dictionary<string, string>
        {
            ["GUI/EquipBuyPanel/gui_main_layout"] = "background_image:I tip_label:L inventory_pivot:P papperdoll_pivot:P tab_store_button:B tab_hold_button:B tab_locker_button:B getcubits_button:B close_button:B scrollbox_pivot:P equipable_checkbox_pivot:P typefilter_pivot:P resource_pivot:P",
            ["GUI/EquipBuyPanel/gui_slot_layout"] = "background_image:I title_label:L short_desc_label:L subtitle_label:L cost_label:L cubits_image:I tylium_image:I cubits_label:L tylium_label:L item_image:I slot_num_label:L buysell_button:B details_button:B ShipTexture:I ShipIcon:I SaleBanner:I percentOff:L",
            ["GUI/EquipBuyPanel/gui_pdslot_layout"] = "background_image:I background_closed_image:I item_image:I discountHalo:I slottype_label:L upgrade_button:B",
            ["GUI/EquipBuyPanel/gui_confirm_layout"] = "background_image:I ok_button:B tylium_image:I tylium_label:L title_label:L item_name_label:L title_stats_label:L stats_label:L title_abil_label:L abil_label:L arrow_left_button:B arrow_right_button:B dbarrow_left_button:B dbarrow_right_button:B edit_background_image:I edit_pivot:P cubits_image:I cubits_label:L",
            ["GUI/EquipBuyPanel/gui_info_layout"] = "background_image:I title_label:L subtitle_label:L desc_label:L separator_image:I item_image:I abil_label:L stats_label:L",
            ["GUI/EquipBuyPanel/gui_cantbuy_layout"] = "background_image:I text_label:L yes_button:B cancel_button:B",
            ["GUI/EquipBuyPanel/gui_levelfilter_layout"] = "button:B",
            ["GUI/EquipBuyPanel/gui_upgrade_item_layout"] = "title:L description:L stats1:L stats2:L stats3:L skill:L upgradeCostText:L banner:I banner_percent:L saleCostText:L",
            ["GUI/EquipBuyPanel/DetailsWindow/gui_upgradebar_layout"] = "available_image:I notavailable_image:I selected_image:I upgraded_image:I minus_button:B plus_button:B",
            ["GUI/EquipBuyPanel/DetailsWindow/gui_upgradebar_tooltip_layout"] = "background_image:I text_label:L",
            ["GUI/gui_resources_panel_layout"] = "cubits_image:I cubits_label:L tylium_image:I tylium_label:L water_image:I water_label:L titanium_image:I titanium_label:L",
            ["GUI/RoomGUI/gui_mouseover_layout"] = "background_image:I text_label:L",
            ["GUI/_NewGui/layout/quickShopLaunchPanel"] = "buyShipButton:B buyItemsButton:B repairShipButton:B modShipButton:B triadButton:B",
            ["GUI/Tooltips/CostPanelLayout.txt"] = "costTypeLabel:L costElement:G costElement/currencyIcon:I costElement/costLabel:L costElement/saleLabel:L costElement/strikeLabel:L",
            ["GUI/Tooltips/AdvancedShopItemTooltipLayout.txt"] = "",
            ["GUI/Tooltips/ShopPanels/AdvancedShopRequirementsPanelLayout"] = "requirementsLabel:L iconAndLabel:JIconAndLabelPanel iconAndLabel/icon:I iconAndLabel/label:L",
            ["GUI/Tooltips/ShopPanels/AdvancedShopStatsPanelLayout"] = "statLabels:L statData:L",
            ["GUI/Tooltips/ShopPanels/AdvancedShopDescriptionPanelLayout"] = "descriptionLabel:L",
            ["GUI/Tooltips/ShopPanels/AdvancedShopTitlePanelLayout"] = "itemLogo:I itemTitle:L levelLabel:L",
            ["GUI/Tooltips/ShopPanels/AdvancedShopSlotInfoPanelLayout"] = "slotInfoLabel:L firingArcImage:I firingArcLabel:L iconAndLabel:JIconAndLabelPanel",
            ["GUI/Tooltips/ShopPanels/AdvancedShopPropertiesPanelLayout"] = "",
            ["GUI/Tooltips/ShopPanels/AdvancedShopStarterKitPanelLayout"] = "iconAndLabel:JIconAndLabelPanel bundleTitle:L equipmentheader:G ammunitionheader:G",
            ["GUI/Tooltips/ShopPanels/AdvancedShopSalePanelLayout"] = "amountOff:L saleTime:L",
            ["GUI/Tooltips/ShopPanels/AdvancedShopIconAndLabelPanelLayout"] = "icon:I label:L",
            ["GUI/_NewGui/layout/GameItemLayouts/gameItemPanelLayout.txt"] = "itemIcon:I itemName:L itemDescription:L extraContent:L CostPanel:JCostPanel CostPanel/costTypeLabel:L CostPanel/costElement:G itemNumber:L backgroundButton:B",
            ["GUI/_NewGui/layout/GameItemLayouts/itemListPanelLayout"] = "scrollPanel:JScrollPanel scrollPanel/itemPanel:JGameItemPanel",
            ["GUI/_NewGui/layout/GameItemLayouts/saleBannerLayout"] = "",
            ["GUI/BuyShip/layout"] = "closeButton:B statsRect:I queueRect:I shipViewRect:I reqButton:B commandButton:B doneButton:B resetCamButton:B costPanel:JCostPanel costPanel/costTypeLabel:L costPanel/costElement:G informLabel:L title:L shipConfigButton1:I shipConfigButton2:I shipConfigButton3:I",
            ["GUI/ShipCustomization/layout"] = "close:B btnCancel:B btnDone:B btnL:B btnR:B btnU:B btnD:B sticker:I imgShip:I name_panel:I",
            ["GUI/CharacterStatusWindow/skills/layout"] = "background:I ScrollLayout:I costValue:L timeValue:L costLabel:L timeLabel:L caption:L reducetime:B instant:B noHave:L level:L description:L",
            ["GUI/SkillBuyPanel/SkillBuyDialog.txt"] = "back:I description:L okbtn:B cancelbtn:B headline:L",
            ["GUI/CharacterStatusWindow/mail/item"] = "title:L expires:L delete:B",
            ["GUI/gui_playerInfo"] = "ShipOwnedRect:I avatar:I nameLabel:L titleLabel:L rankLabel:L levelLabel:L wingLabel:L wingPositionLabel:L shipTypeLabel:L shipNameLabel:L",
            ["GUI/_NewGui/layout/wings/wingsMainPanel"] = "closeButton:B nameOfWing:L membersOnlineLabel:L hotKey:L creationPanel:JWingsCreationPanel tabPanel:JTabPanel tabPanel/buttonArea:G tabPanel/panelArea/managementPanel:JWingsManagementPanel",
            ["GUI/_NewGui/layout/wings/wingsCreationPanel"] = "newWingPanel:G newWingPanel/wingNameBox:JInputTextBox newWingPanel/createWingButton:B nameTakenLabel:L",
            ["GUI/_NewGui/layout/wings/wingsManagementPanel"] = "rolePanel/inputTextBox0:JInputTextBox rolePanel/inputTextBox4:JInputTextBox permissionsPanel/scrollPanel:JScrollPanel permissionsPanel/scrollPanel/rowPanel/darkBackground:I permissionsPanel/scrollPanel/rowPanel/lightBackground:I permissionsPanel/scrollPanel/rowPanel/permissionRowPanel/permissionLabel:L permissionsPanel/scrollPanel/rowPanel/permissionRowPanel/checkbox0:JCheckbox permissionsPanel/scrollPanel/rowPanel/permissionRowPanel/checkbox4:JCheckbox",
            ["GUI/_NewGui/layout/scrollBarLayout"] = "negativeArrow:B positiveArrow:B slideBar:B",
            ["GUI/_NewGui/layout/verticalScrollBarLayout"] = "negativeArrow:B positiveArrow:B slideBar:B",
            ["GUI/_NewGui/layout/verticalScrollBarLayout_oldStyle"] = "negativeArrow:B positiveArrow:B slideBar:B",
            ["GUI/_NewGui/layout/tabPanel"] = "buttonArea:G buttonArea/defaultButton:B panelArea:G",
            ["GUI/_NewGui/layout/dropDownMenu"] = "headerButton:B dropPanel:G dropPanel/displayPanel:G",
            ["GUI/_NewGui/layout/contextMenu"] = "elementPanel:G",
            ["GUI/Map/Dradis/buttons_layout"] = "cycleFriendly:B cycleEnemy:B cancelTarget:B",
            ["GUI/Map/SystemMap/layout.txt"] = "background:I caption:L area:I systemName:L location:L friendly:B hostile:B neutral:B exit:B",
            ["GUI/Paperdoll/slot_orientation_layout"] = "upLabel:L downLabel:L leftLabel:L rightLabel:L",
            ["GUI/Paperdoll/helpers_layout"] = "repair:I unpowered:I stateImage:I disabled:I amountImage:I amountText:L button:B",
            ["GUI/_NewGui/layout/SwitchAmmo/switch_ammo"] = "scrollPanel:JScrollPanel scrollPanel/treePanel:JTreePanel closeButton:B",
            ["GUI/_NewGui/layout/SwitchAmmo/GuiMenuItemLayout"] = "background:I icon:I name:L installed:L count:L buy_ammo:B switch_all:B allLabel:L buyCountLabel:L abilityIcon:I buyAmmoImage:I",
            ["GUI/Slots/layout"] = "background:I barRed:I barBlue:I healthLevel:L energyLevel:L avatar:I isPartyLeader:I name:L dist:L level:L buffPivot:P",
            ["GUI/Slots/offline_layout"] = "background:I offline:L",
            ["GUI/Slots/popup_layout"] = "button:B",
            ["GUI/Options/options_layout"] = "systemMap:B restock:B galaxyMap:B",
            ["GUI/Options/logout_timer_layout"] = "text:L timeLeft:L cancel:B",
            ["GUI/BuyContinueDialog_layout.txt"] = "text:L accept:B decline:B",
            ["GUI/UpSell/Death_Feature.txt"] = "Panel_BG:G Panel_BG/image_flavor:I Panel_BG/label_header:L Panel_BG/button_close:B Panel_BG/image_panel_BG:I Panel_BG/panel_container/label_shortDescription:L Panel_BG/panel_container/label_longDescription:L Panel_BG/panel_container/label_discount:L Panel_BG/panel_container/button_buyNow:B Panel_BG/panel_container/button_pay:B Panel_BG/panel_container/panel_items:G Panel_BG/panel_container/LabelName1:L Panel_BG/panel_container/label_cashValue:L",
            ["GUI/MessageBox/dotarea_warning.txt"] = "BackgroundImage:I Headline:L Subtitle:L Warning:L m_Headline:L m_Subtitle:L m_Warning:L",
            ["GUI/Tooltips/AdvancedBuffTooltipLayout.txt"] = "buffLogo:I buffTitle:L buffDescription:L buffTimer:L",
            ["GUI/Chat/layout"] = "background:I backgroundMinimized:I messagesArea:I colon:L textArea:I helpShortcut:B fleetShortcut:B systemShortcut:B openShortcut:B whisperShortcut:B cultureHelper:I scrollUp:B scrollDown:B scrollBegin:B minimize:B globalToggler:B open:B squadron:B wing:B combatLog:B",
        };

        /// <summary>
        /// Element classes for the one-letter kind codes. A kind that is not listed here is taken
        /// as a class name in BsgoEditor.GUIEditor, for example JCostPanel.
        /// </summary>
        private static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>
        {
            ["L"] = typeof(JLabel), ["B"] = typeof(JButton), ["I"] = typeof(JImage), ["P"] = typeof(JPivot), ["G"] = typeof(JPanel),
        };

        [Fact]
        public void EveryLayoutHoldsTheElementsItsWindowLooksUp()
        {
            // Every failure is collected rather than asserted, so one run lists all the missing or
            // mistyped names across all layouts.
            List<string> missing = new List<string>();
            foreach (KeyValuePair<string, string> layout in Layouts)
            {
                // Each key is a resource path. An empty name list only requires that the layout
                // loads.
                List<JElementBase> top = LayoutLoaders.LoadResource(layout.Key).Elements;
                // A layout loaded into a panel keeps its main panel's children.
                List<JElementBase> root = top.Count > 0 && top[0].GetType() == typeof(JPanel) ? ((JPanel)top[0]).Elements : top;
                // Entries are "name:kind" and are split on single spaces. RemoveEmptyEntries makes
                // an empty string produce no entries. An entry without a colon would make the kind
                // index throw.
                foreach (string entry in layout.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameAndKind = entry.Split(':');
                    // A name such as "JIconAndLabelPanel" resolves to
                    // BsgoEditor.GUIEditor.JIconAndLabelPanel in the assembly that defines
                    // JElementBase. If no type has that name, kind stays null and the entry is
                    // reported with its actual class.
                    Type kind = Kinds.TryGetValue(nameAndKind[1], out Type k) ? k : typeof(JElementBase).Assembly.GetType("BsgoEditor.GUIEditor." + nameAndKind[1]);
                    JElementBase element = null;
                    List<JElementBase> level = root;
                    // The walk follows the path one segment at a time. For "costElement/costLabel"
                    // it finds costElement in root, moves into its Elements, then finds costLabel
                    // there. When a segment is missing or is not a panel, level becomes null, and
                    // the ?. calls keep element null to the end.
                    foreach (string name in nameAndKind[0].Split('/'))
                    {
                        element = level?.FirstOrDefault(e => e.name == name);
                        level = (element as JPanel)?.Elements;
                    }
                    // The class must match exactly, so a subclass of the expected type is also
                    // reported, with its own class name.
                    if (element == null || element.GetType() != kind)
                    {
                        missing.Add(layout.Key + ": " + entry + (element == null ? " missing" : " is " + element.GetType().Name));
                    }
                }
            }
            // On failure xUnit prints the collected list, one line per layout and entry.
            Assert.Empty(missing);
        }

        // The windows that load those layouts, each through its own constructor. Inside a level
        // every texture path an element's constructor loads must be set (ResourceLoader's cache
        // takes no null key).
        private static readonly Dictionary<string, Func<object>> Windows = new Dictionary<string, Func<object>>
        {
            // RoomLevel.CreateGui
            ["ShipCustomizationWindow"] = () => new ShipCustomizationWindow(),
            ["ShipShop"] = () => new global::Gui.ShipShop.ShipShop(),
            ["GuiWingsMainPanel"] = () => new GuiWingsMainPanel(),
            ["GUICharacterStatusWindow"] = () => new GUICharacterStatusWindow(false),
            ["ShopWindow"] = () => new ShopWindow(),
            ["GUIShopCantbuyWindow"] = () => new GUIShopCantbuyWindow(null),
            ["GUIChatNew"] = () => new GUIChatNew(),
            // SpaceLevel.CreateGUI
            ["DradisManager"] = () => new DradisManager(new AtlasCache(new float2(23f, 23f))),
            ["GUISmallPaperdoll"] = () => new GUISmallPaperdoll(new AtlasCache(new float2(40, 35))),
            ["GUISlotManager"] = () => new GUISlotManager(),
            ["GUISystemMap"] = () => new GUISystemMap(new AtlasCache(new float2(23f, 23f))),
            ["GuiConsumablePanel"] = () => new GuiConsumablePanel(),
            ["GuiDotAreaNotificationPanel"] = () => new GuiDotAreaNotificationPanel(),
            // The others, as the code that shows them builds them (GuiLaunchShopPanel has no caller)
            ["GUIShopInventorySlot"] = () => new GUIShopInventorySlot(GUIShopInventorySlot.InventoryPosition.First, null),
            ["GUIRollOverDetailsWindow"] = () => new GUIRollOverDetailsWindow(null),
            ["GUIShopPaperDollSlot"] = () => new GUIShopPaperDollSlot(null),
            ["GUIShopConfirmWindow"] = () => new GUIShopConfirmWindow(null),
            ["GUIShopInfoWindow"] = () => new GUIShopInfoWindow(null),
            ["GUIShopLevelFilter"] = () => new GUIShopLevelFilter(null),
            ["GUIShopUpgradeBar"] = () => new GUIShopUpgradeBar(null),
            ["GUIShopUpgradeBarTooltip"] = () => new GUIShopUpgradeBarTooltip(null),
            ["GUIResourcePanel"] = () => new GUIResourcePanel(null),
            ["GuiShopCantBuyWindow"] = () => new GuiShopCantBuyWindow(),
            ["RoomDetectionToolTip"] = () => new RoomDetectionToolTip(),
            ["GuiMail.Item"] = () => new GuiMail.Item(),
            ["GuiSkillBuyDialog"] = () => new GuiSkillBuyDialog(),
            ["LogoutTimer"] = () => new LogoutTimer(),
            ["PlayerInfo"] = () =>
            {
                // The player gets a hangar ship, which is then made active by the same id, so
                // PlayerInfo has an active ship when it is built for the local player.
                Game.Me.Hangar._AddShip(new HangarShip(1, 4901u));
                Game.Me.Hangar._SetActiveShip(1);
                // The player is looked up by Game.Me.ServerID, so the window is built for the
                // local player.
                return new PlayerInfo(Game.Players.GetPlayer(Game.Me.ServerID));
            },
            ["BuyContinueDialog"] = () => Activator.CreateInstance(typeof(Game).Assembly.GetType("Gui.BuyContinueDialog"), 250u),
            ["GuiDeathPopup"] = () => Activator.CreateInstance(typeof(Game).Assembly.GetType("GuiDeathPopup"), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new GUICard(1u), new RewardCard(1u), 10u }, null),
            ["GuiLaunchShopPanel"] = () => new GuiLaunchShopPanel(null, null, null, null),
            ["GuiMenuItem"] = () => new GuiMenuItem(new AtlasCache(new float2(40, 35))),
            ["GuiGameItemPanel"] = () => new GuiGameItemPanel(),
            ["GuiItemListPanel"] = () => new GuiItemListPanel(),
            ["GuiSaleBanner"] = () => new GuiSaleBanner(),
            ["GuiAdvancedRewardTooltip"] = () => new GuiAdvancedRewardTooltip(),
            ["GuiAdvancedBuffTooltip"] = () => new GuiAdvancedBuffTooltip(),
            ["GuiShopRequirementsPanel"] = () => new GuiShopRequirementsPanel(),
            ["GuiShopSlotInfoPanel"] = () => new GuiShopSlotInfoPanel(),
            ["GuiShopStarterKitPanel"] = () => new GuiShopStarterKitPanel(),
            ["GuiShopSalePanel"] = () => new GuiShopSalePanel(),
            ["GuiScrollBarBase"] = () => new GuiScrollBarBase(),
            ["GuiVerticalScrollBar"] = () => new GuiVerticalScrollBar(),
            ["GuiVerticalScrollBar(oldStyle)"] = () => new GuiVerticalScrollBar(true),
            ["GuiTabPanel"] = () => new GuiTabPanel(),
            ["GuiWingsCreationPanel"] = () => new GuiWingsCreationPanel(),
            ["GuiDropdownMenu"] = () => new GuiDropdownMenu(),
            ["GuiContextMenu"] = () => new GuiContextMenu(),
            ["DotAreaNotification"] = () => new DotAreaNotification(),
        };

        /// <summary>
        /// Each window name becomes one argument row, so xUnit runs and reports the theory once per
        /// window. The property reads Windows when it is enumerated, after the static initializers
        /// have run.
        /// </summary>
        public static IEnumerable<object[]> WindowNames => Windows.Keys.Select(name => new object[] { name });

        [Theory]
        [MemberData(nameof(WindowNames))]
        public void EachWindowIsBuiltInsideALevelFromItsLayouts(string window)
        {
            // Each case starts from Game.Create, so one case's level and windows do not carry over
            // into the next.
            Game.Create();
            // A level as Game.InstantiateLevel makes one, with the main camera and its switcher that
            // the room and space levels set up before they build their windows.
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("layout test"));
            GameObject camera = new GameObject("DefaultCamera");
            camera.AddComponent<Camera>();
            // Camera.main returns the first enabled camera tagged MainCamera, so the tag has to be
            // set before the switcher is made from it.
            camera.tag = "MainCamera";
            level.cameraSwitcher = new CameraSwitcher(Camera.main);
            try
            {
                // Any exception thrown while the constructor loads its layouts, textures or
                // children fails the case. NotNull adds little, since a constructor that returns
                // never yields null.
                Assert.NotNull(Windows[window]());
            }
            finally
            {
                // DestroyImmediate removes the level and the camera at once rather than at the end
                // of the frame, so the next case's Camera.main cannot find this camera.
                UnityEngine.Object.DestroyImmediate(level.gameObject);
                UnityEngine.Object.DestroyImmediate(camera);
            }
        }

        /// <summary>
        /// No level is made here, so these constructors run without one.
        /// </summary>
        [Fact]
        public void PanelsWithoutButtonsAreBuiltFromTheirLayouts()
        {
            // The cost panel turns its layout's costElement into a copy that finds its parts by name.
            GuiCostPanel cost = new GuiCostPanel();
            // Find looks the panel up by its element name, so the name costElement in
            // CostPanelLayout.txt must not change.
            GuiPanel costElement = cost.Find<GuiPanel>("costElement");

            // The parts are searched inside the copy, which shows that it kept its children from
            // the layout.
            Assert.NotNull(costElement.Find<GuiImage>("currencyIcon"));
            Assert.NotNull(costElement.Find<GuiLabel>("strikeLabel"));
            // Each tooltip builds its panels from their own layouts.
            Assert.Equal(4, new GuiAdvancedRewardTooltip().Children.Count);
            // The test passes as long as the buff tooltip's constructor finishes without throwing.
            Assert.NotNull(new GuiAdvancedBuffTooltip());
        }
    }
}
