/*
 * Keeps sound and music volumes in line with user settings by reacting to volume, mute,
 * level-loaded and cutscene messages. Sound goes to the global AudioListener volume, and music
 * goes to the current level's MusicBox through UserVolume. Each loaded level gets a new music box,
 * either from the space prefab placed under the listener or from the room's music resource. The
 * stored settings are then applied to it. While muted, both volumes are forced to zero.
 */
using System;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

public class SoundMediator : View<Message> {
	public new const string NAME = "SoundMediator";

	private MusicBox musicBox;

	private bool soundMuted;

	private float musicVolume;

	public SoundMediator() : base(NAME) {}

	public override void OnAfterAttach() {
		base.AddMessageInterest(Message.SettingChangedSoundVolume);
		base.AddMessageInterest(Message.SettingChangedMusicVolume);
		base.AddMessageInterest(Message.LevelLoaded);
		base.AddMessageInterest(Message.SettingChangedMuteSound);
		base.AddMessageInterest(Message.CutsceneMuteGameMusic);
	}

	public override void ReceiveMessage(IMessage<Message> message) {
		switch(message.Id) {
		case Message.SettingChangedSoundVolume:
			AdjustSoundVolume((float)message.Data);
			break;
		case Message.SettingChangedMusicVolume:
			AdjustMusicVolume((float)message.Data);
			break;
		case Message.LevelLoaded:
			OnLevelLoaded((GameLevel)message.Data);
			break;
		case Message.SettingChangedMuteSound:
			// Re-reads both volumes from the settings provider so that the new mute flag, whether
			// on or off, takes effect at once.
			soundMuted = (bool)message.Data;
			ApplyCurrentValues();
			break;
		case Message.CutsceneMuteGameMusic:
			bool mute = (bool)message.Data;
			MuteMusic(mute);
			break;
		}
	}


	private void OnLevelLoaded(GameLevel level) {
		CreateMusicBox(level);

		if(musicBox == null) {
			return;
		}

		ApplyCurrentValues();
	}

	private void ApplyCurrentValues() {
		SettingsDataProvider settings = (OwnerFacade.FetchDataProvider("SettingsDataProvider") as SettingsDataProvider);
		AdjustSoundVolume(settings.CurrentSettings.SoundVolume);
		AdjustMusicVolume(settings.CurrentSettings.MusicVolume);
	}

	private void CreateMusicBox(GameLevel level) {
		// Cleared first, so a level whose box can't be created leaves no reference to the previous
		// box, and music adjustments do nothing.
		musicBox = null;
		// space level?
		if(level is SpaceLevel) {
			musicBox = GameObject.Instantiate(SpaceExposer.GetInstance().MusicBoxPrefab) as MusicBox;
			AudioListener al = UnityEngine.Object.FindObjectOfType<AudioListener>();
			musicBox.transform.parent = al.transform;
			musicBox.transform.localPosition = Vector3.zero;
		} else if(level is RoomLevel) {
			RoomLevel room = (RoomLevel)level;
			// Room music is loaded from Resources under "Fx/" plus the room card's music name; a
			// missing prefab leaves musicBox null and is logged below.
			GameObject prefab = Resources.Load("Fx/" + room.Card.music, typeof(GameObject)) as GameObject;
			if(prefab != null) {
				musicBox = GameObject.Instantiate(prefab.GetComponent<MusicBox>());
			}
		}

		if(musicBox == null) {
			Debug.LogError("Couldn't create music box for level: " + level.name);
			return;
		}
		AdjustMusicVolume(musicVolume);
	}

	private void AdjustSoundVolume(float soundVolume) {
		if(soundMuted) {
			soundVolume = 0;
		}

		AudioListener.volume = soundVolume;
	}

	private void AdjustMusicVolume(float newMusicVolume) {
		// Stored even when no music box exists, so CreateMusicBox can apply it to the next box.
		musicVolume = newMusicVolume;

		if(musicBox == null) {
			return;
		}

		if(soundMuted) {
			musicVolume = 0;
		}

		musicBox.UserVolume = musicVolume;
	}

	private void MuteMusic(bool muteMusic){
		if(musicBox == null) {
			return;
		}

		musicBox.Mute(muteMusic);
	}
}
