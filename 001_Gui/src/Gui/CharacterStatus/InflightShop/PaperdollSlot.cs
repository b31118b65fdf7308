namespace Gui.CharacterStatus.InflightShop
{
    public static class PaperdollSlot
    {
        // An empty slot shows the first letter of its type's name, e.g. "W" for a weapon slot.
        public static string GetEmptySlotFirstLetter(ShipSlotType slotType)
        {
            string name = Tools.EnumToString(slotType);
            return string.IsNullOrEmpty(name) ? string.Empty : name.Substring(0, 1).ToUpper();
        }
    }
}
