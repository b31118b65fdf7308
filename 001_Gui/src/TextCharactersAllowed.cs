// Flags of the character classes an input box accepts; Letters is set whenever UpperCase or
// LowerCase is.
[System.Flags]
public enum TextCharactersAllowed
{
    UpperCase = 1 << 0,
    LowerCase = 1 << 1,
    Letters = 1 << 2,
    Numbers = 1 << 3,
    Symbols = 1 << 4,
    ConcurrentSpaces = 1 << 5,
    Anything = UpperCase | LowerCase | Letters | Numbers | Symbols | ConcurrentSpaces,
}
