/// <summary>
/// Draws one 300x40 row for a ship item, with two labels starting at x 65: the name, wrapped at
/// 12pt along the top edge, and a grey 10pt detail line anchored low and shifted down by 17. The
/// tooltip and labels are set at once, but the 40x35 icon and both texts are filled in only when
/// the item's GUI card reports it is loaded. Countable items get a "3X " style prefix, ship systems
/// show their level, and any other item hides the detail line. Each row creates its own AtlasCache.
/// </summary>
public class GuiDeathPopupItem : Gui.GuiPanel
{
	private readonly Gui.GuiLabel m_itemDescription;
	private readonly Gui.GuiLabel m_shortDescription;
	
	public GuiDeathPopupItem(ShipItem item)
	{
		Size = new UnityEngine.Vector2(300, 40);
		
		SetTooltip(item);
		
		m_itemDescription = new Gui.GuiLabel();
		m_itemDescription.Size = Size;
		m_itemDescription.PositionX = 65;
		m_itemDescription.WordWrap = true;
		m_itemDescription.Alignment = UnityEngine.TextAnchor.UpperLeft;
		m_itemDescription.Font = Gui.Options.FontBGM_BT;
		m_itemDescription.FontSize = 12;
		AddChild(m_itemDescription);
		
		m_shortDescription = new Gui.GuiLabel();
		m_shortDescription.Size = Size;
		m_shortDescription.PositionX = 65;
		m_shortDescription.PositionY = 17;
		m_shortDescription.Alignment = UnityEngine.TextAnchor.LowerLeft;
		m_shortDescription.Font = Gui.Options.FontBGM_BT;
		m_shortDescription.FontSize = 10;
		m_shortDescription.NormalColor = UnityEngine.Color.grey;
		m_shortDescription.OverColor = UnityEngine.Color.grey;
		AddChild(m_shortDescription);
		
		AtlasCache m_atlasCache = new AtlasCache(new float2(40f, 35f));
		
		item.ItemGUICard.IsLoaded.AddHandler(() =>
		{
	    	AtlasEntry entry = m_atlasCache.GetCachedEntryBy(item.ItemGUICard.GUIAtlasTexturePath, item.ItemGUICard.FrameIndex);
	        Gui.GuiImage im = new Gui.GuiImage(entry.Texture);
	        im.SourceRect = entry.FrameRect;
	        im.SizeX = 40;
	        im.SizeY = 35;
			AddChild(im);
			
			m_itemDescription.Text = (item is ItemCountable ? (item as ItemCountable).Count.ToString() + "X " : string.Empty) + item.ItemGUICard.Name;
			
			if(item is ShipSystem)
				m_shortDescription.Text =  "%$bgo.etc.info_window_level%: " + item.ItemGUICard.Level;
			else			
				m_shortDescription.IsRendered = false;
		});
	}
}
