/*
 * Plays interface sounds through one lazily added AudioSource on a singleton, which is
 * instantiated from a resource prefab on first access. Each On method passes its clip to PlayOnce,
 * which ignores requests while a sound is still playing.
 */
using UnityEngine;

public class GUISound : MonoBehaviour 
  {
  public float Volume = 1.0f;

  public AudioClip MouseOver;
  public AudioClip Select;
  public AudioClip WindowClose;
  public AudioClip Buy;
  public AudioClip Equip;
  public AudioClip IllegalAction;
  public AudioClip LevelUp;
  public AudioClip CountdownClockCompleted;
  public AudioClip BlinkerSound;

  private AudioSource _guiAudio;

  AudioSource guiAudio
    {
    get
      {
      if(_guiAudio == null)
        {
        _guiAudio = gameObject.AddComponent<AudioSource>();
        _guiAudio.playOnAwake = false;
        _guiAudio.loop = false;
        // Volume is read only when the source is created, so later changes to Volume do not reach
        // it.
        _guiAudio.volume = Volume;
        }
      return _guiAudio;
      }
    }

  private static GUISound instance;
  public static GUISound Instance
    {
    get
      {
      if (instance == null)
        {
        // The prefab must carry a GUISound component. Otherwise instance stays null, and the
        // prefab is loaded and instantiated again on every access.
        GameObject prefab = (GameObject)Resources.Load("Fx/GUISound");
        GameObject inst = GameObject.Instantiate(prefab);
        instance = inst.GetComponent<GUISound>();
        }
      return instance;
      }
    }


  public void PlayOnce(AudioClip clip)
    {
    if (guiAudio.isPlaying)
      return;
    guiAudio.clip = clip;
    guiAudio.Play();
    }

  public void OnMouseOver()
    {
    PlayOnce(MouseOver);
    }

  public void OnSelect()
    {
    PlayOnce(Select);
    }

  public void OnWindowClose()
    {
    PlayOnce(WindowClose);
    }

  public void OnBuy()
    {
    PlayOnce(Buy);
    }

  public void OnEquip()
    {
    PlayOnce(Equip);
    }

  public void OnIllegalAction()
    {
    PlayOnce(IllegalAction);
    }

  public void OnLevelUp()
    {
    PlayOnce(LevelUp);
    }

  public void OnCountdownClockCompleted()
    {
    PlayOnce(this.CountdownClockCompleted);
    }

  public void OnBlinkerBlinks()
    {
    this.PlayOnce(this.BlinkerSound);
    }
  }
