using UnityEngine;

// A sector's star on the galaxy map card: the sector's card and where the star is on the map.
public class MapStarDesc : IProtocolRead
{
    public SectorCard SectorCard { get; private set; }
    public Vector2 Position { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        SectorCard = (SectorCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Sector);
        Position = new Vector2(r.ReadSingle(), r.ReadSingle());
    }
}
