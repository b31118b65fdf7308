using System.IO;
using UnityEngine;
using Xunit;

public class CargoObjectTests
{
    // A cargo point read from the server's description (base fields, position, rotation,
    // interaction, range) is reported to CargoMediator, which goes to make the cargo counter; the
    // counter's view is an engine asset (prefab) this build does not have, so that is where it
    // stops.
    [Fact]
    public void ACargoPointSeenReachesCargoMediator()
    {
        Game.Create();
        SpaceLevel level = new GameObject("SpaceLevel").AddComponent<SpaceLevel>();
        // The sector card names the regulation card every space object reads from the level.
        level.Card.regulationCard = (RegulationCard)Game.Catalogue.FetchCard(900401u, CardView.Regulation);
        BgoProtocolWriter description = new BgoProtocolWriter();
        description.Write((byte)0);
        description.Write(0u);
        description.Write(0u);
        foreach (float value in new[] { 1f, 2f, 3f, 0f, 0f, 0f, 1f })
        {
            description.Write(value);
        }
        description.Write((byte)CargoObject.Interaction.Pickup);
        description.Write(40f);
        byte[] bytes = description.GetBytes();

        TextWriter console = System.Console.Error;
        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        CargoObject cargo;
        try
        {
            cargo = (CargoObject)level.GetObjectRegistry().CreateSpaceObject((uint)SpaceEntityType.CargoObject | 5u, new BgoProtocolReader(bytes, 0, bytes.Length));
        }
        finally
        {
            System.Console.SetError(console);
            Object.DestroyImmediate(level.gameObject);
        }

        Assert.Equal(40f, cargo.Range);
        Assert.Contains("CargoMediator failed on CargoObjectSighted", errors.ToString());
        Assert.Contains("CargoMediator.CreateView", errors.ToString());
    }
}
