/*
 * Adds nothing to SoundPlayer; it is a separately named component type.
 */
using UnityEngine;




public class ImpactSoundPlayer: SoundPlayer
  {

  }
