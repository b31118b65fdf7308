/*
 * Renders one row of the tournament ranking: rank, faction icon, player name, score, kills and
 * deaths, plus an optional medal. The sprites are static and shared by every row. They are loaded
 * once by LoadIcons, which must run before any Display call. Display shows placeholders for null
 * data, or waits for the player's name before filling the row. It can also recolour the row
 * background when told whether the row is highlighted.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankingEntryWidget : MonoBehaviour {

    /// <summary>
    /// Shared by every instance, and null until LoadIcons is called.
    /// </summary>
    private static Sprite colonialIcon;
    private static Sprite cylonIcon;
    private static Sprite aceIcon;
    private static Sprite nemesisIcon;
    private static Sprite topGunIcon;
    private static Sprite defaultBackground;
    private static Sprite highlightBackground;

    public Image specialIcon;
    public TextMeshProUGUI positionLabel;
    public Image factionIcon;
    public TextMeshProUGUI playerNameLabel;
    public TextMeshProUGUI pointsLabel;
    public TextMeshProUGUI killsDeathsLabel;

    public static void LoadIcons() {
        colonialIcon = Resources.Load<Sprite>("GUI/Leaderboard/icon_colonial_mini");
        cylonIcon =    Resources.Load<Sprite>("GUI/Leaderboard/icon_cylon_mini");
        aceIcon =      Resources.Load<Sprite>("GUI/Leaderboard/TGB_Medal_Ace");
        nemesisIcon =  Resources.Load<Sprite>("GUI/Leaderboard/TGB_Medal_Nemesis");
        topGunIcon =   Resources.Load<Sprite>("GUI/Leaderboard/TGB_Medal_TopGun");
        defaultBackground = Resources.Load<Sprite>("GUI/Leaderboard/table_row");
        highlightBackground = Resources.Load<Sprite>("GUI/Leaderboard/table_row_player");
    }

    /// <summary>
    /// rank is zero-based. A null highlight leaves the background and text colours untouched. True
    /// sets the highlight sprite, a white tint and black text; false sets the default sprite tinted
    /// in the faction colour, with white text.
    /// </summary>
    public void Display(TournamentRankingData data, int rank, bool? highlight = null) {
        if (data == null) {
            SetUndefinedState();
        } else {
            // The texts are filled in the NameLoaded handler rather than directly, because they
            // include player.Name.
            data.Player.NameLoaded.AddHandler(() => {
                SetData(data, rank);
            });
        }

        if (!highlight.HasValue) {
            return;
        }

        Image background = GetComponent<Image>();

        if (background == null) {
            Debug.LogError("Error while trying to color the ranking entry background");
            return;
        }

        background.sprite = highlight.Value ? highlightBackground : defaultBackground;
        background.color = highlight.Value ? Color.white : ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);

        SetTextColor(highlight.Value ? Color.black : Color.white);
        factionIcon.color = highlight.Value ? Color.black : Color.white;
    }

    private void SetUndefinedState() {
        specialIcon.enabled = false;
        positionLabel.text = "-";
        factionIcon.sprite = colonialIcon;
        playerNameLabel.text = "???";
        pointsLabel.text = "-";
        killsDeathsLabel.text = "- / -";
    }

    private void SetData(TournamentRankingData data, int rank) {
        Player player = data.Player;
        SetIcon(player);
        // Converts the zero-based rank for display, so rank 0 shows as "1.". The score is
        // truncated, so 12.7 shows as 12.
        positionLabel.text = rank + 1 + ".";
        playerNameLabel.text = player.Name;
        pointsLabel.text = (int)data.Score + string.Empty;
        killsDeathsLabel.text = data.Kills + " / " + data.Deaths;

        if (player.Faction == Faction.Colonial) {
            factionIcon.sprite = colonialIcon;
        } else if (player.Faction == Faction.Cylon) {
            factionIcon.sprite = cylonIcon;
        } else {
            // For any other faction, the icon stays as it was from the previous display.
            Debug.LogWarning("Detected player in leaderboard which is neither Colonial nor Cylon: " + player.Faction + " by the name of " + player.Name);
        }
    }

    /// <summary>
    /// Picks at most one medal, in order of precedence: tournament leader, then nemesis, then
    /// killing spree. If none applies, the icon is hidden.
    /// </summary>
    private void SetIcon(Player player) {
        if (player.IsTournamentLeader()) {
            specialIcon.enabled = true;
            specialIcon.sprite = topGunIcon;
            return;
        }
        if (player.Nemesis) {
            specialIcon.enabled = true;
            specialIcon.sprite = nemesisIcon;
            return;
        }
        if (player.HasTournamentIndicator(TournamentIndicator.KillingSpree)) {
            specialIcon.enabled = true;
            specialIcon.sprite = aceIcon;
            return;
        }

        specialIcon.enabled = false;
    }

    private void SetTextColor(Color color) {
        positionLabel.color = killsDeathsLabel.color = pointsLabel.color = playerNameLabel.color = color;
    }
}
