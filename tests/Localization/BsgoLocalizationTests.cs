/*
 * Checks that %$key% tokens are replaced from the English language file while unknown tokens stay
 * as written, that arguments fill a message's blanks, and that Tools.ParseMessage fills player
 * placeholders from Me.
 */
using Gui;
using Xunit;

namespace Tests.Localization
{
    public class BsgoLocalizationTests
    {
        [Fact]
        public void KeysResolveFromTheLanguageFileAndUnknownKeysShowAsWritten()
        {
            new BsgoLocalization().InitLanguage("en");

            Assert.Equal("Cancel", BsgoLocalization.Get("%$bgo.common.cancel%"));
            // Only the known token is replaced; the unknown one keeps its percent signs and key.
            Assert.Equal("OK / %$bgo.no.such_key%", BsgoLocalization.Get("%$bgo.common.ok% / %$bgo.no.such_key%"));
            Assert.Equal("Ann has left the game.", BsgoLocalization.Get("%$bgo.chat.message_friend_left%", "Ann"));
        }

        [Fact]
        public void TheRankPlaceholderShowsThePlayersRankAndNotItsName()
        {
            Game.Create();
            Game.Me.Faction = Faction.Colonial;
            Game.Me.Level = 5;
            Game.Me.Name = "Recruit";

            // The expected rank comes from the colonial rank key at level 5, so the name set on Me
            // cannot pass for it.
            Assert.Equal(BsgoLocalization.GetForLevel("bgo.common.rank.colonial", 5) + " / Recruit", Tools.ParseMessage("%Rank% / %Name%"));
        }

        [Fact]
        public void TryGetTranslationTakesTheTokenAndFailsForAnUnknownKey()
        {
            BsgoLocalization localization = new BsgoLocalization();
            string text;

            Assert.True(localization.TryGetTranslation("%$bgo.common.ok%", out text));
            Assert.Equal("OK", text);
            Assert.False(localization.TryGetTranslation("%$bgo.no.such_key%", out text));
        }
    }
}
