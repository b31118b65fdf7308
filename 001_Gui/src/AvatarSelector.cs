using System.Collections.Generic;
using UnityEngine;

// Builds avatars and answers what the avatar catalogue (StaticCards.Avatar) offers for each
// property of a race and sex.
public static class AvatarSelector
{
    public static Avatar Create(string race, string sex)
    {
        return Create(race, sex, Vector3.zero, Quaternion.identity);
    }

    public static Avatar Create(string race, string sex, Vector3 position, Quaternion rotation)
    {
        return new Avatar(race, sex, position, rotation);
    }

    public static Avatar Create(AvatarItems description)
    {
        return Create(description, Vector3.zero, Quaternion.identity);
    }

    // Null for a description without race or sex.
    public static Avatar Create(AvatarItems description, Vector3 position, Quaternion rotation)
    {
        string race = description.GetItem(AvatarItem.Race);
        string sex = description.GetItem(AvatarItem.Sex);
        if (race.Length == 0 || sex.Length == 0)
        {
            return null;
        }
        Avatar avatar = Create(race, sex, position, rotation);
        avatar.Lock();
        foreach (KeyValuePair<AvatarItem, string> item in AvatarDescription.PropertiesOf(race))
        {
            string value = description.GetItem(item.Key);
            if (value.Length > 0)
            {
                avatar.SetProperty(item.Value, value);
            }
        }
        avatar.Unlock();
        return avatar;
    }

    // Gives every item that has no value yet the catalogue's first choice, then applies the whole
    // set again, so only the chosen parts of the model stay visible.
    public static void ClearAvatar(Avatar avatar)
    {
        avatar.Lock();
        foreach (string item in AvatarInfo.GetItemsOfRace(avatar.Race))
        {
            string value = avatar.GetProperty(item);
            avatar.SetProperty(item, value.Length > 0 ? value : GetProperty(avatar.Race, avatar.Sex, item, string.Empty, 0));
        }
        avatar.Unlock();
    }

    public static int GetPropertyCount(string race, string sex, string property)
    {
        AvatarIndex index = Find(race, sex, property, null);
        return index != null ? index.Values.Count : 0;
    }

    // The choice at position index; a material's choices are those for the item value key.
    // Empty when the catalogue has none.
    public static string GetProperty(string race, string sex, string property, string key, int index)
    {
        AvatarIndex found = Find(race, sex, property, key);
        if (found == null || found.Values.Count == 0)
        {
            return string.Empty;
        }
        return found.Values[Mathf.Clamp(index, 0, found.Values.Count - 1)];
    }

    // The position of value among the property's choices; 0 when it is not one of them.
    public static int GetPropertyIndex(string race, string sex, string property, string value)
    {
        foreach (AvatarIndex index in Indexes)
        {
            if (index.Race == race && index.Sex == sex && index.Property == property)
            {
                int position = index.Values.IndexOf(value);
                if (position >= 0)
                {
                    return position;
                }
            }
        }
        return 0;
    }

    // The first choice of every item, material and texture of the faction's default body.
    public static AvatarDescription GetDefault(Faction faction)
    {
        string race = faction == Faction.Cylon ? "cylon" : "human";
        string sex = AvatarInfo.GetSexesOfRace(race)[faction == Faction.Cylon ? 0 : 1];
        var description = new AvatarDescription();
        description.SetItem(AvatarItem.Race, race);
        description.SetItem(AvatarItem.Sex, sex);
        foreach (KeyValuePair<AvatarItem, string> item in AvatarDescription.PropertiesOf(race))
        {
            string key = string.Empty;
            if (AvatarInfo.IsMaterial(race, item.Value))
            {
                key = GetProperty(race, sex, AvatarInfo.GetItemFromMaterial(item.Value), string.Empty, 0);
            }
            description.SetItem(item.Key, GetProperty(race, sex, item.Value, key, 0));
        }
        return description;
    }

    // None until the catalogue card's reply is read (the faction can come first).
    private static List<AvatarIndex> Indexes
    {
        get { return StaticCards.Avatar.AvatarIndexes ?? new List<AvatarIndex>(); }
    }

    // A null key matches any key.
    private static AvatarIndex Find(string race, string sex, string property, string key)
    {
        foreach (AvatarIndex index in Indexes)
        {
            if (index.Race == race && index.Sex == sex && index.Property == property && (key == null || index.Key == key))
            {
                return index;
            }
        }
        return null;
    }
}
