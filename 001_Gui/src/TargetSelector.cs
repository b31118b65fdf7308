/*
 * Keyboard listener that turns three targeting key actions into a search over the level's loaded
 * objects and sends any result as a player-chosen SelectTargetRequest; the follow action is handed
 * to the player object. It takes no mouse, scroll or joystick input. Its static helpers are
 * shared: SelectTargetRequest filters each request before sending the message,
 * AutoTargetAfterAttack passes enemy attackers to it as automatic requests, and both search
 * helpers skip dead, untargetable and own objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Picks the player's target: on request from the HUD and the protocol, and for the nearest-missile,
// nearest-mine and screen-centre key actions. The follow key follows the target.
public class TargetSelector : InputListener
{
    // How far from the view's centre line an object may lie to be picked by the screen-centre key.
    private const float ScreenCenterMaxAngle = 10f;

    public bool HandleMouseInput => false;

    public bool HandleKeyboardInput => true;

    public bool HandleJoystickAxesInput => false;

    // An automatic choice (being shot at) never replaces a target the player has.
    public static void SelectTargetRequest(SpaceObject target, bool automatic = true)
    {
        SpaceLevel level = SpaceLevel.GetLevel();
        if (level == null)
        {
            return;
        }
        // This check comes first, so any existing target blocks an automatic request even when the
        // new target is valid.
        if (automatic && level.GetPlayerTarget() != null)
        {
            return;
        }
        // A null target passes these checks and is sent, which clears the selection.
        if (target != null && (target.Dead || !target.IsTargetable || target.IsMe))
        {
            return;
        }
        FacadeFactory.GetInstance().SendMessage(Message.SelectTargetRequest, target);
    }

    public static void AutoTargetAfterAttack(SpaceObject attacker)
    {
        if (attacker == null || attacker.PlayerRelation != Relation.Enemy)
        {
            return;
        }
        SelectTargetRequest(attacker, true);
    }

    public static SpaceObject FindNearest(IEnumerable<SpaceObject> objects, Vector3 from, Predicate<SpaceObject> accept)
    {
        SpaceObject nearest = null;
        // Distances are compared squared, which keeps their order without square roots; strict <
        // keeps the first of equal distances, and no match returns null.
        float nearestSqrDistance = float.MaxValue;
        foreach (SpaceObject obj in objects)
        {
            if (obj.Dead || obj.IsMe || !obj.IsTargetable || !accept(obj))
            {
                continue;
            }
            float sqrDistance = (obj.Position - from).sqrMagnitude;
            if (sqrDistance < nearestSqrDistance)
            {
                nearest = obj;
                nearestSqrDistance = sqrDistance;
            }
        }
        return nearest;
    }

    public static SpaceObject FindClosestToViewCenter(IEnumerable<SpaceObject> objects, Vector3 eye, Vector3 viewDirection, float maxAngle)
    {
        SpaceObject closest = null;
        // Starting from maxAngle makes it the limit: with 10, an object 12 degrees off the view
        // line is skipped, and <= lets a later object at an equal angle replace an earlier one.
        float smallestAngle = maxAngle;
        foreach (SpaceObject obj in objects)
        {
            if (obj.Dead || obj.IsMe || !obj.IsTargetable)
            {
                continue;
            }
            float angle = Vector3.Angle(viewDirection, obj.Position - eye);
            if (angle <= smallestAngle)
            {
                closest = obj;
                smallestAngle = angle;
            }
        }
        return closest;
    }

    private static bool IsHostileMine(SpaceObject obj)
    {
        SpaceEntityType type = obj.SpaceEntityType;
        // Three entity types count as mines; only enemy ones are accepted.
        bool isMine = type == SpaceEntityType.Mine || type == SpaceEntityType.MineField || type == SpaceEntityType.SmartMine;
        return isMine && obj.PlayerRelation == Relation.Enemy;
    }

    public bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        SpaceLevel level = SpaceLevel.GetLevel();
        if (level == null)
        {
            return false;
        }

        SpaceObject target;
        switch (action)
        {
            case Action.Follow:
                Game.Me.Follow();
                // Follow is handled here whatever is selected and reports the key as used.
                return true;
            case Action.SelectNearestMissile:
                target = FindNearest(level.GetObjectRegistry().GetAllLoaded(), level.GetPlayerPosition(),
                    obj => obj is Missile && obj.PlayerRelation == Relation.Enemy);
                break;
            case Action.SelectNearestMine:
                target = FindNearest(level.GetObjectRegistry().GetAllLoaded(), level.GetPlayerPosition(), IsHostileMine);
                break;
            case Action.SelectScreenCenterObject:
                Camera camera = Camera.main;
                if (camera == null)
                {
                    // Without a main camera the screen-centre key is reported as not handled.
                    return false;
                }
                target = FindClosestToViewCenter(level.GetObjectRegistry().GetAllLoaded(), camera.transform.position,
                    camera.transform.forward, ScreenCenterMaxAngle);
                break;
            default:
                // Any other action is left unhandled by returning false.
                return false;
        }

        // When nothing matches, the selection stays as it is but the key still counts as handled.
        if (target != null)
        {
            // Passing false marks a player choice, so it may replace an existing target.
            SelectTargetRequest(target, false);
        }
        return true;
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        return false;
    }

    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public void OnMouseMove(float2 mousePosition)
    {
    }

    public bool OnMouseScrollDown()
    {
        return false;
    }

    public bool OnMouseScrollUp()
    {
        return false;
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return false;
    }
}
