using System.Collections.Generic;

// The choices the avatar catalogue offers for one property of one race and sex, e.g. the hair
// models of human males. A material's choices depend on the item it goes on, named by Key; items
// and textures have an empty key.
public class AvatarIndex : IProtocolRead
{
    public string Race { get; private set; }

    public string Sex { get; private set; }

    public string Property { get; private set; }

    public string Key { get; private set; }

    public List<string> Values { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        Race = r.ReadString();
        Sex = r.ReadString();
        Property = r.ReadString();
        Key = r.ReadString();
        Values = new List<string>(r.ReadStringArray());
    }
}
