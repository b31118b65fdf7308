// What an NPC dialog answer asks the room to open; the server sends it as a number.
public enum DialogAction
{
    OpenShop,
    OpenRepair,
    SelectShip,
    BuyShip,
    CustomizeShip,
    PlayWoF,
    OpenFriendInvite
}
