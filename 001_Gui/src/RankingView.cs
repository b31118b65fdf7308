/*
 * Displays the tournament ranking table, using a fixed set of row widgets found under
 * contentAnchor plus a separate row for the local player. Incoming lists are merged into a
 * per-player cache and a sorted list, then written into the rows. Enabling the object subscribes
 * to scoreboard updates and clears the cached data; disabling unsubscribes. The close button sends
 * the same toggle message that the mediator handles.
 */
using System.Collections.Generic;
using Gui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

    public class RankingView : MonoBehaviour {

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI rankHeaderLabel;
        public TextMeshProUGUI playerHeaderLabel;
        public TextMeshProUGUI scoreHeaderLabel;
        public TextMeshProUGUI killsDeathsHeaderLabel;
        public TextMeshProUGUI hintLabel;
        public Transform contentAnchor;
        public RankingEntryWidget myRank;
        public Button closeButton;

        /// <summary>
        /// Keyed by PlayerId and holding the same objects as rankings, so merging into a cached
        /// entry also updates the sorted list.
        /// </summary>
        private readonly Dictionary<uint, TournamentRankingData> cachedRankings = new Dictionary<uint, TournamentRankingData>();
        private readonly List<TournamentRankingData> rankings = new List<TournamentRankingData>();

        /// <summary>
        /// The row count is fixed by the children under contentAnchor. Players beyond that count
        /// appear only in myRank.
        /// </summary>
        private RankingEntryWidget[] widgets;

        /// <summary>
        /// Stays false until the first OnDisable, so the first enable and disable send no subscribe
        /// or unsubscribe.
        /// </summary>
        private bool init;

        private void Awake() {
            RankingEntryWidget.LoadIcons();
            widgets = contentAnchor.GetComponentsInChildren<RankingEntryWidget>();
            closeButton.onClick.AddListener(() => {
                FacadeFactory.GetInstance().SendMessage(Message.ToggleTournamentRanking);
            });
        }

        private void Start() {
            titleLabel.text = Gui.BsgoLocalization.Get("bgo.tournament.ranking.title");
            rankHeaderLabel.text = Gui.BsgoLocalization.Get("bgo.leaderboard.rank");
            playerHeaderLabel.text = Gui.BsgoLocalization.Get("bgo.leaderboard.player");
            scoreHeaderLabel.text = Gui.BsgoLocalization.Get("bgo.tournament.ranking.score");
            killsDeathsHeaderLabel.text = Gui.BsgoLocalization.Get("bgo.tournament.ranking.kills_deaths");
            hintLabel.text = Gui.BsgoLocalization.Get("bgo.tournament.ranking.quick_view_hint");
        }

        /// <summary>
        /// Known players get their stats overwritten and new players are appended. The whole list
        /// is then re-sorted with TournamentRankingData.CompareTo. A PlayerId repeated within one
        /// list is merged twice, and the later values win.
        /// </summary>
        private void MergeRankingData(List<TournamentRankingData> data) {
            for (int i = 0; i < data.Count; ++i) {
                TournamentRankingData current = data[i];
                TournamentRankingData datum;

                if (cachedRankings.TryGetValue(current.PlayerId, out datum)) {
                    datum.Merge(current);
                } else {
                    cachedRankings.Add(current.PlayerId, current);
                    rankings.Add(current);
                }
            }
            rankings.Sort();
        }

        public void UpdateRanking(List<TournamentRankingData> data) {
            MergeRankingData(data);
            for (int i = 0; i < widgets.Length; ++i) {
                RankingEntryWidget widget = widgets[i];
                if (i >= rankings.Count) {
                    widget.gameObject.SetActive(false);
                    continue;
                }
                TournamentRankingData rankingData = rankings[i];
                // Each row gets a highlight flag, so only the local player's row uses the
                // highlight background.
                widget.Display(rankingData, i, rankingData.PlayerId == Game.Me.ServerID);
                widget.gameObject.SetActive(true);
            }
            int p = rankings.FindIndex(rd => rd.PlayerId == Game.Me.ServerID);
            // No highlight argument is passed, so this row keeps its own background. If the player
            // is absent, p is -1 and the row shows placeholders.
            myRank.Display(p > -1 ? rankings[p] : null, p);
        }

        private void OnEnable() {
            if (init) {
                ZoneProtocol.GetProtocol().SubscribeScoreboard();
            }
            // Each time the view is shown, it starts from an empty cache and refills from the next
            // lists that arrive.
            rankings.Clear();
            cachedRankings.Clear();
        }

        private void OnDisable() {
            if (init) {
                ZoneProtocol.GetProtocol().UnsubscribeScoreboard();
            }
            init = true;
        }
    }
