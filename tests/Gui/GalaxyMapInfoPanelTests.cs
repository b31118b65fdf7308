using System.Linq;
using Gui;
using UnityEngine;
using Xunit;

namespace Tests.Gui
{
    public class GalaxyMapInfoPanelTests
    {
        // A sector as the universe protocol's star list writes it; with caps, both factions have
        // 5 slots and one ship type has 3 with 1 taken.
        private static void WriteSector(BgoProtocolWriter w, uint id, string name, bool withCaps)
        {
            w.Write(id);
            w.Write(name);
            w.Write(1);
            w.Write(1);
            w.Write(0);
            w.Write(0);
            w.Write(false);
            w.Write(0f);
            w.Write(false);
            w.Write(false);
            w.Write(withCaps);
            if (withCaps)
            {
                w.Write(10);
                w.Write(5);
                w.Write(0);
                w.Write(5);
                w.Write(0);
                w.Write((ushort)1);
                w.Write(940001u);
                w.Write(3);
                w.Write(1);
            }
            w.Write((ushort)0);
        }

        // The info panel as the galaxy map's sector layout fills it: choosing a sector without
        // caps after one with per-ship caps leaves none of the old ship cap lines in the panel.
        [Fact]
        public void ASectorWithoutCapsClearsTheShipCapLinesOfTheSectorBefore()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("galaxy map"));
            try
            {
                BgoProtocolWriter w = new BgoProtocolWriter();
                w.Write((ushort)3);
                WriteSector(w, 1, "Home", false);
                WriteSector(w, 2, "Capped", true);
                WriteSector(w, 3, "Open", false);
                byte[] stars = w.GetBytes();
                SectorDesc[] descs = new BgoProtocolReader(stars, 0, stars.Length).ReadDescArray<SectorDesc>();
                GalaxyMapSector[] sectors = descs.Select(desc => new GalaxyMapSector(desc, new Vector2(desc.Id * 100, 0), null)).ToArray();
                GalaxyMapInfoPanel info = new GalaxyMapInfoPanel();

                info.SetInfo(sectors[1], sectors[0]);
                // The ship type's line: its name and its 2 free slots.
                Assert.Single(info.Children.OfType<GuiLabel>(), label => label.Text.EndsWith(": 2"));
                info.SetInfo(sectors[2], sectors[0]);

                Assert.DoesNotContain(info.Children.OfType<GuiLabel>(), label => label.Text.EndsWith(": 2"));
            }
            finally
            {
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
