using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using Unity5AssetHandling;
using UnityEngine;

/// <summary>
/// Similar to PlayAmbientSoundAction, but loading an audio clip from an asset bundle and playing it at 
/// camera position.
/// </summary>
public class PlayAssetBundleSoundAction : Action<Message> {

	public override void Execute(IMessage<Message> message) { 
		Tuple<string, float> data = (Tuple<string, float>)message.Data;
		string audioFile = data.First;
		float volume = data.Second;

		// Asynchronous: the sound plays when the request completes, at the camera position at that
		// moment.
		AssetRequest request = AssetCatalogue.Instance.Request(audioFile);
		request.OnDone(delegate {
			// An asset that is not an AudioClip becomes null here and is logged in PlaySound.
			PlaySound(audioFile, volume, request.Asset as AudioClip);
		}
		);
	}

	private void PlaySound(string audioFilename, float volume, AudioClip clip) {
		if(clip == null) {
			Debug.LogError("[PlayAssetBundleSoundAction] Trying to play sound, but AudioClip is NULL: " + audioFilename);
			return;
		}

		AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
	}
}
