/*
 * Plays background music for the current mood, alternating each track with a stretch of silence
 * and crossfading between two looping AudioSources. Update ramps the main source toward Volume()
 * and the other toward zero. When the current loop time runs out, it switches between silence and
 * the next record in the mood's order array. Clips come from the asset catalogue and are cached by
 * lowercased name plus ".wav". If a clip is not ready when its track starts, Update retries during
 * the first half of the loop. The mood indices are static, so the order carries on across
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicBox : MonoBehaviour
{
    public float DesignVolume = 1f;
    public float UserVolume;
    public float TrackFadeLength = 20f;
    public float MoodFadeLength = 5f;
    public MusicBoxRecord[] CalmRecords;
    public MusicBoxRecord[] TensionRecords;
    public MusicBoxRecord[] BattleRecords;
    public int[] CalmRecordsOrder;
    public int[] TensionRecordsOrder;
    public int[] BattleRecordsOrder;
    public float SilenceDuration;
    private float fadeLength;
    private MusicBoxMood mood;
    /// <summary>
    /// ValidXIndex wraps these by the order length, so each order array used must be non-empty.
    /// </summary>
    private static uint calmIndex;
    private static uint tensionIndex;
    private static uint battleIndex;
    private bool playing = true;
    private float loopStartTime;
    private float loopDuration;
    private AudioSource mainAudio;
    private AudioSource extraAudio;
    private AudioSource audio1;
    private AudioSource audio2;
    private readonly Dictionary<string, AudioClip> clipCache = new Dictionary<string, AudioClip>();
    private bool silence;
    private MusicBoxRecord currentRecord;
    private Unity5AssetHandling.AssetRequest request;
    private float muteVolume = 1f;
    private int muteTweenId;

    private float Volume()
    {
        // For example, UserVolume 0.5 with DesignVolume 1 and no mute gives 0.5.
        return UserVolume * DesignVolume * muteVolume;
    }

    private uint ValidCalmIndex()
    {
        return calmIndex % (uint)CalmRecordsOrder.Length;
    }

    private uint ValidTensionIndex()
    {
        return tensionIndex % (uint)TensionRecordsOrder.Length;
    }

    private uint ValidBattleIndex()
    {
        return battleIndex % (uint)BattleRecordsOrder.Length;
    }

    public MusicBoxMood Mood
    {
        get { return mood; }
        set
        {
            // Any real change makes the next Update start a track of the new mood at once. Calm
            // keeps the current fadeLength, while other moods switch to MoodFadeLength.
            if (mood != value)
            {
                mood = value;
                if (mood == MusicBoxMood.Calm)
                {
                    silence = true;
                    loopStartTime = float.NegativeInfinity;
                    loopDuration = 0;
                    return;
                }
                fadeLength = MoodFadeLength;
                Reset();
            }
        }
    }

    private void Awake()
    {
        audio1 = gameObject.AddComponent<AudioSource>();
        audio2 = gameObject.AddComponent<AudioSource>();
        // Both sources ignore the listener volume, so only Volume() sets loudness.
        audio1.ignoreListenerVolume = true;
        audio1.loop = true;
        audio2.ignoreListenerVolume = true;
        audio2.loop = true;
        mainAudio = audio1;
        extraAudio = audio2;
        fadeLength = TrackFadeLength;
        // Makes the first Update start a track immediately.
        Reset();
    }

    private void Start()
    {
        // Лежа получаем индекс клипа и запускаем загрузку клипа.
        if (CalmRecords.Length > 0 && CalmRecordsOrder.Length > 0)
        {
            // Each call replaces the single tracked request, so only the last started load remains
            // tracked in request.
            GetClip(CalmRecords[CalmRecordsOrder[ValidCalmIndex()]].ClipName);
        }
        if (TensionRecords.Length > 0 && TensionRecordsOrder.Length > 0)
        {
            GetClip(TensionRecords[TensionRecordsOrder[ValidTensionIndex()]].ClipName);
        }
        if (BattleRecords.Length > 0 && BattleRecordsOrder.Length > 0)
        {
            GetClip(BattleRecords[BattleRecordsOrder[ValidBattleIndex()]].ClipName);
        }
    }

    private void Update()
    {
        float volume = Volume();
        // Linear fade: with volume 1 and fadeLength 20, the main source goes from 0 to full in 20
        // s and the outgoing source falls at the same rate.
        mainAudio.volume = Mathf.Clamp(mainAudio.volume + Time.deltaTime * volume / fadeLength, 0, volume);
        extraAudio.volume = Mathf.Clamp(extraAudio.volume - Time.deltaTime * volume / fadeLength, 0, volume);
        if (extraAudio.volume == 0)
        {
            extraAudio.Stop();
        }

        if (playing)
        {
            // Прошло время заиграть тишине или треку
            if (Time.time > loopStartTime + loopDuration)
            {
                // loopStartTime and loopDuration bound the current track or silence.
                loopStartTime = Time.time;
                if (silence)
                {
                    silence = false;
                    currentRecord = NextRecord();
                    Log.Add("Current track: " + currentRecord.ClipName);
                    AudioClip audioClip = GetClip(currentRecord.ClipName);
                    // The swap happens even when the clip is still loading (null), so the old
                    // track fades out meanwhile.
                    ChangeClip(audioClip);
                    loopDuration = currentRecord.LoopDuration;
                }
                else
                {
                    silence = true;
                    fadeLength = TrackFadeLength; // плавно скрываем трек
                    ChangeClip(null);
                    loopDuration = SilenceDuration;
                }
            }
            // Если клипа нет и надо играть трек
            else if (!silence && mainAudio.clip == null)
            {
                // И до конца еще больше половины времени не израсходовано
                if (Time.time < loopStartTime + loopDuration / 2)
                {
                    // Пробуем получить клип
                    AudioClip audioClip = GetClip(currentRecord.ClipName);
                    // И если получился - играем.
                    if (audioClip != null)
                    {
                        // Starts at zero so the Update fade-in applies to the late clip too.
                        Log.Add("Afterset: " + currentRecord.ClipName);
                        mainAudio.clip = audioClip;
                        mainAudio.volume = 0;
                        mainAudio.Play();
                    }
                }
            }
        }
    }

    private AudioClip GetClip(string clipName)
    {
        // For example, "Battle_01" becomes "battle_01.wav".
        clipName = clipName.ToLowerInvariant() + ".wav";
        if (clipCache.ContainsKey(clipName))
        {
            return clipCache[clipName];
        }
        // A pending request for the same clip returns null until done; asking for another clip
        // replaces the request.
        if (request != null && request.AssetName == clipName)
        {
            if (request.IsDone)
            {
                return CacheClip(clipName, (AudioClip)request.Asset);
            }
            return null;
        }
        // Лежа получаем ассет клипа
        request = Unity5AssetHandling.AssetCatalogue.Instance.Request(clipName, false);
        if (request.IsDone)
        {
            AudioClip audioClip = (AudioClip)request.Asset;
            if (audioClip == null)
            {
                Debug.LogError("AudioClip claimed downloaded but is still NULL!!!");
            }
            // A null asset is cached too, so later lookups return null without requesting again.
            return CacheClip(clipName, audioClip);
        }
        return null;
    }

    private AudioClip CacheClip(string clipName, AudioClip audioClip)
    {
        // Add throws on a duplicate key; callers reach it only after a cache miss.
        clipCache.Add(clipName, audioClip);
        request = null;
        return audioClip;
    }

    /// <summary>
    /// Returns the record at the mood index, advances the index and preloads the following clip.
    /// For example, order {2,0,1} at index 0 returns record 2 and preloads record 0.
    /// </summary>
    private MusicBoxRecord NextRecord()
    {
        MusicBoxRecord record = null;
        string clipName = null;
        switch (mood)
        {
            case MusicBoxMood.Calm:
                record = CalmRecords[CalmRecordsOrder[ValidCalmIndex()]];
                ++calmIndex;
                clipName = CalmRecords[CalmRecordsOrder[ValidCalmIndex()]].ClipName;
                break;
            case MusicBoxMood.Tension:
                record = TensionRecords[TensionRecordsOrder[ValidTensionIndex()]];
                ++tensionIndex;
                clipName = TensionRecords[TensionRecordsOrder[ValidTensionIndex()]].ClipName;
                break;
            case MusicBoxMood.Battle:
                record = BattleRecords[BattleRecordsOrder[ValidBattleIndex()]];
                ++battleIndex;
                clipName = BattleRecords[BattleRecordsOrder[ValidBattleIndex()]].ClipName;
                break;
        }
        GetClip(clipName);
        return record;
    }

    private void ChangeClip(AudioClip clip)
    {
        // The old main source becomes the fading-out one; the new main starts silent and rises in
        // Update.
        SwapAudios();
        mainAudio.clip = clip;
        mainAudio.volume = 0;
        if (clip != null)
        {
            mainAudio.Play();
        }
    }

    private void SwapAudios()
    {
        if (mainAudio == audio1)
        {
            mainAudio = audio2;
            extraAudio = audio1;
        }
        else
        {
            mainAudio = audio1;
            extraAudio = audio2;
        }
    }

    /// <summary>
    /// A start of negative infinity makes the loop look finished, forcing a transition on the next
    /// Update.
    /// </summary>
    private void Reset()
    {
        silence = true;
        loopStartTime = float.NegativeInfinity;
        loopDuration = 0;
    }

    public void Play()
    {
        playing = true;
        fadeLength = TrackFadeLength;
        Reset();
    }

    /// <summary>
    /// Fades the track out over MoodFadeLength and halts scheduling until Play resets it.
    /// </summary>
    public void Stop()
    {
        playing = false;
        fadeLength = MoodFadeLength;
        ChangeClip(null);
    }

    public void Mute(bool mute)
    {
        float targetVolume = mute ? 0f : 1f;
        // Cancels any running mute tween so two do not fight over muteVolume; the new one runs 2 s
        // from the current value.
        LeanTween.cancel(gameObject, muteTweenId);
        muteTweenId = LeanTween.value(gameObject, f => muteVolume = f, muteVolume, targetVolume, 2f).uniqueId;
    }
}
