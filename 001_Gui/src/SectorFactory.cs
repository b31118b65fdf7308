/// <summary>
/// Turns a server object ID into the client SpaceObject subclass for its entity type, which is
/// taken from the ID's high bits.
/// </summary>
public class SectorFactory
{ 
	public static SpaceObject CreateSpaceObject(uint serverID)
    {
        // The mask keeps bits 24 to 28 only. For example, 0x0E000123 masks to 0x0E000000, and the
        // low 24 bits never affect the type.
        var spaceEntityType = (SpaceEntityType) (serverID & 0x1F000000u);
        SpaceObject spaceObject;
		
        switch (spaceEntityType)
        {
            case SpaceEntityType.Asteroid:       spaceObject = new Asteroid(serverID); break;
            case SpaceEntityType.Planetoid: spaceObject = new Planetoid(serverID); break;

            case SpaceEntityType.MiningShip:     spaceObject = new MiningShip(serverID); break;
            case SpaceEntityType.BotFighter:     spaceObject = new FighterShip(serverID); break;
            case SpaceEntityType.AsteroidBot:    spaceObject = new AsteroidShip(serverID); break;
            case SpaceEntityType.Player:         spaceObject = new PlayerShip(serverID); break;
            case SpaceEntityType.Outpost:        spaceObject = new OutpostShip(serverID); break;
            case SpaceEntityType.Cruiser:        spaceObject = new CruiserShip(serverID); break;
            case SpaceEntityType.Missile:        spaceObject = new Missile(serverID); break;
            
            // All three mine kinds share the Mine class.
            case SpaceEntityType.Mine:           
            case SpaceEntityType.MineField:      
            case SpaceEntityType.SmartMine:      
                spaceObject = new Mine(serverID); 
                break;
            
            case SpaceEntityType.Debris:         spaceObject = new DebrisPile(serverID); break;
            case SpaceEntityType.CargoObject:    spaceObject = new CargoObject(serverID); break;
            case SpaceEntityType.Trigger:        spaceObject = new BsgoTrigger(serverID); break;
            case SpaceEntityType.Planet:         spaceObject = new Planet(serverID); break;
            case SpaceEntityType.Volume:         spaceObject = new EventVolume(serverID); break;
            case SpaceEntityType.JumpBeacon:     spaceObject = new JumpBeacon(serverID); break;
			case SpaceEntityType.SectorEvent: 	 spaceObject = new SectorEvent(serverID); break;
			case SpaceEntityType.WeaponPlatform: spaceObject = new WeaponPlatform(serverID); break;
            case SpaceEntityType.JumpTargetTransponder: spaceObject = new JumpTargetTransponder(serverID); break;
			case SpaceEntityType.Comet:          spaceObject = new Comet(serverID); break;
            case SpaceEntityType.CaptureTrigger: spaceObject = new CaptureTrigger(serverID); break;
            // An unmapped type throws rather than returning null. An enum value with no name
            // prints as its number in the message.
            default:
                throw new System.Exception("Unknown Sector Entity Type: " + spaceEntityType);
        }
		
        // Each constructor receives the full ID, not just the masked type.
        return spaceObject;
    }
}
