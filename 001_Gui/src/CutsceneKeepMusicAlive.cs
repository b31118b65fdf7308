/*
 * Registers itself with CutsceneManager.Instance through KeepMusicAlive on Awake.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CutsceneKeepMusicAlive : MonoBehaviour
{
    private void Awake()
    {
        CutsceneManager.Instance.KeepMusicAlive(this);
    }
}
