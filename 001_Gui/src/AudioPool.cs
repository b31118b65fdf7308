using UnityEngine;

// A fixed number of audio sources on one object, handed out so overlapping sounds do not cut each
// other off.
public class AudioPool
{
    private readonly AudioSource[] sources;
    private int oldest;

    public AudioPool(GameObject owner, int capacity)
    {
        sources = new AudioSource[Mathf.Max(1, capacity)];
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i] = owner.AddComponent<AudioSource>();
            sources[i].playOnAwake = false;
            sources[i].spatialBlend = 1;
        }
    }

    public AudioSource GetAudio()
    {
        foreach (AudioSource source in sources)
        {
            if (!source.isPlaying)
            {
                return source;
            }
        }

        // All busy: the source handed out longest ago is reused.
        AudioSource reused = sources[oldest];
        oldest = (oldest + 1) % sources.Length;
        return reused;
    }
}
