/*
 * Shows a scrollable text box that summarises the catalogue's debug card cache: how many cached
 * cards fall under each card view, and how many of all cached cards are loaded. Update builds the
 * text and WindowFunc only draws it.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DebugCardInfo : DebugBehaviour<DebugCardInfo> 
{
	int oldCount;

	Vector2 scroll = new Vector2();

	string info = "empty";      

	void Start()
	{
		windowID = DebugConstants.DebugCardInfo;		
		// Screen sizes are integers, so the centring divides with truncation: a 1025 pixel wide
		// screen gives x = 362.
		windowRect = new Rect((Screen.width - 300) / 2, (Screen.height - 300) / 2, 300, 300);
	}

	protected override void WindowFunc()
	{
		TextAnchor defaultAlignment = GUI.skin.box.alignment;
		// The box style belongs to the shared debug skin, so its alignment is saved here and
		// restored after drawing.
		GUI.skin.box.alignment = TextAnchor.MiddleLeft;

		scroll = GUILayout.BeginScrollView(scroll);
		GUILayout.Box(info);
		GUILayout.EndScrollView();

		GUI.skin.box.alignment = defaultAlignment;
	}	

	void Update()
	{
		Dictionary<long, Card> cardList = Game.Catalogue.DebugCache;

		if (this.oldCount != cardList.Count)
		{
            // count cardviews
            int loadedCards = 0;
            StringBuilder builder = new StringBuilder();
		    Dictionary<CardView, int> toCount = new Dictionary<CardView, int>();
		    foreach (KeyValuePair<long, Card> card in cardList)
		    {
		        // Bits 32 to 47 of the cache key give the card view, so a key of
		        // 0x0000000300000007 counts under view value 3.
		        CardView view = (CardView)((card.Key >> 32) & 0xffff);
		        if (!toCount.ContainsKey(view))
		        {
		            toCount.Add(view, 0);
		        }
		        toCount[view] += 1;
                if (card.Value.IsLoaded) loadedCards++;
		    }

            // dump
		    foreach (KeyValuePair<CardView, int> keyValuePair in toCount)
		    {
		        builder.AppendFormat("{0} = {1}\n", keyValuePair.Key.ToString(), keyValuePair.Value);
		    }
            builder.AppendFormat("Total: {0}/{1}", loadedCards, cardList.Count);

		    info = builder.ToString();
		}
	}
}
