/*
 * Serializable animation entries, each a clip with a type, a reverse flag, a sound and a volume
 * that defaults to 1, listed on a component.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShipAnim
{
    public ShipAnimType AnimType;
    public AnimationClip AnimClip;
    public bool ReverseAnim;

    public AudioClip AnimSound;
    public float AnimSoundVolume = 1f;
}

[System.Serializable]
public class ShipAnims : MonoBehaviour
{
    public List<ShipAnim> Animations;
}
