/// <summary>
/// Card holding four banner strings, read in the fixed order artwork path, description, footer
/// text, then title.
/// </summary>
public class BannerCard : Card {
    public string ArtworkPath;
    public string Description;
    public string FooterText;
    public string Title;

    public BannerCard(uint cardGUID) : base(cardGUID) {
    }

    public override void Read(BgoProtocolReader r)
    {
        ArtworkPath = r.ReadString();
        Description = r.ReadString();
        FooterText = r.ReadString();
        Title = r.ReadString();
    }
}
