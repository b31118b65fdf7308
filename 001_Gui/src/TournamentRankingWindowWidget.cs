/*
 * Shows a tournament leaderboard in a fixed set of child row widgets. The first five rows show
 * ranks 1 to 5, and the sixth shows rank 6 or a gap label. The remaining rows show ranks from
 * Offset onward, and OwnRank sets Offset to seven places above the player. Entries from each
 * ShowRanking call are merged into a cache keyed by position, which is cleared when the window
 * closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentRankingWindowWidget : ContentWindowWidget
{
    public const ushort LIMIT = 14;
    public const ushort LEADING_POSITIONS = 5;

    [SerializeField]
    private UILabel headerRankLabel;

    [SerializeField]
    private UILabel headerNameLabel;

    [SerializeField]
    private UILabel headerScore;

    [SerializeField]
    private UILabel headerKillsLabel;

    [SerializeField]
    private UILabel gapLabel;

    [SerializeField]
    private Transform contentArea;

    private RankEntryWidget[] widgets;

    private readonly Dictionary<ushort, RankEntry> cachedRanks = new Dictionary<ushort, RankEntry>();

    public TournamentRankingWindowWidget()
    {
        type = WindowTypes.TournamentRanking;
        Offset = 1;
    }

    public ushort Offset
    {
        get;
        private set;
    }

    public ushort OwnRank
    {
        set
        {
            // The arithmetic runs in int, so it cannot underflow the ushort: OwnRank 20 gives
            // Offset 13, and OwnRank 3 gives -4, which clamps to 1.
            Offset = (ushort)Mathf.Max(value - 7, 1);
        }
    }

    private RankEntryWidget[] Widgets
    {
        get
        {
            return widgets ?? (widgets = contentArea.GetComponentsInChildren<RankEntryWidget>(true));
        }
    }

    public void ShowRanking(List<RankEntry> ranking)
    {
        foreach (RankEntry entry in ranking)
        {
            cachedRanks[entry.Index] = entry;
        }

        // 1 - 5 = Leading Positions
        // 6 = Gap Label
        ushort index = (ushort)Mathf.Max(Offset, LEADING_POSITIONS + 1 + 1);
        gapLabel.gameObject.SetActive(false);

        for (ushort counter = 0; counter < Widgets.Length; counter++)
        {
            // Counters 0 to 5 map to ranks 1 to 6. With 14 rows and Offset 13, rows 0 to 4 show
            // ranks 1 to 5, row 5 shows the gap, and rows 6 to 13 show ranks 13 to 20.
            ushort rank = (ushort)(counter <= LEADING_POSITIONS ? counter + 1u : index++);

            if (counter == LEADING_POSITIONS && Offset > LEADING_POSITIONS)
            {
                widgets[counter].gameObject.SetActive(false);
                gapLabel.gameObject.SetActive(true);
            }
            else
            {
                // A rank not yet cached hides its row.
                RankEntry rankEntry = cachedRanks.ContainsKey(rank) ? cachedRanks[rank] : null;

                if (rankEntry == null)
                {
                    widgets[counter].gameObject.SetActive(false);
                }
                else
                {
                    widgets[counter].gameObject.SetActive(true);
                    widgets[counter].SetData(rankEntry);
                    // Highlights the row whose player id matches the local player's server id.
                    widgets[counter].Colorize(Game.Me.ServerID == rankEntry.PlayerId);
                }
            }
        }
    }

    public override void OnWindowClose()
    {
        base.OnWindowClose();
        cachedRanks.Clear();
    }

    public override void ReloadLanguageData()
    {
        base.ReloadLanguageData();

        headerRankLabel.text = Gui.BsgoLocalization.Get("bgo.highscore.rank");
        headerNameLabel.text = Gui.BsgoLocalization.Get("bgo.highscore.name");
        headerScore.text = Gui.BsgoLocalization.Get("bgo.highscore.score");
        headerKillsLabel.text = Gui.BsgoLocalization.Get("bgo.highscore.kills_deaths");

        TitleBar.TitleLabel.text = Gui.BsgoLocalization.Get("bgo.highscore.group_tournament").ToUpperInvariant();
    }
}
