/*
 * Treats the message data as a Resources path, loads that AudioClip and plays it once at the main
 * camera's position.
 */
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public class Play2dSoundAction : Action<Message> {

	public override void Execute(IMessage<Message> message) {
		string data = (string)message.Data;
		AudioClip clip = (AudioClip)Resources.Load(data);

		AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
	}
}
