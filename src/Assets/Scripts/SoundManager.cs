/*
 * Plays short sound effects and stores the music volume. PlayAudio uses the first idle AudioSource
 * on this object and adds a new one when all are busy, so overlapping effects each get their own
 * source. The named methods each pass one clip. Music volume is applied to GameManager.GM.MM.AS
 * and saved through EncryptPrefs under "Music".
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager SM;

    public AudioClip ButtonClick;
	public AudioClip Alret;
	public AudioClip Info;
	public AudioClip Trigger;
	public AudioClip Pick;
    public AudioClip Jump;
	public AudioClip Lock;
    public AudioClip Lockoff;
    public AudioClip Get;
	public AudioClip Speed;
	public AudioClip Heal;
	public AudioClip Chat;
	public AudioClip LevelUp;
	public AudioClip Expup;
	public AudioClip Low;
	public AudioClip List;

	public AudioClip CountSound;
	public AudioClip GameStart;

	public AudioClip[] Music;
	// Use this for initialization
	void Start () {
		// Also restores the saved music volume, 0.5 by default, onto the music source.
		SM = this;
		GameManager.GM.MM.AS.volume = AvoEx.EncryptPrefs.GetFloat ("Music", 0.5f);
	}

	public void MusicVolume(float m)
	{
		GameManager.GM.MM.AS.volume = m;
		AvoEx.EncryptPrefs.SetFloat ("Music", m);
		AvoEx.EncryptPrefs.Save ();
	}

	public void ButtonSound()
	{
		PlayAudio (ButtonClick);
	}

	public void AlretSound()
    {
        PlayAudio(Alret);
    }

	public void InfoSound()
	{
		PlayAudio (Info);
	}

	public void TriggerSound()
	{
		PlayAudio (Trigger);
	}

    public void PickSound()
    {
        PlayAudio(Pick);
    }

    public void LowSound()
    {
        PlayAudio(Low);
    }

    public void ListSound()
    {
        PlayAudio(List);
    }

    public void CountSoundSound()
    {
        PlayAudio(CountSound);
    }

    public AudioClip getMusic()
    {
        // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // picked; an empty array makes the index access throw.
        return Music[Random.Range(0, Music.Length)];
    }

    public void setSoundVolume(float f)
    {
        // AudioListener.volume scales every sound in the scene, music included.
        AudioListener.volume = f;
    }

    public void setMusicVolume(float f)
    {
        // Stores half the value under MusicVolume, e.g. 0.8 is saved as 0.4; the playing source is
        // not changed.
        PlayerPrefs.SetFloat("MusicVolume", f * 0.5f);
        PlayerPrefs.Save();
    }

    public void PlayAudio(AudioClip ac)
    {
        bool source = false;

        // Added sources are never removed, so the pool grows to the largest number of sounds that
        // have played at once.
        AudioSource[] sources = GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            if (!sources[i].isPlaying)
            {
                source = true;
                PlaySource(sources[i], ac, 1f);
                break;
            }
        }

        if (!source)
        {
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            newSource.playOnAwake = false;
            PlaySource(newSource, ac, 1f);
        }
    }

    void PlaySource(AudioSource ads, AudioClip ac, float volume)
    {
        ads.playOnAwake = false;
        ads.clip = ac;
        ads.volume = volume;
        ads.Play();
    }
}
