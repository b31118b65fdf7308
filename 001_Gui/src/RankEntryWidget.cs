/*
 * Fills one leaderboard row from a RankEntry and recolors it: the local player's row gets
 * highlighted backgrounds and dark text, while other rows get plain cell backgrounds with
 * highlight and bright text.
 */
using UnityEngine;

public class RankEntryWidget : NguiWidget
{
    private const string CYLON_ICON = "faction_icon_cylon";
    private const string COLONIAL_ICON = "faction_icon_colonial";

    private static readonly Color highlightColor = new Color(0.16470589f, 0.49411765f, 0.39607844f); // FF2A7E65
    private static readonly Color darkFontColor = new Color(0.05882353f, 0.05882353f, 0.05882353f); // FF0F0F0F
    private static readonly Color brightFontColor = new Color(0.9372549f, 0.9372549f, 0.9372549f); // FFEFEFEF

    [SerializeField]
    private UIAtlas atlas;

    [SerializeField]
    private UISprite factionIcon;

    [SerializeField]
    private UILabel rankLabel;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel pointsLabel;

    [SerializeField]
    private UILabel killsLabel;

    public void SetData(RankEntry rankEntry)
    {
        // D2 pads to two digits, so rank 7 shows as 07.
        rankLabel.text = rankEntry.Rank.ToString("D2");
        factionIcon.spriteName = rankEntry.Faction == Faction.Cylon ? CYLON_ICON : COLONIAL_ICON;
        nameLabel.text = rankEntry.PlayerName;
        pointsLabel.text = rankEntry.Points.ToString("D");
        // Kills and deaths share one label, for example "12 / 3".
        killsLabel.text = rankEntry.Kills.ToString("D") + " / " + rankEntry.Deaths.ToString("D");
    }

    public void Colorize(bool localPlayer)
    {
        // Includes inactive children, and every sprite except the faction icon is treated as a
        // background.
        foreach (UISprite background in gameObject.GetComponentsInChildren<UISprite>(true))
        {
            if (background == factionIcon)
            {
                continue;
            }

            background.spriteName = localPlayer ? "ContainerBackground" : "table_cell_bg";
            background.color = localPlayer ? highlightColor : Color.white;
        }

        // The local row uses dark text throughout; other rows keep the name bright and the rank,
        // points and kills in the highlight color.
        rankLabel.color = localPlayer ? darkFontColor : highlightColor;
        nameLabel.color = localPlayer ? darkFontColor : brightFontColor;
        pointsLabel.color = localPlayer ? darkFontColor : highlightColor;
        killsLabel.color = localPlayer ? darkFontColor : highlightColor;
    }
}
