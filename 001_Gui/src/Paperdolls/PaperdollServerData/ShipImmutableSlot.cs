namespace Paperdolls.PaperdollServerData
{
    /// <summary>
    /// A slot every ship of a kind has and the player can't change (e.g. follow).
    /// </summary>
    public class ShipImmutableSlot : IProtocolRead
    {
        public ushort SlotId;
        public ShipAbstractAbility Ability;

        // Wire order: SlotId, the ability's GUID (0 = none).
        public void Read(BgoProtocolReader r)
        {
            SlotId = r.ReadUInt16();
            uint abilityGuid = r.ReadGUID();
            Ability = abilityGuid == 0 ? null : new ShipAbstractAbility(SlotId, (ShipAbilityCard)Game.Catalogue.FetchCard(abilityGuid, CardView.ShipAbility));
        }
    }
}
