using UnityEngine;

/// <summary>
/// Additional data for a prefab containing a whole set of sounds.
/// </summary>
public class SoundSet : MonoBehaviour
{
    public AudioClip[] Clips;

    public float Volume = 1;

    public float MinDistance = 1;

    private int index = -1;

    /// <summary>
    /// Returns the next clip. Iterates through the clips, or picks a random one when shuffling.
    /// </summary>
    public AudioClip GetNextClip(bool shuffle)
    {
        // Clips must not be null; an empty array returns a null clip.
        if (Clips.Length == 0)
        {
            return null;
        }

        if (shuffle)
        {
            // Shuffle can pick the same clip twice in a row.
            index = Random.Range(0, Clips.Length);
        }
        else
        {
            // Starting the index at -1 makes the first in-order call return clip 0.
            index = (index + 1) % Clips.Length;
        }
        return Clips[index];
    }
}
