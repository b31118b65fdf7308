using Xunit;

namespace Tests.Player
{
    [Collection("Cards")]
    public class PlayerSkillTests
    {
        // The Skills reply as the server writes it: whether a skill is training (then its seconds
        // left and the skill), then the learned skills (server id, card GUID each).
        private static void ReceiveSkills(bool training)
        {
            BgoProtocolWriter reply = new BgoProtocolWriter();
            reply.Write(training);
            if (training)
            {
                reply.Write(600f);
                reply.Write((ushort)2);
                reply.Write(900302u);
            }
            reply.Write((ushort)1);
            reply.Write((ushort)1);
            reply.Write(900301u);
            byte[] bytes = reply.GetBytes();
            new PlayerProtocol().ParseMessage((ushort)PlayerProtocol.Reply.Skills, new BgoProtocolReader(bytes, 0, bytes.Length));
        }

        // Learn is offered only when no skill trains and the free experience covers the next
        // level's cost.
        [Fact]
        public void TheNextLevelIsAvailableOnlyWithoutTrainingAndWithTheExperienceForIt()
        {
            Game.Create();
            SkillCard first = (SkillCard)Game.Catalogue.FetchCard(900301u, CardView.Skill);
            first.NextCard = (SkillCard)Game.Catalogue.FetchCard(900311u, CardView.Skill);
            first.NextCard.Cost = 100;
            Game.Me.Experience = 250;
            Game.Me.SpentExperience = 100;

            ReceiveSkills(false);
            Assert.True(Game.Me.SkillBook[0].IsAvailable);

            Game.Me.SpentExperience = 151;
            Assert.False(Game.Me.SkillBook[0].IsAvailable);

            Game.Me.SpentExperience = 100;
            ReceiveSkills(true);
            Assert.Equal(900301u, Game.Me.SkillBook[0].Card.CardGUID);
            Assert.False(Game.Me.SkillBook[0].IsAvailable);
            Game.Me.SkillBook._Clear();
        }
    }
}
