/*
 * Stops a looping ambient sound by destroying the first AudioSource under the AudioListener whose
 * object name starts with "ambient" and whose clip matches the message's clip. That is how
 * PlayAmbientSoundAction names and parents its sources. Only one source is removed per message.
 */
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public class StopAmbientSoundAction : Action<Message> {

	public override void Execute(IMessage<Message> message) {
		AudioClip clip = (AudioClip)message.Data;

		// search ambient source, stop
		AudioListener listener = UnityEngine.Object.FindObjectOfType<AudioListener>();
		if(listener == null) {
			Debug.LogWarning("Cannot stop ambient sound " + clip.name + ", AudioListener is NULL");
			return;
		}

		AudioSource[] audioSources = listener.GetComponentsInChildren<AudioSource>();
		for(int i = 0; i < audioSources.Length; ++i) {
			AudioSource source = audioSources[i];

			if(!source.gameObject.name.StartsWith("ambient")) {
				continue;
			}
			if(source.clip == clip) {
				UnityEngine.Object.Destroy(source.gameObject);
				return;
			}
		}
	}
}
