using System;
using Gui;
using UnityEngine;
using Xunit;

namespace Tests.Gui
{
    public class ShipCustomizationWindowTests
    {
        private static BgoProtocolReader Reader(BgoProtocolWriter w)
        {
            byte[] bytes = w.GetBytes();
            return new BgoProtocolReader(bytes, 0, bytes.Length);
        }

        private static void Card(uint guid, CardView view, Action<BgoProtocolWriter> write)
        {
            BgoProtocolWriter w = new BgoProtocolWriter();
            w.Write(guid);
            w.Write((ushort)view);
            write(w);
            Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Catalogue).ParseMessage((ushort)CatalogueProtocol.Reply.Card, Reader(w));
        }

        private static void Reply(PlayerProtocol.Reply reply, Action<BgoProtocolWriter> write)
        {
            BgoProtocolWriter w = new BgoProtocolWriter();
            write(w);
            PlayerProtocol.GetProtocol().ParseMessage((ushort)reply, Reader(w));
        }

        // The values in the wire layout of their types, one after the other.
        private static void Write(BgoProtocolWriter w, params object[] values)
        {
            foreach (object value in values)
            {
                switch (value)
                {
                    case string text:
                        w.Write(text);
                        break;
                    case bool flag:
                        w.Write(flag);
                        break;
                    case byte small:
                        w.Write(small);
                        break;
                    case ushort number:
                        w.Write(number);
                        break;
                    case int number:
                        w.Write(number);
                        break;
                    case uint guid:
                        w.Write(guid);
                        break;
                    case float real:
                        w.Write(real);
                        break;
                    default:
                        throw new ArgumentException("no wire layout for " + value);
                }
            }
        }

        // The GUI and price cards that ships and items have under their GUID.
        private static void GuiAndPrice(uint guid, string name)
        {
            Card(guid, CardView.GUI, w => Write(w, "key", name, "", "", (byte)1, (ushort)0, "", "", "", ""));
            Card(guid, CardView.Price, w => Write(w, (byte)0, (byte)0, (byte)Game.Me.Faction, false, (ushort)0, (ushort)0, (ushort)0, (ushort)0));
        }

        // A paint system for the ship on the ship's own model.
        private static void Paint(uint guid, string name, uint ship)
        {
            GuiAndPrice(guid, name);
            Card(guid, CardView.ShipSystem, w =>
            {
                Write(w, (byte)1, (byte)1, 0u, (byte)1, (byte)ShipSlotType.ship_paint, 100f, false, true, false, false, (byte)1);
                // No skills, restrictions, abilities, buffs or stat views.
                for (int list = 0; list < 8; list++)
                {
                    w.Write((ushort)0);
                }
            });
            Card(guid, CardView.ShipPaint, w => Write(w, "viper", name, ship));
        }

        private static T FindDeep<T>(GuiElementBase element, Predicate<T> match) where T : GuiElementBase
        {
            if (element is T found && match(found))
            {
                return found;
            }
            if (element is GuiPanel panel)
            {
                foreach (GuiElementBase child in panel.Children)
                {
                    T inChild = FindDeep(child, match);
                    if (inChild != null)
                    {
                        return inChild;
                    }
                }
            }
            return null;
        }

        private static void Click(GuiElementBase element)
        {
            // The level's GUI pass (GameLevel.OnGUI), which lays out the paint list; the engine
            // stand-in runs no GUI pass in its frames.
            Game.GUIManager.Draw();
            float2 point = float2.FromV2(element.Rect.center);
            Game.InputDispatcher.OnMouseDown(point, KeyCode.Mouse0);
            Game.InputDispatcher.OnMouseUp(point, KeyCode.Mouse0);
            EngineHost.RunFrame();
        }

        // The active ship has the red paint in its paint slot and the blue one in the hold. The
        // blue one is picked on the paint tab, then the decal tab is shown and the paint tab again:
        // Done still moves the red paint to the locker and the blue one into the slot.
        [Fact]
        public void APaintPickedBeforeTheTabsAreSwitchedIsTheOneDoneInstalls()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("ship customization"));
            LoopbackServer server = new LoopbackServer(BgoProtocol.ProtocolID.Player);
            try
            {
                const uint ship = 8801u;
                byte faction = (byte)Game.Me.Faction;
                GuiAndPrice(ship, "Viper");
                // One paint slot (1) and no stats, roles or spots.
                Card(ship, CardView.Ship, w => Write(w, (ushort)1, (ushort)0, (ushort)0, (byte)1, (byte)1, faction, 1000f, false, false, (byte)1, 0u, ship,
                    (ushort)0, (byte)0, "viper", (ushort)0, (ushort)1, (ushort)1, "paint", (ushort)0, (byte)ShipSlotType.ship_paint, (byte)1, (ushort)0));
                Card(ship, CardView.World, w => Write(w, "viper", 1, (ushort)0, 10f, -1, "", false, false, false));
                Paint(8811u, "Red", ship);
                Paint(8812u, "Blue", ship);
                Card(0, CardView.StickerList, w => Write(w, (ushort)1, faction, (ushort)1, 0u, "sticker"));
                Reply(PlayerProtocol.Reply.AddShip, w => Write(w, (ushort)7, ship));
                Reply(PlayerProtocol.Reply.ActiveShip, w => Write(w, (ushort)7));
                Reply(PlayerProtocol.Reply.Slots, w => Write(w, (ushort)7, (ushort)1, (ushort)1, true, (ushort)21, 8811u, 100f, 0u, (ushort)0));
                Reply(PlayerProtocol.Reply.HoldItems, w => Write(w, (ushort)1, (byte)2, (ushort)22, 8812u, 100f));

                ShipCustomizationWindow window = new ShipCustomizationWindow();
                Game.GUIManager.AddPanel(window);
                Game.InputDispatcher.AddListener(window);
                window.IsRendered = true;
                // The preview model and its skin load over a few frames; then the decal list is in.
                for (int i = 0; i < 5; i++)
                {
                    EngineHost.RunFrame();
                }
                GuiTabsSimple tabs = window.Find<GuiTabsSimple>();
                Click(tabs.Children[1]);
                Click(FindDeep<GuiLabel>(window, label => label.Text == "Blue"));
                Click(tabs.Children[0]);
                Click(tabs.Children[1]);
                Click(FindDeep<GuiButton>(window, button => button.Name == "btnDone"));

                // The red paint goes to the locker first, then the blue one from the hold into the slot.
                byte[] toLocker = server.ReadFrame();
                Assert.Equal(PlayerProtocol.Request.MoveItem, (PlayerProtocol.Request)new BgoProtocolReader(toLocker, 1, toLocker.Length - 1).ReadUInt16());
                byte[] frame = server.ReadFrame();
                BgoProtocolReader intoSlot = new BgoProtocolReader(frame, 1, frame.Length - 1);
                Assert.Equal(PlayerProtocol.Request.MoveItem, (PlayerProtocol.Request)intoSlot.ReadUInt16());
                Assert.Equal((byte)ContainerType.Hold, intoSlot.ReadByte());
                Assert.Equal((ushort)22, intoSlot.ReadUInt16());
                Assert.Equal(1u, intoSlot.ReadUInt32());
                // To slot 1 of ship 7.
                Assert.Equal(new byte[] { 3, 7, 0, 1, 0 }, intoSlot.ReadBytes(5));
            }
            finally
            {
                server.Dispose();
                UnityEngine.Object.DestroyImmediate(level.gameObject);
                // The next test starts a new session, without this one's cards, ship and items.
                UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<Game>().gameObject);
            }
        }
    }
}
