/*
 * Adds nothing to LoopSoundPlayer; it is a separately named component type.
 */
using UnityEngine;




public class GunSoundPlayer: LoopSoundPlayer
  {

  }
