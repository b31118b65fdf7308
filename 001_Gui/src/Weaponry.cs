/*
 * Fires visual weapon effects from a ship's mount points. Each call to Fire decides whether to
 * show the shot, based on the LOD level, the target's distance to the main camera and whether this
 * ship is the player's carrier. On the first fire at a mount point it builds the effect objects,
 * caches them under that point's hash and reuses them afterwards. CreateWeapon picks a resource
 * path from effect type, faction and tier, instantiates it and mounts it. Awake must have run, and
 * OnSpaceObjectInjected must have set ship, before weapons are created.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weaponry : MultiLODListener
{
    /// <summary>
    /// Distance from camera to target under which gun effects still fire at coarse LOD levels. It
    /// is squared once in Awake, so changing it later has no effect.
    /// </summary>
    public float TargetLimit;
    public GunSoundPlayer GunSoundPlayer;
    public GunSoundPlayer MachineGunSoundPlayer;
    private Ship ship;
    private Transform mainCamera;
    private float sqrTargetLimit;
    /// <summary>
    /// One list of effect objects per mount point hash. A list is empty when the mount point lookup
    /// failed, and this class never rebuilds an entry.
    /// </summary>
    private readonly Dictionary<ushort, List<Weapon>> weaponCache = new Dictionary<ushort, List<Weapon>>();
    private bool playerCommandsCarrier;
    /// <summary>
    /// Highest LOD level at which flak-type effects trigger and at which flak counts as high
    /// quality.
    /// </summary>
    private int flakLOD = 1;

    protected override void Awake()
    {
        base.Awake();

        mainCamera = Camera.main.transform;
        sqrTargetLimit = TargetLimit*TargetLimit;
    }

    protected override void OnSpaceObjectInjected()
    {
        base.OnSpaceObjectInjected();

        ship = SpaceObject as Ship;
    }

    /// <summary>
    /// Missiles pass no target; the launcher check in Fire does not need one.
    /// </summary>
    public void FireMissile(ushort objectPointHash)
    {
        Fire(null, objectPointHash, WeaponFxType.MissileLauncher);
    }

    public void Fire(SpaceObject target, ushort objectPointHash, WeaponFxType weaponFxType)
    {
        if (SpaceObject != null)
        {
            bool trigger = false;

            // Stored in a field so that TriggerWeapons, called below, sees the same value.
            playerCommandsCarrier = PlayerCommandsCarrier();

            switch (weaponFxType)
            {
                case WeaponFxType.Gun:
                case WeaponFxType.MachineGun:
                case WeaponFxType.Flechete:
                case WeaponFxType.Railgun:
                    bool highQualityLimit = false;

                    if (target != null && mainCamera != null)
                    {
                        if ((target.Position - mainCamera.position).sqrMagnitude < sqrTargetLimit)
                        {
                            highQualityLimit = true;
                        }
                    }

                    // Guns show at LOD 0 or 1, when the target is nearer the camera than
                    // TargetLimit, or for the player's carrier. With TargetLimit 100 the squared
                    // limit is 10000, so a target 80 away (6400) still fires at level 3.
                    trigger = Level <= 1 || highQualityLimit || playerCommandsCarrier;
                    break;

                case WeaponFxType.MissileLauncher:
                    // Missile launchers show only at LOD 0 or for the player's carrier.
                    trigger = Level == 0 || playerCommandsCarrier;
                    break;

                case WeaponFxType.PointDefence:
                case WeaponFxType.Flak:
                case WeaponFxType.Shrapnel:
                case WeaponFxType.SpotFlak:
                case WeaponFxType.AoEFlak:
                    trigger = Level <= flakLOD || playerCommandsCarrier;
                    break;
            }

            // Effect types not handled above leave trigger false, so nothing fires.
            if (trigger)
            {
                // The first fire at a hash decides the effect type built there; later fires at
                // that hash reuse those objects whatever type they pass.
                if (!weaponCache.ContainsKey(objectPointHash))
                {
                    CreateAndCacheWeapon(objectPointHash, weaponFxType);
                }

                TriggerWeapons(weaponCache[objectPointHash], target, weaponFxType);
            }

        }
    }

    private void TriggerWeapons(List<Weapon> weapons, SpaceObject target, WeaponFxType weaponFxType)
    {
        foreach (Weapon weapon in weapons)
        {
            // Flak quality depends only on the LOD level being at most flakLOD; every other type
            // is high quality at LOD 0 or for the player's carrier.
            weapon.HighQuality = weaponFxType == WeaponFxType.Flak ? Level <= flakLOD : Level == 0 || playerCommandsCarrier;
            weapon.Fire(target);
        }
    }

    private void CreateAndCacheWeapon(ushort objectPointHash, WeaponFxType weaponFxType)
    {

        // Fire only calls this after finding no entry; if one exists anyway, this guard logs and
        // leaves it in place.
        if (weaponCache.ContainsKey(objectPointHash))
        {
            Debug.LogError("Weapon of another type has been already instantiated at this spot: " + objectPointHash);
            return;
        }

        List<Weapon> weapons = new List<Weapon>();

        var fixingSpot = ship.GetObjectPoint(objectPointHash) as FixingSpot;

        if (fixingSpot != null)
        {
            // A mount with no children gets one weapon on the mount itself, with location id 0.
            // Otherwise each child gets its own weapon, using the child index as its location id,
            // so a mount with three children yields ids 0, 1 and 2.
            if (fixingSpot.Transform.childCount == 0)
            {
                Weapon weapon = CreateWeapon(weaponFxType, fixingSpot.Transform);

            weapons.Add(weapon);
                if (weapon == null)
                {
                    Debug.LogError("Weapon was not found and could not be instantiated");
                }
            }
            else
            {
                for (int index = 0; index < fixingSpot.Transform.childCount; index++)
                {
                    Transform weaponSlot = fixingSpot.Transform.GetChild(index);
                    Weapon weapon = CreateWeapon(weaponFxType, weaponSlot, index);
                    weapons.Add(weapon);

                    if (weapon == null)
                    {
                        Debug.LogError("Weapon was not found and could not be instantiated");
                    }
                }
            }
        }

        // Added even when the fixing spot lookup failed, leaving an empty list so later fires at
        // this hash do nothing.
        weaponCache.Add(objectPointHash, weapons);
    }

    private bool PlayerCommandsCarrier()
    {
        bool playerCommandsCarrier = false;

        if (SpaceLevel.GetLevel() != null && ship != null)
        {
            // True only for the player's own ship when its light card marks it as a carrier; false
            // whenever the level or ship is missing.
            if (ship == SpaceLevel.GetLevel().GetPlayerShip() && ship.ShipCardLight != null && ship.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
            {
                playerCommandsCarrier = true;
            }
        }

        return playerCommandsCarrier;
    }


	/// <summary>
	/// Chooses a prefab path from effect type, then faction, then ship tier, and loads it with
	/// Resources.Load. It instantiates the prefab, mounts it at weaponLocation and, for burst guns,
	/// assigns the matching sound player. A load that finds nothing is logged and returns null.
	/// </summary>
	public Weapon CreateWeapon(WeaponFxType weaponFxType, Transform weaponLocation, int weaponLocationId = 0)
	{
		string resource = null;
		
		switch (weaponFxType) {
		case WeaponFxType.Gun:
			// Guns use one prefab per tier from 1 to 4 for Colonial and Cylon; Ancient tiers 3 and
			// 4 share the large gun.
			switch (ship.Faction) {
			case Faction.Colonial:
				switch (ship.ShipCardLight.Tier) {
				case 1:
                        resource = "Fx/Guns/ColonialSmallGun";
                        break;
				case 2:
                        resource = "Fx/Guns/ColonialMediumGun";
                        break;
				case 3:
                        resource = "Fx/Guns/ColonialLargeGun";
                        break;
				case 4:
                        resource = "Fx/Guns/ColonialXLargeGun";
                        break;
				}
				break;
			case Faction.Cylon:
				switch (ship.ShipCardLight.Tier) {
				case 1:
                        resource = "Fx/Guns/CylonSmallGun";
                        break;
				case 2:
                        resource = "Fx/Guns/CylonMediumGun";
                        break;
				case 3:
                    resource = "Fx/Guns/CylonLargeGun";
                        break;
				case 4:
                    resource = "Fx/Guns/CylonXLargeGun";
                        break;
				}
				break;
			case Faction.Ancient:
				switch (ship.ShipCardLight.Tier) {
				case 1:
                    resource = "Fx/Guns/AncientSmallGun";
                        break;
				case 2:
                    resource = "Fx/Guns/AncientMediumGun";
                        break;
				case 3:
				case 4:
                    resource = "Fx/Guns/AncientLargeGun";
                        break;
				}
				break;
			}
			break;
			
		// Missile launchers have small, medium and large prefabs, and tiers 3 and 4 share the
		// large one in every faction.
		case WeaponFxType.MissileLauncher:
			switch (ship.Faction) {
			case Faction.Colonial:
				switch (ship.ShipCardLight.Tier) {
				case 1:
                    resource = "Fx/MissileLauncher/ColonialSmallMissileLauncher";
                        break;
				case 2:
                    resource = "Fx/MissileLauncher/ColonialMediumMissileLauncher";
		                break;
				case 3:
				case 4:
                    resource = "Fx/MissileLauncher/ColonialLargeMissileLauncher";
		                break;
				}
				break;
			case Faction.Cylon:
				switch (ship.ShipCardLight.Tier) {
				case 1:
                    resource = "Fx/MissileLauncher/CylonSmallMissileLauncher";
                		break;
				case 2:
                    resource = "Fx/MissileLauncher/CylonMediumMissileLauncher";
                		break;
				case 3:
				case 4:
                    resource = "Fx/MissileLauncher/CylonLargeMissileLauncher";
                		break;
				}
				break;
			case Faction.Ancient:
				switch (ship.ShipCardLight.Tier) {
				case 1:
                    resource = "Fx/MissileLauncher/AncientSmallMissileLauncher";
		                break;
				case 2:
                    resource = "Fx/MissileLauncher/AncientMediumMissileLauncher";
                		break;
				case 3:
				case 4:
                    resource = "Fx/MissileLauncher/AncientLargeMissileLauncher";
                		break;
				}
				break;
			}
			break;
			
		// Point defence has a separate tier-4 prefab, split into mothership and non-mothership for
		// Colonial and Cylon; all other tiers share the faction's default.
		case WeaponFxType.PointDefence:
			switch (ship.Faction) {
			case Faction.Colonial:
				switch (ship.ShipCardLight.Tier) {
				case 4: 
					if (ship.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Mothership) {
                            resource = "Fx/PointDefence/ColonialMothershipPointDefence";
						} else {
                            resource = "Fx/PointDefence/ColonialXLargePointDefence";
						}
						break;
				default:
                        resource = "Fx/PointDefence/ColonialPointDefence";
						break;
				}
				break;
			case Faction.Cylon:
				switch (ship.ShipCardLight.Tier) {
				case 4: 
					if (ship.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Mothership) {
                            resource = "Fx/PointDefence/CylonMothershipPointDefence";
						} else {
                            resource = "Fx/PointDefence/CylonXLargePointDefence";
						}
						break;
				default:
                        resource = "Fx/PointDefence/CylonPointDefence";
						break;
				}
				break;
			case Faction.Ancient:
				switch (ship.ShipCardLight.Tier) {
				case 4: 
                            resource = "Fx/PointDefence/AncientXLargePointDefence";
						break;
				default:
                        resource = "Fx/PointDefence/AncientPointDefence";
						break;
				}
				break;
			}
			break;
			
		// Flak variants depend on faction only.
		case WeaponFxType.Flak:
			switch (ship.Faction) {
			case Faction.Colonial:
                    resource = "Fx/Flak/ColonialFlak";
  				break;
			case Faction.Cylon:
                    resource = "Fx/Flak/CylonFlak";
  				break;
			case Faction.Ancient:
                    resource = "Fx/Flak/AncientFlak";
  				break;
			}
			break;
			
		case WeaponFxType.SpotFlak:
			switch (ship.Faction) {
			case Faction.Colonial:
                    resource = "Fx/Flak/ColonialSpotFlak";
                  		break;
			case Faction.Cylon:
                    resource = "Fx/Flak/CylonSpotFlak";
                  		break;
			case Faction.Ancient:
                    resource = "Fx/Flak/AncientSpotFlak";
                  		break;
			}
			break;
			
		case WeaponFxType.AoEFlak:
			switch (ship.Faction) {
			case Faction.Colonial:
                    resource = "Fx/Flak/ColonialAoeFlak";
                  		break;
			case Faction.Cylon:
                    resource = "Fx/Flak/CylonAoeFlak";
                  		break;
			case Faction.Ancient:
                    resource = "Fx/Flak/AncientAoeFlak";
                  		break;
			}
			break;

		// Shrapnel uses one prefab for every faction.
		case WeaponFxType.Shrapnel:
                resource = "Fx/Guns/ShrapnelGun";
			break;
			
		// Machine guns and flechette cannons fall back to the Cylon prefab for any faction other
		// than Colonial.
		case WeaponFxType.MachineGun:
			switch (ship.Faction) {
			case Faction.Colonial:
                    resource = "Fx/Guns/ColonialSmallMachineGun";
				break;
			case Faction.Cylon:
            default:
                    resource = "Fx/Guns/CylonSmallMachineGun";
				break;
			}
			break;
			
		case WeaponFxType.Flechete:
			switch (ship.Faction) {
			case Faction.Colonial:
                    resource = "Fx/Guns/ColonialSmallFlechetteCannon";
				break;
			case Faction.Cylon:
            default:
                    resource = "Fx/Guns/CylonSmallFlechetteCannon";
				break;
			}
			break;
			
		// Railguns use the small prefab for tiers 1 and 2 and the extra-large one for tiers 3 and
		// 4; factions other than Colonial and Cylon always get the Cylon small railgun.
		case WeaponFxType.Railgun:
			switch (ship.Faction) {
			case Faction.Colonial:
				switch (ship.ShipCardLight.Tier) {
				case 1:
				case 2:
                            resource = "Fx/Guns/ColonialSmallRailgun";
						break;
				case 3: 
				case 4: 
					resource = "Fx/Guns/ColonialXLargeRailgun";
						break;
				}
				break;
			case Faction.Cylon:
				switch (ship.ShipCardLight.Tier) {
				case 1:
				case 2:
                            resource = "Fx/Guns/CylonSmallRailgun";
					break;
				case 3:
				case 4:
                            resource = "Fx/Guns/CylonXLargeRailgun";
					break;
				}
				break;
			default:
                        resource = "Fx/Guns/CylonSmallRailgun";
				break;
			}
			break;
		}
		
		var WeaponResource = Resources.Load(resource) as GameObject;
		Weapon weapon = null;
		
		if (WeaponResource != null) {
			GameObject weaponGO = Instantiate(WeaponResource);
			weapon = weaponGO.GetComponent<Weapon>();
			// Copies the prefab's name so the instance loses the clone suffix that Instantiate
			// adds.
			weapon.name = WeaponResource.name;
                // The location id is the child index passed by CreateAndCacheWeapon, or 0 for a
                // mount without children.
                weapon.WeaponLocationId = (WeaponLocationId)weaponLocationId;

                MountWeaponAtTransform(weapon, weaponLocation);

                if (weapon is BurstGun)
                {
                    var burstGun = weapon as BurstGun;

                    // Machine-gun bursts get MachineGunSoundPlayer; standard and any other burst
                    // type get GunSoundPlayer.
                    switch (burstGun.BurstGunType)
                    {
                        case BurstGunType.MachineGun:
                            (weapon as BurstGun).GunSoundPlayer = MachineGunSoundPlayer;
                            break;
                        case BurstGunType.Standard:
                        default:
                            (weapon as BurstGun).GunSoundPlayer = GunSoundPlayer;
                            break;
                    }
                }
		} else {
			Debug.LogError ("Weapon resource " + resource + " was not found");
		}

		return weapon;
	}
	
	/// <summary>
	/// Parents the weapon to the mount and resets its local pose, so it sits at the mount's
	/// position and rotation and at the mount's scale.
	/// </summary>
	private void MountWeaponAtTransform (Weapon weapon, Transform weaponTargetTransform) {
            weapon.transform.parent = weaponTargetTransform;
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.localRotation = Quaternion.identity;
            weapon.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// Default LevelLimits for the component: two entries, both zero.
    /// </summary>
    protected override void Reset()
    {
        LevelLimits = new[]{0f, 0f};
    }
}
