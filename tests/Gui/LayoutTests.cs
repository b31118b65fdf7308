/*
 * Checks how the two GUI toolkits place children. The Gui toolkit (GuiPanel, GuiElementBase)
 * aligns children to a parent corner with padding. The panel toolkit (GUIPanel) places children
 * from the parent's centre and moves them with it. A JSON layout description can become a label of
 * either toolkit.
 */
using System.Linq;
using BsgoEditor.GUIEditor;
using Gui;
using UnityEngine;
using Xunit;
using LayoutLoaders = BsgoEditor.GUIEditor.Loaders;

namespace Tests.Gui
{
    public class LayoutTests
    {
        /// <summary>
        /// One label element; its position is read as an offset from the alignment anchor or from
        /// the parent's centre, depending on the toolkit.
        /// </summary>
        private const string Layout = @"{ ""Elements"": [
            { ""type"": ""label"", ""name"": ""title"", ""text"": ""Hangar"", ""alignment"": ""UpCenter"", ""useAutoSize"": false,
              ""position"": { ""x"": 0, ""y"": 12 }, ""size"": { ""x"": 120, ""y"": 24 } } ] }";

        [Fact]
        public void AlignmentAndPaddingPlaceAChildInItsParent()
        {
            GuiPanel window = new GuiPanel(new Vector2(400, 200), new Vector2(100, 50));
            GuiElementBase corner = new GuiElementBase(new Vector2(-10, -5), new Vector2(40, 20));
            window.AddChild(corner, Align.DownRight);
            // Matching the parent's width fills it less the padding and starts at the left padding.
            GuiElementBase bar = new GuiElementBase(Vector2.zero, new Vector2(0, 30));
            bar.ElementPadding = new GuiElementPadding(16, 4, 8, 0);
            bar.MatchParentWidth = true;
            window.AddChild(bar, Align.DownLeft);

            // The window spans x 100 to 500 and y 50 to 250, so DownRight puts the corner at
            // 500-40-10 = 450 and 250-20-5 = 225.
            Assert.Equal(new Rect(450, 225, 40, 20), corner.Rect);
            // Width is 400-16-8 = 376, x is 100+16 = 116, and y is 250-0-30 = 220 with no bottom
            // padding.
            Assert.Equal(new Rect(116, 220, 376, 30), bar.Rect);
        }

        [Fact]
        public void APanelChildIsPlacedFromItsParentsCentreAndFollowsIt()
        {
            GUIPanel window = new GUIPanel();
            window.Size = new float2(200, 100);
            window.Position = new float2(400, 300);
            GUIPanel child = new GUIPanel();
            child.Size = new float2(100, 50);
            window.AddPanel(child);
            child.PlaceLeftUpperCornerOf(window);

            // The window centre (400,300) less half its size (100,50) gives the corner (300,250).
            Assert.Equal(new Rect(300, 250, 100, 50), child.SmartRect.AbsRect);
            window.Position = new float2(500, 320);
            // Moving the window by (100,20) shifts the child by the same amount, without placing
            // it again.
            Assert.Equal(new Rect(400, 270, 100, 50), child.SmartRect.AbsRect);
        }

        [Fact]
        public void ARecursiveSearchFindsLabelsInsidePlainPanelsToo()
        {
            GUIPanel window = new GUIPanel();
            GUILabelNew title = new GUILabelNew("Hangar");
            window.AddPanel(title);
            GUIPanel group = new GUIPanel();
            window.AddPanel(group);
            GUILabelNew nested = new GUILabelNew("Viper");
            group.AddPanel(nested);

            // The nested label is found through the plain group; sorting by text puts "Hangar"
            // before "Viper".
            Assert.Equal(new[] { title, nested }, window.FindAllRecoursively<GUILabelNew>().OrderBy(label => label.Text));
        }

        [Fact]
        public void ALabelDescriptionBecomesALabelOfEitherToolkitWithItsValues()
        {
            JLabel description = (JLabel)LayoutLoaders.LoadFromString(Layout)["title"];
            GuiPanel window = new GuiPanel(new Vector2(400, 300), Vector2.zero);
            GuiLabel title = (GuiLabel)description.Convert2Gui();
            window.AddChild(title);
            GUIPanel panel = new GUIPanel();
            panel.Position = new float2(400, 300);
            GUILabelNew panelTitle = description.CreateGUILabelNew(panel.SmartRect);

            Assert.Equal("Hangar", title.Text);
            Assert.Equal(Align.UpCenter, title.Align);
            // UpCenter centres x in the 400 wide window: (400-120)/2 = 140.
            Assert.Equal(new Rect(140, 12, 120, 24), title.Rect);
            // The panel toolkit has no alignment: the position is from the parent's centre.
            Assert.Equal("Hangar", panelTitle.Text);
            // The centre (400,312) less half the size (60,12) gives (340,300).
            Assert.Equal(new Rect(340, 300, 120, 24), panelTitle.SmartRect.AbsRect);
        }
    }
}
