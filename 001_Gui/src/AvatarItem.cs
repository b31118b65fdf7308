/// <summary>
/// Byte-backed avatar part slots numbered implicitly from 0, so Race is 0, HumanGlasses is 5 and
/// CylonLegsSkin is 19.
/// </summary>
public enum AvatarItem : byte
{
    Race = 0,
    Sex,
    HumanHead,
    HumanFace,
    HumanHands,
	HumanGlasses,
    HumanHelmet,
    HumanHair,
    HumanHairColor,
    HumanSuit,
    HumanBeard,
    HumanBeardColor,
    CylonHead,
    CylonHeadSkin,
    CylonArms,
    CylonArmsSkin,
    CylonBody,
    CylonBodySkin,
    CylonLegs,
    CylonLegsSkin,
}
