/*
 * Builds the client's game-session requests to the server and routes the server's replies into the
 * space level, the user interface and the chat log. Most request methods send at once: each takes
 * a fresh writer from NewMessage, writes a UInt16 request code and then its arguments, and calls
 * SendMessage. Loot, target lock, mining, subscribe and unsubscribe, move info and slot casts work
 * differently. Those methods only record pending state in fields, and UpdateMessage later writes
 * that state as back-to-back records into one message and clears it. ParseMessage casts the
 * incoming message type to Reply and reads each reply's fields in the order they arrived. Both
 * directions depend on the numeric values of the Request and Reply enums matching the other side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pending-request fields persist between UpdateMessage calls, so the instance that queues requests
/// must be the same one that flushes them.
/// </summary>
public class GameProtocol : BgoProtocol
{
    /// <summary>
    /// Passes the Game protocol id to the base constructor; GetProtocol uses the same id to look
    /// this instance up in the protocol manager.
    /// </summary>
    public GameProtocol() : base(BgoProtocol.ProtocolID.Game)
    {
    }

    public static GameProtocol GetProtocol()
    {
        // The "as" cast yields null when the manager returns nothing or a protocol of another type
        // for the Game id, so callers get null rather than an exception.
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Game) as GameProtocol;
    }

    public void Quit()
    {
        // Every immediate request follows this pattern: a new writer, a UInt16 request code first,
        // then arguments in a fixed order, then SendMessage.
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.Quit);
        SendMessage(bw);
    }

    public void RequestAnchor(uint targetId)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.RequestAnchor);
        bw.Write(targetId);
        SendMessage(bw);
    }

    public void RequestUnanchor()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.RequestUnanchor);
        SendMessage(bw);
    }

    public void RequestLaunchStrikes()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.RequestLaunchStrikes);
        SendMessage(bw);
    }

    public void JumpIn()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.JumpIn);
        SendMessage(bw);
    }


    /// <summary>
    /// delay defaults to 0 and is written as a float after the object id in every case, so the
    /// message always has three fields even when the caller omits the delay.
    /// </summary>
    public void RequestDock(uint objectID, float delay = 0)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.Dock);
        bw.Write(objectID);
        bw.Write(delay);
        SendMessage(bw);
    }

    public void CancelDocking()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.CancelDocking);
        SendMessage(bw);
    }

    /// <summary>
    /// Запрос серверу - Начать очередь
    /// </summary>
    public void RequestAnsStartQueue(byte Boolean)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.AnsStartQueue);
        // The byte goes out unchanged; the AskStartQueue dialog in ParseMessage passes 1 when the
        // player presses OK and 0 for any other close action.
        bw.Write(Boolean);
        SendMessage(bw);
    }

    /// <summary>
    /// Запрос серверу - Подтверждение на прыжок
    /// </summary>
    public void RequestAnsJump(byte Boolean)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.AnsJump);
        // The AskJump dialog in ParseMessage calls this with 1 on OK and 0 otherwise, after
        // showing the jump countdown on OK.
        bw.Write(Boolean);
        SendMessage(bw);
    }

    /// <summary>
    /// Запрос серверу - Перейти в сектор
    /// </summary>
    public void RequestFTLJump(uint sectorID)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.Jump);
        bw.Write(sectorID);
        SendMessage(bw);
    }

    public void RequestGroupFTLJump(uint sectorID, List<Player> playersToJump, Request request)
    {
        // The request code comes from the caller rather than being fixed, so one layout serves any
        // code passed in: code, sector id, UInt16 player count, then each player's ServerID.
        // Example: two players give code, sectorID, 2, id1, id2.
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)request);
        bw.Write(sectorID);

        //список игроков в сообщении
        //сначала записывается длина, потом идут айдишники игроков
        bw.Write((UInt16)playersToJump.Count);
        // The count is cast to UInt16 before the loop, while the loop still writes one ServerID
        // per list entry.
        for (int i = 0; i < playersToJump.Count; i++)
            bw.Write(playersToJump[i].ServerID);

        SendMessage(bw);
    }

    public void RequestStopJump()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.StopJump);
        SendMessage(bw);
    }

    public void RequestStopGroupJump()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.StopGroupJump);
        SendMessage(bw);
    }

    /// <summary>
    /// These sets hold work queued between flushes. Being HashSets, they send an id queued twice
    /// before UpdateMessage only once. Their enumeration order is not tied to call order, so
    /// records of the same kind may go out in any order.
    /// </summary>
    HashSet<uint> requestWhoIs = new HashSet<uint>(); //idObject
    HashSet<uint> subscribeInfo = new HashSet<uint>(); //idObject
    HashSet<uint> unsubscribeInfo = new HashSet<uint>(); //idObject
    HashSet<uint> moveInfo = new HashSet<uint>(); //idObject
    /// <summary>
    /// CastDesc is a struct with default equality, which compares the ability id and the array
    /// reference. Two casts of the same ability with the same array instance merge into one entry,
    /// while equal contents in separate arrays stay as two.
    /// </summary>
    HashSet<CastDesc> castSlotAbilities = new HashSet<CastDesc>();
    HashSet<CastDesc> castImmutableSlotAbilities = new HashSet<CastDesc>();

    public void CastSlotAbility(ushort abilityId, uint[] targetIDs)
    {
        // Nothing is sent here; the description waits for UpdateMessage. targetIDs must be
        // non-null by then, because UpdateMessage reads its Length.
        var cd = new CastDesc();
        cd.AbilityID = abilityId;
        cd.TargetIDs = targetIDs;
        castSlotAbilities.Add(cd);
    }

    public void ToggleAbilityOn(ushort abilityId, uint[] targetIds)
    {
        // Unlike CastSlotAbility, this sends at once: code, ability id, UInt16 target count, then
        // each target id. targetIds must be non-null because its Length is read.
        var bw = NewMessage();
        bw.Write((UInt16)Request.ToggleAbilityOn);
        bw.Write(abilityId);
        bw.Write((UInt16)targetIds.Length);
        foreach (var id in targetIds)
            bw.Write(id);
        SendMessage(bw);
    }

    public void UpdateAbilityTargets(ushort abilityId, uint[] targetIds)
    {
        // Same wire layout as ToggleAbilityOn, differing only in the request code.
        var bw = NewMessage();
        bw.Write((UInt16)Request.UpdateAbilityTargets);
        bw.Write(abilityId);
        bw.Write((UInt16)targetIds.Length);
        foreach (var id in targetIds)
            bw.Write(id);
        SendMessage(bw);
    }

    public void ToggleAbilityOff(ushort abilityId)
    {
        // Only the ability id follows the code; no target list is written for switching off.
        var bw = NewMessage();
        bw.Write((UInt16)Request.ToggleAbilityOff);
        bw.Write(abilityId);
        SendMessage(bw);
    }

    public void CastImmutableSlotAbility(UInt16 abilityID, uint[] targetIDs)
    {
        // Queued into a separate set from CastSlotAbility. UpdateMessage writes these under the
        // CastImmutableSlotAbility code, after all slot casts.
        var cd = new CastDesc();
        cd.AbilityID = abilityID;
        cd.TargetIDs = targetIDs;
        castImmutableSlotAbilities.Add(cd);
    }

    public virtual void MoveToDirection(Euler3 direction)
    {
        // Being virtual, this can be overridden to change how direction input reaches the server;
        // the Euler3 goes through the writer's overload for that type.
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.MoveToDirection);
        bw.Write(direction);
        SendMessage(bw);
    }

    public virtual void MoveToDirectionWithoutRoll(Euler3 direction)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.MoveToDirectionWithoutRoll);
        bw.Write(direction);
        SendMessage(bw);
    }

    public void SubscribeInfo(SpaceObject spaceObject)
    {
        // The object is marked subscribed immediately, while the request waits for UpdateMessage.
        // The id is removed from the unsubscribe set first, so only the latest intent survives:
        // subscribing and then unsubscribing before a flush leaves only an unsubscribe record.
        spaceObject.IsSubscribed = true;
        unsubscribeInfo.Remove(spaceObject.ObjectID);
        subscribeInfo.Add(spaceObject.ObjectID);
    }

    public void UnSubscribeInfo(SpaceObject spaceObject)
    {
        // The IsSubscribed guard makes repeated calls do nothing, so an object that was never
        // subscribed produces no unsubscribe record.
        if (spaceObject.IsSubscribed == false)
            return;
        spaceObject.IsSubscribed = false;
        subscribeInfo.Remove(spaceObject.ObjectID);
        unsubscribeInfo.Add(spaceObject.ObjectID);
    }

    /// <summary>
    /// requestLoot uses 0 to mean nothing is pending, so a loot request for id 0 is never sent.
    /// target has its own validity flag instead, which lets a LockTarget record carry id 0.
    /// </summary>
    private uint requestLoot = 0;
    private uint target = 0;
    private bool targetValid = false;

    private bool requestAsteroidMining = false; //Добыча работает как Target
    /// <summary>
    /// asteroidId only matters while requestAsteroidMining is true; UpdateMessage clears the flag
    /// but leaves the id in place.
    /// </summary>
    private uint asteroidId = 0;

    public void SetTarget(uint id)
    {
        // Repeated calls before a flush overwrite each other, and only the last id is sent, as a
        // single LockTarget record.
        target = id;
        targetValid = true;
    }

    public void RequestLoot(uint id)
    {
        // The last call before a flush wins and earlier ids are dropped; calling with 0 cancels
        // any pending loot request.
        requestLoot = id;
    }

    public virtual void WASD(QWEASD qweasd)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.WASD);
        // The bitmask is cast to a byte, so only its low eight bits are written.
        bw.Write((byte)qweasd.Bitmask);
        SendMessage(bw);
    }

    public virtual void QWEASD(QWEASD qweasd)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.QWEASD);
        // Same single-byte layout as WASD, sent under the QWEASD code.
        bw.Write((byte)qweasd.Bitmask);
        SendMessage(bw);
    }


    public virtual void TurnToDirectionStrikes(Euler3 directionInput, float rollInput, Vector2 strafeDirection)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.TurnToDirectionStrikes);
        // Fields go in this order: direction, roll as a float, then the strafe vector split into
        // two floats, x before y.
        bw.Write(directionInput);
        bw.Write(rollInput);
        bw.Write(strafeDirection.x);
        bw.Write(strafeDirection.y);
        SendMessage(bw);
    }

    public virtual void TurnByPitchYawStrikes(Vector3 pitchYawRollFactor, Vector2 strafeDirection,
        float strafeMagnitude)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.TurnByPitchYawStrikes);
        // Here the Vector3 and Vector2 go through the writer's overloads for those types, instead
        // of being split into separate floats as in TurnToDirectionStrikes.
        bw.Write(pitchYawRollFactor);
        bw.Write(strafeDirection);
        bw.Write(strafeMagnitude);
        SendMessage(bw);
    }

    public void TakeLootItems(UInt16 lootID, List<UInt16> itemIDs)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.TakeLootItems);
        bw.Write(lootID);
        // The UInt16 after the loot id is the item count times four, for example 12 for three
        // items. Each id is then widened from UInt16 to UInt32 by the foreach's explicit element
        // type before it is written.
        bw.Write((UInt16)(itemIDs.Count*4));
        foreach (UInt32 itemID in itemIDs)
            bw.Write(itemID);
        SendMessage(bw);
    }

    public void SetSpeed(ShipControlsBase.SpeedMode mode, float speed)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.SetSpeed);
        // The speed mode is narrowed to a byte and comes before the float speed.
        bw.Write((byte)mode);
        bw.Write(speed);
        SendMessage(bw);
    }

    public void SetGear(Gear gear)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.SetGear);
        // The gear value is narrowed to a single byte.
        bw.Write((byte)gear);
        SendMessage(bw);
    }

    public void RequestMining(uint asteroidID)
    {
        // Only records the request; UpdateMessage sends Mining with this id and clears the flag.
        // CancelRequestMining sends immediately instead, so a cancel issued while a request is
        // still pending goes out before that request.
        asteroidId = asteroidID;
        requestAsteroidMining = true;
    }

    public void CancelRequestMining()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.CancelMiningRequest);
        SendMessage(bw);
    }

    public void RequestMoveInfo(uint objectID)
    {
        // Ids build up into a single MoveInfo record per flush, with one count header rather than
        // one request code per id.
        moveInfo.Add(objectID);
    }

    public void SelectRespawnLocation(RespawnLocationInfo locationInfo)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16) Request.SelectRespawnLocation);
        // Writes the sector id and then the carrier player id from the chosen option, the same
        // pair RespawnOptions builds from its two parallel lists.
        bw.Write(locationInfo.SectorId);
        bw.Write(locationInfo.CarrierPlayerId);
        SendMessage(bw);
    }

    public void RequestJumpToTarget(uint sectorId, uint playerId)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.RequestJumpToTarget);
        // Sector id comes first, then the player id.
        bw.Write(sectorId);
        bw.Write(playerId);
        SendMessage(bw);
    }

    public void RequestCompleteJump()
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.CompleteJump);
        SendMessage(bw);
    }

    public void RequestJumpToBeacon(uint sectorId)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.RequestJumpToBeacon);
        bw.Write(sectorId);
        SendMessage(bw);
    }

    public void RequestCargoInteraction(uint cargoId, CargoObject.Interaction interaction)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((UInt16)Request.CargoInteraction);
        // The interaction kind is narrowed to a byte after the cargo id; results come back in the
        // CargoInteraction reply.
        bw.Write(cargoId);
        bw.Write((byte)interaction);
        SendMessage(bw);
    }

    public override void UpdateMessage()
    {
        // Flushes all pending state into one message of back-to-back records, each starting with
        // its own request code. The fixed order is loot, who-is, unsubscribes, subscribes, move
        // info, target lock, mining, slot casts, then immutable casts. Each source is cleared
        // right after it is written, so the same request is not sent twice.
        BgoProtocolWriter bw = NewMessage();
        // Stays false when no source had anything pending; the writer is then dropped without
        // sending, so an idle call produces no traffic.
        bool hasDataToSend = false;

        if (requestLoot != 0)
        {
            hasDataToSend = true;
            bw.Write((UInt16)Request.Loot);
            bw.Write(requestLoot);
            requestLoot = 0;
        }


        // Each queued id becomes its own record of code plus id.
        if (requestWhoIs.Count > 0)
        {
            hasDataToSend = true;
            foreach (var idObject in requestWhoIs)
            {
                bw.Write((UInt16)Request.WhoIs);
                bw.Write(idObject);
            }
            requestWhoIs.Clear();
        }

        if (unsubscribeInfo.Count > 0)
        {
            // Unsubscribes are written before subscribes. SubscribeInfo and UnSubscribeInfo keep
            // an id in at most one of the two sets, so this order only matters between different
            // ids.
            hasDataToSend = true;
            foreach (var idObject in unsubscribeInfo)
            {
                bw.Write((UInt16)Request.UnSubscribeInfo);
                bw.Write(idObject);
            }
            unsubscribeInfo.Clear();
        }

        if (subscribeInfo.Count > 0)
        {
            hasDataToSend = true;
            foreach (var idObject in subscribeInfo)
            {
                bw.Write((UInt16)Request.SubscribeInfo);
                bw.Write(idObject);
            }
            subscribeInfo.Clear();
        }

        if (moveInfo.Count > 0)
        {
            // Unlike the per-id records above, move info is one record: code, UInt16 count, then
            // the ids. Example: ids 7 and 9 queued give MoveInfo, 2, 7, 9.
            hasDataToSend = true;
            bw.Write((UInt16)Request.MoveInfo);
            bw.Write((UInt16)moveInfo.Count);
            foreach (var idObject in moveInfo)
            {
                bw.Write(idObject);
            }
            moveInfo.Clear();
        }

        if (targetValid)
        {
            // targetValid decides whether the lock is sent, not the value of target, so locking id
            // 0 still produces a record.
            hasDataToSend = true;
            bw.Write((UInt16)Request.LockTarget);
            bw.Write(target);
            targetValid = false;
        }

        if (requestAsteroidMining)
        {
            // The mining flag is cleared after writing; asteroidId keeps its value until the next
            // RequestMining.
            hasDataToSend = true;
            bw.Write((UInt16)Request.Mining);
            bw.Write(asteroidId);
            requestAsteroidMining = false;
        }

        if (castSlotAbilities.Count > 0)
        {
            // Each cast is its own record: code, ability id, UInt16 target count, then the target
            // ids. This is the same layout ToggleAbilityOn uses.
            hasDataToSend = true;
            foreach (var cd in castSlotAbilities)
            {
                bw.Write((UInt16)Request.CastSlotAbility);
                bw.Write(cd.AbilityID);
                bw.Write((UInt16)cd.TargetIDs.Length);
                foreach (UInt32 targetId in cd.TargetIDs)
                    bw.Write(targetId);
            }
            castSlotAbilities.Clear();
        }

        if (castImmutableSlotAbilities.Count > 0)
        {
            hasDataToSend = true;
            foreach (var cd in castImmutableSlotAbilities)
            {
                bw.Write((UInt16)Request.CastImmutableSlotAbility);
                bw.Write(cd.AbilityID);
                bw.Write((UInt16)cd.TargetIDs.Length);
                foreach (UInt32 targetId in cd.TargetIDs)
                    bw.Write(targetId);
            }
            castImmutableSlotAbilities.Clear();
        }

        if (hasDataToSend)
            SendMessage(bw);
    }

    /// <summary>
    /// Adding this struct to a set copies the ability id and the array reference; later changes to
    /// the array's contents before the flush are still seen when it is written.
    /// </summary>
    private struct CastDesc
    {
        public UInt16 AbilityID;
        public UInt32[] TargetIDs;
    }

    public override void ParseMessage(UInt16 msgType, BgoProtocolReader br)
    {
        // msgType is cast straight to Reply, so a value with no matching member reaches the
        // default case and is logged. Each case reads its fields in the order the message carries
        // them.
        Reply reply = (Reply) msgType;

        // Without a loaded space level, only the queue and jump prompts are handled; those two
        // cases show dialogs without using the level. Every other reply returns here before its
        // body is read.
        if (SpaceLevel.GetLevel() == null && reply != Reply.AskStartQueue && reply != Reply.AskJump)
        {
            return;
        }

        DebugAddMsg(reply);

        switch (reply)
        {
            case Reply.WeaponShot:
            {
                UInt32 shooterId = br.ReadUInt32();
                UInt16 slotId = br.ReadUInt16();
                UInt32 targetId = br.ReadUInt32();
                // Fields are read in order: shooter id, UInt16 slot id, target id, then a one-byte
                // effect type.
                WeaponFxType weaponView = (WeaponFxType) br.ReadByte();

                SpaceObject spaceObject = SpaceLevel.GetLevel().GetObjectRegistry().Get(shooterId);
                // A target id of 0 means no target, and the shot is then played with a null
                // target.
                SpaceObject target = targetId > 0 ? SpaceLevel.GetLevel().GetObjectRegistry().Get(targetId) : null;

                // Select weapon firer as target if trying to attack me
                if (target != null && target.IsMe && SpaceLevel.GetLevel().GetPlayerTarget() == null)
                {
                    
                    TargetSelector.SelectTargetRequest(spaceObject);
                }

                if (spaceObject != null)
                {
                    // Only a known shooter whose model has a Weaponry script plays the shot; any
                    // other shooter is skipped without a log.
                    Weaponry weaponry = spaceObject.GetModelScript<Weaponry>();
                    if (weaponry != null)
                        weaponry.Fire(target, slotId, weaponView);
                }
            }
                break;
            case Reply.FlareReleased:
            {
                UInt32 spaceObjectId = br.ReadUInt32();


                SpaceObject spaceObject = SpaceLevel.GetLevel().GetObjectRegistry().Get(spaceObjectId);
                // The registry lookup may return null for an unknown id, and the message is sent
                // with that value regardless.
                FacadeFactory.GetInstance().SendMessage(Message.FlareReleased, spaceObject);
                break;
            }

            case Reply.MissileDecoyed:
            {
                UInt32 missileId = br.ReadUInt32();
                // The decoyed missile no longer counts as incoming; nothing else about the object
                // changes here.
                SpaceLevel.GetLevel().IncomingMissiles.Remove(missileId);
                break;
            }
            case Reply.Move:
                {
                    // Move carries no tick or frame, so the maneuver is stamped with the current
                    // local tick and an invalid frame, unlike SyncMove.
                    UInt32 ObjectID = br.ReadUInt32();
                    Maneuver maneur = br.ReadManeuver();
                    if (maneur != null)
                        SpaceLevel.GetLevel().GetObjectRegistry().AddManeuver(ObjectID, maneur, Tick.Current, MovementFrame.Invalid);
                }
                break;
            case Reply.ObjectLeft:
                {
                    // Each entry holds an object id, a tick and a cause byte. For Death, Hit and
                    // Collected, one more UInt32 is read inside the cause switch below.
                    UInt16 count = br.ReadUInt16();
                    for (int i = 0; i < count; i++)
                    {
                        uint objectId = br.ReadUInt32();
                        Tick tick = br.ReadTick();
                        RemovingCause cause = (RemovingCause)br.ReadByte();
                        SpaceObject spaceObject = SpaceLevel.GetLevel().GetObjectRegistry().Get(objectId);
                        // An unknown id is logged and the loop moves on to the next entry.
                        if (spaceObject == null)
                        {
                            Debug.LogError("Trying to destroy spaceObject with id " + objectId + ",but this is NULL");
                            continue;
                        }
                        // A departing missile is dropped from the incoming list whatever the
                        // cause.
                        var missile = spaceObject as Missile;
                        if (missile != null)
                        {
                            SpaceLevel.GetLevel().IncomingMissiles.Remove(objectId);
                        }

                        // Decides whether the registry removes the object at the end of the entry.
                        // JumpOut, Dock, and Hit on a missile that has a MissileScript turn it off
                        // and leave the object to their own handling.
                        bool needDestroy = true;

                        switch (cause)
                        {
                            case RemovingCause.Disconnection:
                                // no explosions on disconnects
                                break;
                            case RemovingCause.Death:
                            {
                                // The killer id is read to move past it; OnDestroyed runs before
                                // the registry removal at the end of the entry.
                                uint killerId = br.ReadUInt32();
                                spaceObject.OnDestroyed();
                                break;
                            }
                            case RemovingCause.Hit:
                            {
                                var hittingObjectId = br.ReadUInt32();
                                SpaceObject target = SpaceLevel.GetLevel().GetObjectRegistry().Get(hittingObjectId);

                                // A missile with a MissileScript is given the hit object and
                                // terminated, and the registry removal is skipped. A missile
                                // without that script is removed normally.
                                var missileRocket = spaceObject as Missile;
                                if (missileRocket != null)
                                {
                                    var spaceObjectMissileScript = missileRocket.GetModelScript<MissileScript>();
                                    if (spaceObjectMissileScript != null)
                                    {
                                        spaceObjectMissileScript.HitTarget = target;
                                        spaceObjectMissileScript.Terminate();
                                        needDestroy = false;
                                    }
                                }

                                var spaceMine = spaceObject as Mine;
                                // A mine plays its explosion and is still removed by the registry
                                // afterwards.
                                if (spaceMine != null)
                                {
                                    Mine.MineExplosion(spaceMine);
                                }
                                break;
                            }
                            case RemovingCause.TTL:
                                // rocket will destroy itself on TTL
                                break;
                            case RemovingCause.JustRemoved:
                                // no destroy events if server removes silently
                                break;
                            case RemovingCause.JumpOut:
                                needDestroy = false;
                                spaceObject.JumpOut();
                                break;
                            case RemovingCause.Dock:
                                needDestroy = false;
                                Ship ship = spaceObject as Ship;
                                // Only other players' ships run their dock sequence here; the
                                // local player's dock is handled by the RemoveMe reply.
                                if (ship != null && !ship.IsMe)
                                    ship.Dock();
                                break;
                            case RemovingCause.Collected:
                                // The cargo id and collector id are sent together as a tuple, and
                                // the object is still removed afterwards.
                                uint collectorId = br.ReadUInt32();
                                FacadeFactory.GetInstance()
                                    .SendMessage(Message.CargoObjectCollectedByPlayer, new Tuple<uint,uint>(objectId, collectorId));
                                break;
                        }

                        if (needDestroy)
                        {
                            SpaceLevel.GetLevel().GetObjectRegistry().Remove(objectId, cause);
                        }
                    }
                    break;
                }
            case Reply.RemoveMe:
                {
                    // Stop game and wait for plrDied event
                    SpaceLevel.GetLevel().ShipControls.Enabled = false;
                    // The cause byte follows; in the shown cases only Death carries an extra
                    // field, the killer id.
                    RemovingCause cause = (RemovingCause)br.ReadByte();
                    switch (cause)
                    {
                        case RemovingCause.Disconnection:
                            // StopSector is run through a named timer instead of being called
                            // while the message is parsed.
                            Timer.CreateTimer("DisconnectTimer", 0.5f, 0.5f, SpaceLevel.GetLevel().StopSector);
                            break;
                        case RemovingCause.Death:
                            uint killerId = br.ReadUInt32();
                            var deathClaim = SpaceLevel.GetLevel().GetObjectRegistry().Get(killerId);
                            // If the killer is no longer in the registry, no notification or
                            // combat log line appears, but Unanchor is still sent.
                            if (deathClaim != null)
                            {
                                var mageLine = Gui.BsgoLocalization.Get("%$bgo.death_notificator.message1_full%", deathClaim.Name);
                                FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
                                    new PlainNotification(mageLine, NotificationCategory.Negative));

                                Game.ChatStorage.DangerCombatLog(mageLine);
                            }

                            //Player is dead, unanchor from target before respawning
                            FacadeFactory.GetInstance().SendMessage(Message.Unanchor);

                            break;
                        case RemovingCause.JumpOut:
                            if (SpaceLevel.GetLevel().HavePlayerShip)
                            {
                                SpaceLevel.GetLevel().PlayerShip.JumpOut();
                            }
                            break;
                        case RemovingCause.Dock:
                            if (SpaceLevel.GetLevel().HavePlayerShip)
                            {
                                SpaceLevel.GetLevel().PlayerShip.Dock();
                            }
                            break;
                    }
                    // Every object in the registry is unsubscribed, whatever the cause.
                    foreach (SpaceObject so in SpaceLevel.GetLevel().GetObjectRegistry().GetAll())
                        so.UnSubscribe();
                }
                break;
            //New functionality - sends the player a list of respawn locations, PC's immediately available.
            case Reply.RespawnOptions:
                {
                    // The two lists are parallel: entry i of each forms one respawn option.
                    // Example: locations [5, 9] and players [17, 42] give the options (5, 17) and
                    // (9, 42).
                    List<uint> locations = br.ReadUInt32List();
                    List<uint> players = br.ReadUInt32List();
                    var deathEvent = new DeathDesc();
                    deathEvent.RespawnLocations = new List<RespawnLocationInfo>();
                    if (locations.Count == players.Count)
                    {
                        for (int i = 0; i < locations.Count; i++)
                        {
                            RespawnLocationInfo newRespawnLocation = new RespawnLocationInfo(locations[i], players[i]);
                            deathEvent.RespawnLocations.Add(newRespawnLocation);
                        }
                        // PlayerDied gets the options through a delayed timer, so the death screen
                        // opens after the Death message below has already been sent.
                        Timer.CreateTimer("DisconnectTimer", 2f, 2f, SpaceLevel.GetLevel().PlayerDied, deathEvent);
                    }
                    else
                    {
                        Log.Add("Invalid respawn location list received from server.");
                    }
                    // Death is sent even when the lists differ in length; in that case this reply
                    // schedules no PlayerDied call.
                    FacadeFactory.GetInstance().SendMessage(Message.Death);
                }
                break;
            case Reply.SyncMove:
                {
                    uint spaceObjectID = br.ReadUInt32();
                    Tick currentTick = br.ReadTick();
                    // SyncMove carries its own tick and movement frame, so the maneuver is tied to
                    // server timing rather than the local current tick as in Move.
                    MovementFrame frame = br.ReadDesc<MovementFrame>();
                    Maneuver maneuver = br.ReadManeuver();

                    if (maneuver != null)
                        SpaceLevel.GetLevel().GetObjectRegistry().AddManeuver(spaceObjectID, maneuver, currentTick, frame);
                }
                break;

            case Reply.CombatInfo:
                {
                    bool incoming = br.ReadBoolean();
                    uint attacker = br.ReadUInt32();
                    float damage = br.ReadSingle(); //может быть отрицательным например для CrystalRepair 
                    byte flags = br.ReadByte();
                    // Bit 0 of flags means shields were penetrated and bit 1 means a critical hit;
                    // for example 3 sets both and 2 marks only a critical.
                    bool shieldsArePenetrated = ((flags & 1) == 1);
                    bool isCritical = ((flags & 2) == 2);
                    SpaceObject spaceObject = SpaceLevel.GetLevel().GetObjectRegistry().Get(attacker);
                    var playerShip = SpaceLevel.GetLevel().PlayerShip;

                    var attackerName = "?";
                    if (spaceObject != null)
                    {
                        attackerName = spaceObject.Name;
                    }

                    // The shown number is the rounded magnitude, so the sign is lost: -37.6
                    // becomes "38", followed by the localized critical suffix when that flag is
                    // set. The sign still picks the branch below.
                    var div = Mathf.Round(Mathf.Abs(damage));
                    string val = div.ToString();
                    if (isCritical)
                        val += " " + Gui.BsgoLocalization.Get("bgo.common.critical_hit");

                    // Nothing is logged when the level has no player ship or when damage is
                    // exactly 0.
                    if (playerShip != null)
                    {
                        if (damage > 0)
                        {
                            // For positive values, incoming entries go to the danger log with the
                            // attacker's name. Outgoing entries use the self text when the
                            // attacker is the player's own ship, and the named text otherwise.
                            if (incoming)
                                Game.ChatStorage.DangerCombatLog(
                                    Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info%", val, attackerName));
                            else if (playerShip == spaceObject)
                                Game.ChatStorage.NiceCombatLog(Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info_1%", val));
                            else
                                Game.ChatStorage.NiceCombatLog(Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info_2%", val, attackerName));
                        }
                        else if (damage < 0)
                        {
                            // For negative values, incoming selects a DamageDoneInfo message plus
                            // an ouch log line. Otherwise the player gets a DamageReceivedInfo
                            // message, a danger log line, auto-targeting of the attacker and
                            // possibly an on-screen warning.
                            if (incoming)
                            {
                                if (spaceObject != null)
                                {
                                    FacadeFactory.GetInstance().SendMessage(Message.DamageDoneInfo,
                                        new DamageCombatInfo(spaceObject, div, isCritical));
                                }
                                Game.ChatStorage.OuchCombatLog(Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info_3%", val, attackerName));
                                if (shieldsArePenetrated)
                                    Game.ChatStorage.OuchCombatLog(Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info_5%", attackerName));
                            }
                            else
                            {
                                FacadeFactory.GetInstance().SendMessage(Message.DamageReceivedInfo, new DamageCombatInfo(spaceObject, div, isCritical));
                                Game.ChatStorage.DangerCombatLog(Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info_4%", attackerName, val));
                                if (shieldsArePenetrated)
                                    Game.ChatStorage.DangerCombatLog(Gui.BsgoLocalization.Get("%$bgo.game_protocol.combat_info_6%", attackerName));

                                TargetSelector.AutoTargetAfterAttack(spaceObject);

                                GalaxyMapMain map = Game.GUIManager.Find<GalaxyMapMain>();
                                // && binds tighter than ||, so the warning appears when either map
                                // view is found and rendered.
                                if (map != null && map.IsRendered || Game.GUIManager.Find<GUISystemMap>() != null && 
                                    Game.GUIManager.Find<GUISystemMap>().IsRendered)
                                {
                                    // return leaves ParseMessage entirely; since this is the last
                                    // step of the case, it has the same effect as break.
                                    if (spaceObject != null && spaceObject.SpaceEntityType == SpaceEntityType.Asteroid)
                                        return;
                                    
                                    FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, 
                                        new PlainNotification(Gui.BsgoLocalization.Get("%$bgo.game_protocol.you_are_under_attack%"), NotificationCategory.Negative));
                                }
                            }

                        }
                    }

                    break;
                }
            case Reply.StopSlotAbility:
                {
                    // The slot id is read as signed so that -1 can mean every slot; any other
                    // value is cast to ushort and looked up as one slot.
                    var slotId = br.ReadInt16();
                    if (slotId == -1)
                        Game.Me.ActiveShip.DisableAllSlotAbilities();
                    else
                    {
                        var slot = Game.Me.ActiveShip.GetSlot((ushort)slotId);
                        if (slot != null && slot.Ability != null)
                            slot.Ability.On = false;
                    }
                    break;
                }
            case Reply.Cast:
                {
                    UInt16 AbilityID = br.ReadUInt16();
                    // Only the Slot category forwards the status, looking the slot up by the
                    // ability id; ImmutableSlot replies are read and left without action.
                    SlotCategory Category = (SlotCategory)br.ReadByte();
                    ShipAbility.CastReply status = (ShipAbility.CastReply)br.ReadByte();
                    switch (Category)
                    {
                        case SlotCategory.Slot:
                            ShipSlot slot = Game.Me.ActiveShip.GetSlot(AbilityID);
                            if (slot != null && slot.Ability != null)
                                slot.Ability.OnCasted(status);
                            break;
                        case SlotCategory.ImmutableSlot:
                            break;
                    }
                }
                break;
            case Reply.LostAbilityTarget:
                {
                    uint id = br.ReadUInt32();
                    // The object id and the list of UInt16 values are read and discarded, moving
                    // the reader past this reply's body.
                    var count = br.ReadLength();
                    for (int i = 0; i < count; ++i)
                        br.ReadUInt16();
                }
                break;

            case Reply.Info:
                {
                    uint spaceObjectId = br.ReadUInt32();

                    SpaceObject spaceObject = SpaceLevel.GetLevel().GetObjectRegistry().Get(spaceObjectId);
                    // A known object reads the data into its own Props. For an unknown id the data
                    // is still parsed into a SpaceSubscribeInfo, so its contents can be logged.
                    if (spaceObject != null)
                    {
                        spaceObject.Props.Read(br);
                    }
                    else
                    {
                        SpaceSubscribeInfo info = new SpaceSubscribeInfo(spaceObjectId);
                        info.Read(br);
                        Debug.LogWarning("Unknown Subscribe Info for Id: " + spaceObjectId + " Content: " + info);
                    }

                    break;
                }
            case Reply.Scan:
                {
                    uint objectId = br.ReadUInt32();
                    Asteroid asteroid = SpaceLevel.GetLevel().GetObjectRegistry().Get(objectId) as Asteroid;
                    ItemCountable commonReward = (ItemCountable)ItemFactory.ReadItem(br);
                    bool success = br.ReadBoolean();
                    Price price = br.ReadDesc<Price>();
                    DateTime endServerTime = br.ReadDateTime();

                    // The object is cast to Asteroid with "as", so any other object type or an
                    // unknown id leaves asteroid null, and then no call is made.
                    if (asteroid != null)
                        asteroid.InformBeingScanned(commonReward, success, price, endServerTime);

                    break;
                }
            case Reply.WhoIs:
                {
                    //Игрок кликнул на объект под курсором - инфо.пакет о цели,получаем название корабля,сущ.здоровье+щиты
                    uint origId = br.ReadUInt32();
                    // The registry reads the rest of the object's description from br itself.
                    SpaceLevel.GetLevel().GetObjectRegistry().CreateSpaceObject(origId, br);
                    break;
                }

            case Reply.AskStartQueue:
                {
                    uint sectorID = br.ReadUInt32();
                    byte boolean = br.ReadByte();
                    uint wait = br.ReadUInt16();

                    // The first else belongs to the inner wait check. With boolean 1, a nonzero
                    // wait shows a notification with the wait count and a zero wait opens the
                    // confirm dialog. With boolean 2 a notify box is shown; any other value does
                    // nothing.
                    if (boolean == 1)
                        if(wait > 0)
                            FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
                                new PlainNotification(
                                    Gui.BsgoLocalization.Get("%$bgo.group_jump.room_in_sector%", wait),
                                    NotificationCategory.Neutral));
                        else
                        {
                        DialogBoxUi dialogBox2 = MessageBoxFactory.CreateDialogBox(BsgoCanvas.Windows);
                        // The callback answers 1 only for OK; every other action answers 0.
                        dialogBox2.SetContent(actionType =>
                        {
                            if (actionType == MessageBoxActionType.Ok)
                            {
                                RequestAnsStartQueue(1);
                            }
                            else
                            {
                                RequestAnsStartQueue(0);
                            }
                        }, "%$bgo.GalaxyMap.JumpWindows.agree_layout.title%", 
                            Gui.BsgoLocalization.Get("%$bgo.GalaxyMap.JumpWindows.jump_layout.tooMany%") + "\n\n" + Gui.BsgoLocalization.Get("%$bgo.GalaxyMap.JumpWindows.jump_layout.question%"));
                    }
                    else if (boolean == 2)
                    {
                        if (Game.GUIManager.Find<MessageBoxManager>() != null)
                            Game.GUIManager.Find<MessageBoxManager>()
                                .ShowNotifyBox(Gui.BsgoLocalization.Get("%$bgo.game_protocol.ask_start_queue%"));
                    }
                    break;
                }


            case Reply.AskJump:
                {
                    uint sectorID = br.ReadUInt32();
                    // This case also runs when no space level is loaded, because the early-return
                    // check above lets AskJump through.
                    DialogBoxUi dialogBox = MessageBoxFactory.CreateDialogBox(BsgoCanvas.Windows);
                    OnMessageBoxClose onClose = delegate(MessageBoxActionType actionType)
                    {
                        if (actionType == MessageBoxActionType.Ok)
                        {
                            // On OK the countdown appears before the answer is sent to the server.
                            Gui.JumpCountdown.Show();
                            RequestAnsJump(1);
                        }
                        else
                        {
                            RequestAnsJump(0);
                        }
                    };
                    dialogBox.SetContent(onClose, "%$bgo.GalaxyMap.JumpWindows.agree_layout.title%",
            "%$bgo.GalaxyMap.JumpWindows.agree_layout.question%" ,
            "%$bgo.GalaxyMap.JumpWindows.agree_layout.yes%" ,
            "%$bgo.GalaxyMap.JumpWindows.agree_layout.no%" , 
            15u );
            dialogBox.ShowTimer();
                    break;
                }


            case Reply.FTLCharge:
                {
                    float timeToJump = br.ReadSingle();
                    UInt32 sectorGUID = br.ReadUInt32();

                    // When this flag is false, the group-jump path runs: an inclusion notice, a
                    // delayed destination notice, the party's group-jump flag and a cancel window.
                    var request = br.ReadBoolean();

                    if (!request)
                    {
                        FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new GroupJumpNotification(GroupJumpNotification.GroupJumpState.NotifyIncluded));
                        // The timer variable is declared before it is assigned so the lambda can
                        // capture it and destroy the timer once the sector card has loaded.
                        Timer notificationTimer = null;
                        notificationTimer = Timer.CreateTimer("GroupJumpLocationNotify", 4f, 4f, () => {
                            SectorCard card = (SectorCard)Game.Catalogue.FetchCard(sectorGUID, CardView.Sector);
                            // The destination notice waits for the sector card to finish loading,
                            // so the card passed in has its data.
                            card.IsLoaded.AddHandler(() =>
                             {
                                 FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new GroupJumpNotification(GroupJumpNotification.GroupJumpState.NotifyDestination, card));
                                 GameObject.Destroy(notificationTimer);
                             });
                        });
                        Game.Me.Party.inGroupJump = true;

                        Game.RegisterDialog(new GUICancelGroupJumpWindow());
                    }

                    // Both paths then set the jump flags, send FtlJumpStarted, start the countdown
                    // at timeToJump and play the charging sound for the same length.
                    Game.JustJumped = true;
                    //Установка флага,указывающего,что идёт процесс перехода в другой сектор
                    GalaxyMapMain.JumpActive = true;

                    FacadeFactory.GetInstance().SendMessage(Message.FtlJumpStarted);
                    Gui.JumpCountdown.Show(timeToJump);

                    //play the sector fx
                    SpaceLevel.GetLevel().sectorSfx.PlayFTLChargingSound(timeToJump);

                    break;
                }

            case Reply.Collide:
                {
                    // Without a player ship, or without an ImpactSoundPlayer on its model, the
                    // collision is silent.
                    if (SpaceLevel.GetLevel().HavePlayerShip)
                    {
                        ImpactSoundPlayer soundPlayer = SpaceLevel.GetLevel().PlayerShip.GetModelScript<ImpactSoundPlayer>();
                        if (soundPlayer != null)
                            soundPlayer.Play();
                    }
                    break;
                }

            case Reply.TimeOrigin:
                {
                    Int64 origin = br.ReadInt64();

                    // The 64-bit origin is passed on unchanged to the level.
                    SpaceLevel.GetLevel().SetTimeOrigin(origin);
                    break;
                }

            case Reply.VirusBlocked:
                // The blocker id is read to move past it; the notification carries no data from
                // the message.
                uint blockerId = br.ReadUInt32();

                FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new VirusBlockedNotification());
                break;

            case Reply.StopGroupJump:
                uint senderId = br.ReadUInt32();
                FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
                    new GroupJumpNotification(GroupJumpNotification.GroupJumpState.NotifyMemberCancel, Game.Players[senderId].Name));
                break;

            case Reply.LeaderStopGroupJump:
                FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, 
                    new GroupJumpNotification(GroupJumpNotification.GroupJumpState.NotifyLeaderCancel));

                // The leader's cancel shows its notice first and then runs the cancel sequence.
                JumpActionsHandler.LeaderCancelJumpSequence();
                break;

            case Reply.NotEnoughTylium:
                {
                    var sectorId = br.ReadUInt32();
                    var card = (SectorCard)Game.Catalogue.FetchCard(sectorId, CardView.Sector);
                    // The notification waits for the sector card so the sector name is available,
                    // while JumpFailed below is called without waiting for it.
                    card.IsLoaded.AddHandler(() =>
                    {
                        FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
                            new GroupJumpNotification(GroupJumpNotification.GroupJumpState.NotifyNeedTylium, card.GUICard.Name));
                    });

                    JumpActionsHandler.JumpFailed();
                }
                break;

            case  Reply.LostJumpTransponder:
                var sectorId2 = br.ReadUInt32();
                var card2 = (SectorCard)Game.Catalogue.FetchCard(sectorId2, CardView.Sector);
                // Same pattern as NotEnoughTylium: the notice is deferred until the card loads,
                // and the jump is marked failed right away.
                card2.IsLoaded.AddHandler(() =>
                {
                    FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
                        new PlainNotification(Gui.BsgoLocalization.Get("%$bgo.group_jump.lost_jump_transponder%", card2.GUICard.Name), NotificationCategory.Neutral));
                });

                JumpActionsHandler.JumpFailed();
                break;
            case Reply.UpdateRoles:
                uint playerServerID = br.ReadUInt32();

                uint roles = br.ReadUInt32();

                // An unknown player is skipped; the roles value has already been read, so nothing
                // is left unread.
                Player p = Game.Players[playerServerID];

                if (p != null)
                {
                    // The raw UInt32 is cast to the roles flags type. For the local player, the
                    // name in the slot manager is refreshed so its tag matches the new roles.
                    p.Roles = (BgoAdminRoles)roles;
                    if (p.IsMe)
                    {
                        GUISlotManager sm = Game.GUIManager.Find<GUISlotManager>();
                        if (sm != null)
                        {
                            sm.player.SetName(p.GetTaggedName(Game.Me.Name));
                        }
                    }
                }
                break;
            case Reply.StopJump:
                JumpActionsHandler.CancelJumpSequence();
                break;

            case Reply.AnchorDeclined:
                var text = Gui.BsgoLocalization.Get("bgo.etc.anchor_declined");
                var cat = NotificationCategory.Negative;

                FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(text, cat));
                break;

            case Reply.ChangeVisibility:
                {
                    uint shipId = br.ReadUInt32();
                    bool visible = br.ReadBoolean();
                    ChangeVisibilityReason reason = (ChangeVisibilityReason)br.ReadByte();
                    var objReg = SpaceLevel.GetLevel().GetObjectRegistry();
                    // The "as" cast makes any object that is not a PlayerShip count as missing,
                    // which is logged before returning.
                    var player = objReg.Get(shipId) as PlayerShip;
                    if (player == null)
                    {
                        Debug.LogError("ChangeVisibility START: visible: " + visible + " reason: " + reason + "NO SHIP!!!!!11111elf");
                        return;
                    }

                    player.ChangeVisibility(visible, reason);
                }
                break;

            case Reply.UpdateFactionGroup:
                {
                    var objId = br.ReadUInt32();
                    // The boolean is mapped to FactionGroup value 1 for true and 0 for false.
                    var fg = (FactionGroup)(br.ReadBoolean() ? 1 : 0);
                    var objReg = SpaceLevel.GetLevel().GetObjectRegistry();
                    var obj = objReg.Get(objId);
                    if (obj == null)
                        break;
                    obj.FactionGroup = fg;
                    FacadeFactory.GetInstance().SendMessage(Message.FactionGroupChanged, obj);
                    break;
                }

            case Reply.MineField:
                // The first UInt32 is read and discarded; only the exploded mine's id is used.
                br.ReadUInt32();
                var justExplodedMineId = br.ReadUInt32();

                var justExplodedMineSpaceObj = SpaceLevel.GetLevel().GetObjectRegistry().Get(justExplodedMineId);
                if (justExplodedMineSpaceObj != null)
                {
                    var mineExplosionPosition = justExplodedMineSpaceObj.Position;
                    // -1 + 2 * Random.value lies in [-1, 1], so x and y each move by up to twice
                    // the card radius; for a radius of 10 the shift is within ±20. z is left
                    // unchanged.
                    mineExplosionPosition.x +=
                        justExplodedMineSpaceObj.WorldCard.Radius*2f*((-1f) + 2f*UnityEngine.Random.value);
                    mineExplosionPosition.y +=
                        justExplodedMineSpaceObj.WorldCard.Radius*2f*((-1f) + 2f*UnityEngine.Random.value);


                    var standardArgs = new MissileExplosionArgs();
                    standardArgs.ExplosionView = MissileExplosionArgs.MissileExplosionView.Standard;
                    // The effect uses the standard view at tier 1 and starts with a 0 argument,
                    // placed at the offset position with the mine's rotation.
                    standardArgs.ExplosionTier = 1;
                    var effectStateForMineExp = new ExplosionEffectState(mineExplosionPosition,
                        justExplodedMineSpaceObj.Rotation, standardArgs, 0f);
                    FXManager.Instance.PutEffect(effectStateForMineExp);
                }
                break;

            case Reply.ObjectState:
                {
                    var objectState = br.ReadDesc<SpaceObjectState>();
                    var objReg = SpaceLevel.GetLevel().GetObjectRegistry();
                    // The registry applies the whole state description; no per-field handling
                    // happens here.
                    objReg.UpdateState(objectState);
                    break;
                }
            case Reply.DockingDelay:
                {
                    var delay = br.ReadSingle();
                    // Docking is flagged on the level before the delay is sent to listeners.
                    SpaceLevel.GetLevel().Docking = true;
                    FacadeFactory.GetInstance().SendMessage(Message.DockingRequested, delay);
                    break;
                }
            case Reply.ChangedPlayerSpeed:
                {
                    var newSpeed = br.ReadSingle();
                    // The new speed is sent as an absolute-mode speed change.
                    FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeCall, new DataChangeSpeed(ShipControlsBase.SpeedMode.Abs, newSpeed));
                    break;
                }
            case Reply.ShortCircuitResult:
                {
                    var result = br.ReadBoolean();
                    var sourceId = br.ReadUInt32();
                    var targetId = br.ReadUInt32();
                    var sourceObj = SpaceLevel.GetLevel().GetObjectRegistry().Get(sourceId);
                    var targetObj = SpaceLevel.GetLevel().GetObjectRegistry().Get(targetId);
                    if (sourceObj != null && targetObj != null)
                    {
                        // The only visible effect of this case is a notification when the local
                        // object was the source and the result is false. Every other combination,
                        // including unknown ids, ends without action.
                        if (!((sourceObj.IsMe && result) || (sourceObj.IsMe && !result) || (targetObj.IsMe && result)))
                        {
                            break;
                        }
                        if (sourceObj.IsMe && !result)
                        {
                            FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, 
                                new ShortCircuitNotification(targetObj.Name));
                            break;
                        }
                    }
                    break;
                }
            case Reply.OutpostStateBroadcast:
                {
                    // Values for both factions are always read. Only those for the local player's
                    // faction are applied, to the sector the level is currently in.
                    var col = br.ReadUInt16();
                    var colVal = br.ReadSingle();
                    var cyl = br.ReadUInt16();
                    var cylVal = br.ReadSingle();
                    var sectorId = SpaceLevel.GetLevel().ServerID;
                    if (Game.Me.Faction == Faction.Colonial)
                    {
                        Game.Galaxy.SetSectorOP(sectorId, Faction.Colonial, col);
                        Game.Galaxy.GetStar(sectorId).SetColonialDelta(colVal);
                    }
                    else
                    {

                        Game.Galaxy.SetSectorOP(sectorId, Faction.Cylon, cyl);
                        Game.Galaxy.GetStar(sectorId).SetCylonDelta(cylVal);
                    }
                        
                    break;
                }
            case Reply.DetachedToSpace:
                // No body is read and no action is taken for this reply.
                break;
            case Reply.RetachedToSpace:
                GalaxyMapMain galaxyMap = Game.GUIManager.Find<GalaxyMapMain>();
                // The map's jump flag is cleared only if the galaxy map window is found.
                if (galaxyMap != null)
                    galaxyMap.isJumpActive = false;
                break;
            case Reply.CargoInteraction:
                {
                    // Every result carries the result byte and the cargo id; any further fields
                    // depend on the result.
                    CargoInteractionResult result = (CargoInteractionResult)br.ReadByte();
                    UInt32 cargoId = br.ReadUInt32();

                    if(result == CargoInteractionResult.Wait)
                    {
                        UInt32 cdMilliseconds = br.ReadUInt32();
                        // Milliseconds become seconds: 2500 gives 2.5.
                        float timeUntilRetry = (float)cdMilliseconds / 1000.0f;
                        FacadeFactory.GetInstance().SendMessage(Message.CargoInteractionWait, timeUntilRetry);
                    }
                    else if(result == CargoInteractionResult.Pickup)
                    {
                        UInt32 itemGuid = br.ReadGUID();
                        // The item GUID is read and dropped; only the amount is forwarded.
                        UInt32 itemAmount = br.ReadUInt32();
                        FacadeFactory.GetInstance().SendMessage(Message.CargoInteractionPickup, itemAmount);
                    }
                    else if(result == CargoInteractionResult.Dropoff)
                    {
                        UInt16 itemCount = br.ReadUInt16();
                        for(int i = 0; i < itemCount; i++)
                        {
                           // Each item is read through ItemFactory. A non-countable item yields
                           // null from the cast and is still passed to the notification.
                           var reward  = ItemFactory.ReadItem(br) as ItemCountable;
                            FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new LootResourceNotification(reward, new Dictionary<LootBonusType, float>()));
                        }
                        FacadeFactory.GetInstance().SendMessage(Message.CargoInteractionDropoff);
                    }
                    else if(result != CargoInteractionResult.Success)
                    {
                        FacadeFactory.GetInstance().SendMessage(Message.CargoInteractionHide);
                        FacadeFactory.GetInstance().SendMessage(
                            Message.ShowOnScreenNotification,
                            new PlainNotification("Error collecting cargo: "+result, NotificationCategory.Negative));
                    }
                }
                break;
            default:
                // Replies with no case, including the obsolete members, end here and are only
                // logged.
                DebugUtility.LogError("Unknown MessageType in Game protocol: " + reply);
                break;
        }
    }

    /// <summary>
    /// These values are the wire codes written as the first UInt16 of every request record. They
    /// are not declared in numeric order (CancelDocking is 102, listed between 82 and 85), so each
    /// value must match the server, whatever its position.
    /// </summary>
    public enum Request : ushort
    {
        WhoIs = 3,
        SubscribeInfo = 10,
        UnSubscribeInfo = 11,
        MoveToDirection = 12,
        MoveToDirectionWithoutRoll = 13,
        CastSlotAbility = 21,
        CastImmutableSlotAbility = 22,
        LockTarget = 25,
        WASD = 29,
        QWEASD = 30,
        Mining = 35, 
        Loot = 41,
        TakeLootItems = 43,
        Dock = 45,
        Jump = 46,
        AnsStartQueue = 48,
        AnsJump= 50,
        [Obsolete]
        Follow = 52,
        Quit = 54,
        SetSpeed = 56,
        SetGear = 57,
        JumpIn = 61,
        MoveInfo = 63,
        StopJump = 65,
        SelectRespawnLocation = 70,
        GroupJump = 72,
        StopGroupJump = 73,
        RequestJumpToTarget = 75,

        CompleteJump = 76,
        RequestUnanchor = 77,
        RequestAnchor = 78,
        RequestLaunchStrikes = 79,
        CancelMiningRequest = 82,

        CancelDocking = 102,
        RequestJumpToBeacon = 85,
        ToggleAbilityOn = 86,
        ToggleAbilityOff = 87,
        UpdateAbilityTargets = 88,
        GroupJumpToBeacon = 89,

        TurnToDirectionStrikes = 100,
        TurnByPitchYawStrikes = 101,

        GroupJumpToTarget = 103,

        CargoInteraction= 106,
    }

    //Ответы
    public enum Reply : ushort
    {
        /// <summary>
        /// ParseMessage casts the incoming message type to these values, so each number must match
        /// what the server sends for that reply.
        /// </summary>
        Info = 2,
        WhoIs = 4,
        Move = 6,
        ObjectLeft = 7,
        WeaponShot = 13,
        Cast = 22,
        StopSlotAbility = 24,
        Scan = 34,
        CombatInfo = 40,
        AskStartQueue = 47,
        AskJump = 49,
        Collide = 55,
        FTLCharge = 58,
        VirusBlocked = 59, 

        MissileDecoyed = 18,
        SyncMove = 20,
        RemoveMe = 69,
        TimeOrigin = 70,
        StopGroupJump = 76,
        LeaderStopGroupJump = 77,
        NotEnoughTylium = 81,
        UpdateRoles = 83,

        /// <summary>
        /// The obsolete members have no case in ParseMessage, so these replies fall through to the
        /// default log.
        /// </summary>
        [Obsolete("Covered by ObjectState now")] PaintTheTarget = 84, 
        [Obsolete("Covered by ObjectState now")] UnpaintTheTarget = 85,

        StopJump = 86,
        ChangeVisibility = 87, 
        UpdateFactionGroup = 88,
        MineField = 90,
        ObjectState = 91,
        FlareReleased = 92,
        LostAbilityTarget = 93,

        LostJumpTransponder = 94,

        DockingDelay = 95,
        ChangedPlayerSpeed = 96,
        ShortCircuitResult = 97,
        OutpostStateBroadcast = 98,
        DetachedToSpace = 104,
        RetachedToSpace = 105,
        CargoInteraction = 106,

        RespawnOptions = 99,
        AnchorDeclined = 100

    }

	/// <summary>
	/// Read from one byte in the Cast reply: 0 is Slot and 1 is ImmutableSlot.
	/// </summary>
	public enum SlotCategory : int
    {
		Slot,
		ImmutableSlot,
	}

    /// <summary>
    /// Values count up from 0 in declared order, starting with JumpAccepted.
    /// </summary>
    public enum JumpRejectReason : int
    {
        JumpAccepted,
        SectorBusy,
        SectorNotAvailable
    }
}
