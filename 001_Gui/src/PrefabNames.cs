using System;
using System.ComponentModel;
using System.Reflection;

// The prefab of a ship or decoration type is named in the Description attribute of its enum value.
public static class PrefabNames
{
    public static string GetShipPrefabName(ShipType shipType)
    {
        return GetPrefabName(shipType);
    }

    public static string GetDecorationPrefabName(DecorationType decorationType)
    {
        return GetPrefabName(decorationType);
    }

    private static string GetPrefabName(Enum value)
    {
        FieldInfo field = value.GetType().GetField(value.ToString());
        DescriptionAttribute description = field != null ? (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) : null;
        if (description == null)
        {
            throw new ArgumentException("No prefab is named for " + value.GetType().Name + "." + value);
        }
        return description.Description;
    }
}
