using System.IO;
using Unity5AssetHandling;
using UnityEngine;

/// <summary>
/// Plays sounds from a set of sounds.
/// </summary>
public class SoundPlayer : SingleLODListener
{
	private AudioPool audioPool;

	public bool Shuffle;
	
	public int AudioPoolCapacity = 1; // default value
    public SoundSet SoundSet;
    public string SoundSetResource;
 
	// unity methods
    void Start()
	{
		// The pool is made before the sound set, so Play works as soon as an asynchronously loaded
		// set arrives; until then it plays nothing.
		this.audioPool = new AudioPool(gameObject, AudioPoolCapacity);

		if (SoundSet == null && !string.IsNullOrEmpty(SoundSetResource))
		{
		     // Load the prefab
		     var prefab = Resources.Load(SoundSetResource) as GameObject;
		
		     // Null means: Not found, or file has no main asset object, or, if an asset bundle, is not yet loaded.
		     if (prefab != null)
		     {
		          SoundSet = prefab.GetComponent<SoundSet>();
		     }
		     else
		     {
                var assetName = Path.GetFileNameWithoutExtension(SoundSetResource);
                // Asset names are stored lower case in the catalogue, so the file name is
                // normalised first.
                assetName = assetName.ToLower(); // always lower case in asset bundle
		          var request = AssetCatalogue.Instance.Request(assetName + ".prefab", false);
		          request.OnDone(() =>
		          {
		               var loadedPrefab = request.Asset as GameObject;
		               if (loadedPrefab != null)
		               {
		                    SoundSet = loadedPrefab.GetComponent<SoundSet>();
		
		                    if (SoundSet == null)
		                    {
		                         Debug.LogWarning("Requested asset " + request.AssetName + " does not contain a SoundSet!");
		                    }
		               }
		          });
		     }
       }
	}
 
	protected override void OnSwitched(bool value)
	{
		// LOD switches toggle the component, and Play is ignored while it is disabled.
		enabled = value;
	}

    public void Play()
    {
		if (!enabled)
		{
			return;
		}
		
		AudioSource source = null;
		if (this.audioPool != null)
		{
			source = this.audioPool.GetAudio();
		}
        
        if (source != null && SoundSet != null)
        {
			source.volume = SoundSet.Volume;
			source.minDistance = SoundSet.MinDistance;
			// The max distance is always 256 times the set's minimum distance.
			source.maxDistance = source.minDistance * 256;
			source.loop = false;
            source.clip = SoundSet.GetNextClip(Shuffle);
               
            source.Play();
        }
    }
}
