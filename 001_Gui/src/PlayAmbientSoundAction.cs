using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

/// <summary>
/// While each source is culled individually, if an AudioListener is between two AudioSources the audio is
/// cut anyway. Let's make sure we have a permanent Source for our ambient sounds by using the AudioListener as
/// parent for our ambient sources.
/// </summary>
public class PlayAmbientSoundAction : Action<Message> {

	public override void Execute(IMessage<Message> message) {
		// Data is (clip, volume). The source name "ambientSound_" plus the clip name is what
		// StopAmbientSoundAction matches by prefix.
		Tuple<AudioClip, float> data = (Tuple<AudioClip, float>)message.Data;
		AudioClip clip = data.First;
		float volume = data.Second;

		string goName = "ambientSound_" + clip.name;

		AudioListener listener = UnityEngine.Object.FindObjectOfType<AudioListener>();
		// Without a listener, no source is created.
		if(listener == null) {
			Debug.LogWarning("Cannot play ambient sound " + clip.name + ", AudioListener is NULL");
			return;
		}

		AudioSource src = new GameObject(goName).AddComponent<AudioSource>();
		src.clip = clip;
		src.volume = volume;
		src.loop = true;

		Transform t = src.gameObject.transform;
		// Parented at the listener's origin, so the source moves with it.
		t.parent = listener.transform;
		t.localPosition = Vector3.zero;

		src.Play();
	}
}
