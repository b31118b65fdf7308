using System.Collections.Generic;

// The character services the server last offered, for the character menu's dialogs.
public class CharacterServiceDataProvider : IDataProvider
{
    public const string NAME = "CharacterServiceDataProvider";

    public List<CharacterService> CharacterServices { get; set; }
}
