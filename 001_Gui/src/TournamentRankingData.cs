/*
 * Holds one player's tournament standing, read from the protocol or built directly, and defines
 * the sort order used by the ranking table. Merge refreshes the stats of an existing entry but
 * keeps its identity.
 */
using System;

    public class TournamentRankingData : IComparable<TournamentRankingData> , IProtocolRead{
        /// <summary>
        /// Score differences up to this size count as ties, so 10 and 10.00005 fall through to the
        /// kills comparison.
        /// </summary>
        private const float TOLERANCE = .0001f;

        public TournamentRankingData(uint playerId, uint joinRank, float score, uint kills, uint deaths) {
            PlayerId = playerId;
            JoinRank = joinRank;
            Score = score;
            Kills = kills;
            Deaths = deaths;
            Player = Game.Players.GetPlayer(playerId);
        }

        public TournamentRankingData() {
        }

        public uint PlayerId {
            get;
            private set;
        }

        public Player Player {
            get;
            private set;
        }

        public uint JoinRank {
            get;
            private set;
        }

        public float Score {
            get;
            private set;
        }

        public uint Kills {
            get;
            private set;
        }

        public uint Deaths {
            get;
            private set;
        }

        /// <summary>
        /// Sorts best first: higher score, then more kills, then fewer deaths, then higher
        /// JoinRank.
        /// </summary>
        public int CompareTo(TournamentRankingData other) {
            if (Math.Abs(Score - other.Score) > TOLERANCE) {
                return other.Score.CompareTo(Score);
            }
            if (Kills != other.Kills) {
                return other.Kills.CompareTo(Kills);
            }
            if (Deaths != other.Deaths) {
                return Deaths.CompareTo(other.Deaths);
            }
            return other.JoinRank.CompareTo(JoinRank);
        }

        /// <summary>
        /// Copies only the stats; PlayerId, JoinRank and Player keep their existing values.
        /// </summary>
        public void Merge(TournamentRankingData other) {
            Score = other.Score;
            Kills = other.Kills;
            Deaths = other.Deaths;
        }

        public void Read(BgoProtocolReader br) {
            // Reads the fields in this fixed order; reordering them would misread the record.
            PlayerId = br.ReadUInt32();
            JoinRank = br.ReadUInt32();
            Score = br.ReadSingle();
            Kills = br.ReadUInt32();
            Deaths = br.ReadUInt32();
            Player = Game.Players.GetPlayer(PlayerId);
            // Requests tournament indicator info, which RankingEntryWidget checks for the
            // killing-spree medal.
            Player.Request(Player.InfoType.TournamentIndicator);
        }

        public override string ToString() {
            return string.Format("PlayerId: {0}, JoinRank: {1}, Score: {2}, Kills: {3}, Deaths: {4}", PlayerId, JoinRank, Score, Kills, Deaths);
        }
    }
