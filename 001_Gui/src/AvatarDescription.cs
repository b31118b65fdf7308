using System.Collections.Generic;

// An avatar's look as the server stores it: the value chosen for each avatar item.
public class AvatarDescription : AvatarItems, IProtocolRead, IProtocolWrite
{
    // The avatar property each item sets; race and sex choose the model instead.
    private static readonly Dictionary<AvatarItem, string> properties = new Dictionary<AvatarItem, string>
    {
        { AvatarItem.HumanHead, "head" },
        { AvatarItem.HumanFace, AvatarInfo.GetTextureFromItem("faces") },
        { AvatarItem.HumanHands, AvatarInfo.GetTextureFromItem("hands") },
        { AvatarItem.HumanGlasses, "glasses" },
        { AvatarItem.HumanHelmet, "helmet" },
        { AvatarItem.HumanHair, "hair" },
        { AvatarItem.HumanHairColor, AvatarInfo.GetMaterialFromItem("hair") },
        { AvatarItem.HumanSuit, "suit" },
        { AvatarItem.HumanBeard, "beard" },
        { AvatarItem.HumanBeardColor, AvatarInfo.GetMaterialFromItem("beard") },
        { AvatarItem.CylonHead, "head" },
        { AvatarItem.CylonHeadSkin, AvatarInfo.GetMaterialFromItem("head") },
        { AvatarItem.CylonArms, "arms" },
        { AvatarItem.CylonArmsSkin, AvatarInfo.GetMaterialFromItem("arms") },
        { AvatarItem.CylonBody, "body" },
        { AvatarItem.CylonBodySkin, AvatarInfo.GetMaterialFromItem("body") },
        { AvatarItem.CylonLegs, "legs" },
        { AvatarItem.CylonLegsSkin, AvatarInfo.GetMaterialFromItem("legs") },
    };

    public bool IsEmpty
    {
        get { return items.Count == 0; }
    }

    // The items of a race, each with the avatar property it sets.
    public static IEnumerable<KeyValuePair<AvatarItem, string>> PropertiesOf(string race)
    {
        string prefix = race == "cylon" ? "Cylon" : "Human";
        foreach (KeyValuePair<AvatarItem, string> property in properties)
        {
            if (property.Key.ToString().StartsWith(prefix))
            {
                yield return property;
            }
        }
    }

    public void SetItem(AvatarItem item, string value)
    {
        items[item] = value;
    }

    // A count (byte), then per item its id (byte) and value.
    public void Read(BgoProtocolReader r)
    {
        items.Clear();
        int count = r.ReadByte();
        for (int i = 0; i < count; i++)
        {
            AvatarItem item = (AvatarItem)r.ReadByte();
            items[item] = r.ReadString();
        }
    }

    public void Write(BgoProtocolWriter w)
    {
        w.Write((byte)items.Count);
        foreach (KeyValuePair<AvatarItem, string> item in items)
        {
            w.Write((byte)item.Key);
            w.Write(item.Value);
        }
    }
}
