/// <summary>
/// The server's note that an ability slot's stats were checked again.
/// </summary>
public class AbilityValidationDesc : IProtocolRead
{
    public enum SlotCategoryType : byte
    {
        ship = 0,
        immutable = 1
    }

    public SlotCategoryType SlotCategory;
    public ushort SlotID;

    // Wire order: SlotCategory, SlotID.
    public void Read(BgoProtocolReader r)
    {
        SlotCategory = (SlotCategoryType)r.ReadByte();
        SlotID = r.ReadUInt16();
    }
}
