/*
 * A row with an icon and a text label, used in shop tooltips. Overloads fill it from a game item,
 * a GUI card, an atlas entry plus text, or text alone. Each path ends in ResizePanel. That
 * override first centers both elements vertically, puts the label after the icon and stretches the
 * label to the panel width, then lets the base fit the panel to its children.
 */
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui.GameItem
{
	[UseInGuiEditor("GUI/Tooltips/ShopPanels/AdvancedShopIconAndLabelPanelLayout")]
	public class GuiShopIconAndLabelPanel : GuiItemPanelBase
	{
		private const string mc_iconName = "icon";
		private const string mc_labelName = "label";

		[HideInInspector] private GuiImage m_icon;
		[HideInInspector] private GuiLabel m_label;

		public GuiShopIconAndLabelPanel() : base(UseInGuiEditor.GetDefaultLayout<GuiShopIconAndLabelPanel>())
		{
			this.Initialize();
		}

		public GuiShopIconAndLabelPanel(GuiShopIconAndLabelPanel copy) : base(copy)
		{
			this.Initialize();
		}
		
		public GuiShopIconAndLabelPanel(JIconAndLabelPanel json) : base(json)
		{
			this.Initialize();
		}

		public override GuiElementBase CloneElement()
		{
			return new GuiShopIconAndLabelPanel(this);
		}

		public override JElementBase Convert2Json()
		{
			return new JIconAndLabelPanel(this);
		}

		public override void EditorUpdate()
		{
			base.EditorUpdate();
			// Rerunning the layout on each editor update keeps the editor preview laid out like at
			// runtime.
			this.ResizePanel();
		}

		public override void EditorDraw()
		{
			base.EditorDraw();
		}

		private void Initialize()
		{
			this.m_icon = Find<GuiImage>(GuiShopIconAndLabelPanel.mc_iconName);
			this.m_label = Find<GuiLabel>(GuiShopIconAndLabelPanel.mc_labelName);
		}

		public Color TextColor
		{
			get { return m_label.NormalColor; }
			set { m_label.NormalColor = value; }
		} 

		public override bool SetProperties(GameItemCard item, bool condensedVersion)
		{
			this.SetProperties(item.ItemGUICard, this.m_icon.Size);
			
			if (item is ItemCountable)
			{
				// Countable items get their count in brackets before the name, for example a count
				// of 5 gives "[5] " followed by the name.
				string temp = "[" + (item as ItemCountable).Count + "] " + item.ItemGUICard.Name;
				this.m_label.Text = temp;
			}
			return true;
		}

		public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
		{
			this.m_label.Text = guiCard.Name;
			guiCard.SetGuiImage(ref m_icon, elementSize);
			this.ResizePanel();
			return true;
		} 

		public void SetProperties(GUICard card, Vector2 sourceRect, string label, bool useTextureSize = false)
		{
			// Wraps the source rect in a new AtlasCache that supplies the atlas entry; unlike the
			// overload below, the layout icon size is kept by default.
			this.SetProperties(new AtlasCache(float2.FromV2(sourceRect)), card.GUIAtlasTexturePath, (int)card.FrameIndex, label, useTextureSize);
		}

		public void SetProperties(AtlasCache atlasCache, string texturePath, int frameIndex, string label, bool useTextureSize = true)
		{
			Vector2 texSize = this.m_icon.Size;
			AtlasEntry tooltipButton = atlasCache.GetCachedEntryBy(texturePath, frameIndex);
			this.m_label.Text = Tools.ParseMessage(label);
			this.m_icon.Texture = tooltipButton.Texture;
			this.m_icon.SourceRect = tooltipButton.FrameRect;
			if (useTextureSize)
			{
				// With useTextureSize the icon takes the atlas element size; otherwise the size
				// saved before the texture change is restored.
				this.m_icon.Size = float2.ToV2(atlasCache.ElementSize);
			}
			else
			{
				this.m_icon.Size = texSize;
			}
			this.m_label.PositionX = m_icon.PositionX + m_icon.SizeX + m_icon.ElementPadding.Right + m_label.ElementPadding.Left;
			this.ResizePanel();
			IsRendered = true;
		}

		public void SetProperties(string label)
		{
			// Collapsing the icon to zero size leaves room for text only.
			this.m_icon.SizeX = 0;
			this.m_icon.SizeY = 0;
			this.m_label.Text = label;
            this.m_label.Position = m_label.ElementPadding.TopLeft;
			this.ResizePanel();
			IsRendered = true;
		}

		private void CenterElementsVertically()
		{
			// Both elements are centered within the taller padded height. With padded heights 40
			// and 20 and sizes 36 and 16, the icon goes to y 2 and the label to y 12.
			float maxHeight = Mathf.Max(m_icon.ElementWithPaddingSizeY, m_label.ElementWithPaddingSizeY);
			m_icon.PositionY = (maxHeight - m_icon.SizeY)/2f;
			m_label.PositionY = (maxHeight - m_label.SizeY)/2f;
		}

		private void RepositionElements()
		{
			CenterElementsVertically();
			m_icon.PositionX = m_icon.ElementPadding.Left;
			// The label starts after the icon's padded right edge when the icon is rendered,
			// otherwise at 0, then its own left padding is added.
			m_label.PositionX = m_icon.IsRendered ? m_icon.BottomRightCornerWithPadding.x : 0f;
			m_label.PositionX += m_label.ElementPadding.Left;
			// The label fills the rest of the current panel width: panel width 300, label x 50 and
			// right padding 5 give a width of 245.
			m_label.SizeX = SizeX - (m_label.PositionX + m_label.ElementPadding.Right);
		}

		protected override void ResizePanel()
		{
			RepositionElements();
			base.ResizePanel();
		}
	}
}
