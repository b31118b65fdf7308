using UnityEngine;

// The sector's own sounds, hung under the audio listener: the FTL drive charging up before a jump
// and the warning that sounds while missiles are heading at the player.
public class SectorSFX : MonoBehaviour
{
    public AudioSource ftlChargingSound;
    public AudioSource missileWarningSound;

    private IncomingMissiles incomingMissiles;

    public IncomingMissiles IncomingMissiles
    {
        set { incomingMissiles = value; }
    }

    public void PlayFTLChargingSound(float timeToJump)
    {
        if (ftlChargingSound != null && timeToJump > 0f)
        {
            ftlChargingSound.Play();
        }
    }

    public void StopFTLChargingSound()
    {
        if (ftlChargingSound != null)
        {
            ftlChargingSound.Stop();
        }
    }

    private void Update()
    {
        if (missileWarningSound == null)
        {
            return;
        }
        bool missilesIncoming = incomingMissiles != null && !incomingMissiles.IsEmpty;
        if (missilesIncoming && !missileWarningSound.isPlaying)
        {
            missileWarningSound.Play();
        }
        else if (!missilesIncoming && missileWarningSound.isPlaying)
        {
            missileWarningSound.Stop();
        }
    }
}
