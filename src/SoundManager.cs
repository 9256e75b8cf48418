/*
 * A single sound manager that lives across scene loads and is reached through its static members.
 * Awake adds three AudioSources to its own object: one for UI one-shots, one for the main music
 * track and one for the shop track. Both music tracks loop from Start, and the game switches
 * between them by volume, never by stopping one. On/off settings are saved with PlayerPrefsX and
 * read back into volumes. Positioned effects go through a pool of sources set in the inspector,
 * and ads can mute every effect source for a while.
 */
using UnityEngine;
using DG.Tweening;

public class SoundManager : MonoBehaviour
{
	public AudioClip waterSplashSFX;
	public AudioClip openCapsuleSFX;
	public AudioClip poofSFX;
	public AudioClip poofUnlockSFX;
	public AudioClip UISlideInSFX;
	public AudioClip UISlideOutSFX;
	public AudioClip tapSound;
    public AudioClip tapCancelSound;
	public AudioClip soccerBallHitSFX;
	public AudioClip soccerSFX;
	public AudioClip tennisSFX;
	public AudioClip baseballSFX;
	public AudioClip basketballSFX;
	public AudioClip golfBallSFX;
	public AudioClip bowlingSFX;
	public AudioClip bowlingPinHitSFX;
	public AudioClip elevatorDingSFX;
	/// <summary>
	/// Each pool is sampled at random by the matching static property below, so each array must
	/// hold at least one clip.
	/// </summary>
	public AudioClip[] ballHitSound1;
	public AudioClip[] ballHitSound2;
	public AudioClip[] ballHitSound3;
	public AudioClip[] pocketHitSound;
	public AudioClip successSound;
	/// <summary>
	/// Awake reads index 0 as the main track and index 1 as the shop track, so this array needs at
	/// least two clips.
	/// </summary>
	public AudioClip[] music;
	public AudioClip doorTrapCloseSFX;
	public AudioClip doorTrapOpenSFX;
	/// <summary>
	/// Set while an ad mutes sound, so that PlaySFXInArray leaves a pooled source at volume 0
	/// instead of raising it.
	/// </summary>
	private bool isAdOn; 
	public AudioClip unlockNewHatSFX;

    public enum Music
	{
		MainMusic = 0,
		ShopMusic = 1
	};

	/// <summary>
	/// Set by the first instance in Awake, and every static member reads it, so none of them may
	/// run before that Awake.
	/// </summary>
	public static SoundManager instance;
	private AudioSource sfxAudio;
	private AudioSource musicAudio;
	private AudioSource musicShopAudio;
    /// <summary>
    /// Pool for positioned effects, filled in the inspector; PlaySFXInArray uses the first idle
    /// source in it.
    /// </summary>
    public AudioSource[] audioSourceArray;

    private bool isSFXOn;
	private bool isMusicOn;
	/// <summary>
	/// True only while PauseMusic holds the main track paused, so UnPauseMusic resumes nothing it
	/// did not pause itself.
	/// </summary>
	private bool isMainMusicPaused;
	private Music currentMusic;

	private void Awake()
	{
		// A second copy destroys only this component, not its GameObject, and the first instance
		// stays in place.
		if(instance != null)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(this);
		instance = this;

		sfxAudio = gameObject.AddComponent<AudioSource>();
		musicAudio = gameObject.AddComponent<AudioSource>();
		musicShopAudio = gameObject.AddComponent<AudioSource>();

		musicAudio.clip = music[0];
		musicShopAudio.clip = music[1];

		sfxAudio.playOnAwake = false;
		musicAudio.playOnAwake = true;
		musicShopAudio.playOnAwake = true;

		// The shop track starts silent. Both tracks then play together and PlayMusic picks the
		// audible one by volume.
		musicShopAudio.volume = 0.0f;

		musicAudio.loop = true;
		musicShopAudio.loop = true;

		// Needs the sources created above, because both calls write their volumes. currentMusic is
		// still MainMusic here, so the main track gets volume 1, or 0 with music off.
		UpdateMusicPreference();
		UpdateSFXPreference();

		musicAudio.loop = true;
	}

	void Start() 
	{
		// Both tracks start together, including the silent shop track.
		musicAudio.Play();
		musicShopAudio.Play();
	}

	void OnApplicationFocus(bool hasFocus)
	{
		instance = this;
	}

	public static AudioClip BallHitSFX1
	{
		get 
		{
			// Random.Range over ints excludes its upper bound, so the index is always within the
			// array. An empty array throws.
			return instance.ballHitSound1 [Random.Range (0, instance.ballHitSound1.Length)];
		}
	}

	public static AudioClip BallHitSFX2
	{
		get 
		{
			return instance.ballHitSound2 [Random.Range (0, instance.ballHitSound2.Length)];
		}
	}

	public static AudioClip BallHitSFX3
	{
		get 
		{
			return instance.ballHitSound3 [Random.Range (0, instance.ballHitSound3.Length)];
		}
	}
		
	public static AudioClip PocketHitSFX
	{
		get 
		{
			return instance.pocketHitSound [Random.Range (0, instance.pocketHitSound.Length)];
		}
	}

	public static bool IsSFXOn
	{
		get
		{
			return instance.isSFXOn;
		}
	}

	public static bool IsMusicOn
	{
		get
		{
			return instance.isMusicOn;
		}
	}
		
	public static void PlaySFXInArray(AudioClip clipSFX, Vector3 pos, float volume = 1f)
	{
		if (clipSFX == null)
		{
			return;
		}
		// When every pooled source is busy, the clip is dropped.
		for(int i = 0; i < instance.audioSourceArray.Length; i++)
		{
			if(!instance.audioSourceArray[i].isPlaying)
			{
				instance.audioSourceArray[i].clip = clipSFX;
				// With SFX off or an ad playing, the source keeps the volume 0 set by
				// UpdateSFXPreference or MuteSFXForAds.
				if (instance.isSFXOn && !instance.isAdOn)
				{
					instance.audioSourceArray [i].volume = volume;
				}

				// Moves the source itself, so the sound comes from pos.
				instance.audioSourceArray[i].transform.position = pos;
				instance.audioSourceArray[i].PlayOneShot(clipSFX);
				return;
			}
		}
	}

	public static void PlayCancelSFX()
	{
		instance.sfxAudio.PlayOneShot(instance.tapCancelSound);
	}

	public static void PlayTapSFX()
	{
		if (instance.tapSound != null)
			instance.sfxAudio.PlayOneShot (instance.tapSound);
	}

	public static void UpdateMusicPreference()
	{
		instance.isMusicOn = PlayerPrefsX.GetBool("MusicOnPref", true);
        // The saved preference overwrites any volume set earlier by PlayMusic or FadeMusicTo, on
        // the track that is playing now.
        PlayMusic(instance.currentMusic, 1.0f);
	}

	public static void SetSFXOn(bool input)
	{
		// Saves the choice; UpdateSFXPreference then reads it back and applies it to every source.
		instance.isSFXOn = input;
        PlayerPrefsX.SetBool("SfxOnPref", input);
        SoundManager.UpdateSFXPreference ();
	}

	public static void SetMusicOn(bool input)
	{
		instance.isMusicOn = input;
        PlayerPrefsX.SetBool("MusicOnPref", input);
        SoundManager.UpdateMusicPreference ();
	}

	public static void UpdateSFXPreference()
	{
		instance.isSFXOn = PlayerPrefsX.GetBool("SfxOnPref", true);
		instance.sfxAudio.volume = instance.isSFXOn ? 1.0f : 0.0f;

        for(int i = 0; i < instance.audioSourceArray.Length; i++)
        {
            instance.audioSourceArray[i].volume = instance.isSFXOn ? 1.0f : 0.0f;
        }
	}

	public static void MuteSFXForAds()
	{
		instance.isAdOn = true;
		// isAdOn is set even with SFX off, so PlaySFXInArray won't raise volumes during the ad.
		// With SFX off every source is already at 0.
		if (!instance.isSFXOn) 
		{
			return;
		}

		instance.sfxAudio.volume = 0.0f;
		for(int i = 0; i < instance.audioSourceArray.Length; i++)
		{
			instance.audioSourceArray[i].volume = 0.0f;
		}
	}

	public static void UnMuteSFXForAds()
	{
		instance.isAdOn = false;
		if (!instance.isSFXOn) 
		{
			return;
		}

		instance.sfxAudio.volume = 1.0f;
		for(int i = 0; i < instance.audioSourceArray.Length; i++)
		{
			instance.audioSourceArray[i].volume = 1.0f;
		}
	}

	public static void PauseMusic()
	{
		// Only the main track is paused; the shop track keeps playing.
		if (instance.musicAudio.isPlaying)
		{
			instance.musicAudio.Pause();
			instance.isMainMusicPaused = true;
		}
	}

	public static void UnPauseMusic()
	{
		if (instance.isMainMusicPaused) 
		{
			instance.musicAudio.UnPause();
			instance.isMainMusicPaused = false;
		}
	}

	public static void PlayMusic(SoundManager.Music musicType, float vol)
	{
		// Recorded even with music off, so UpdateMusicPreference can later restore the right
		// track.
		instance.currentMusic = musicType;
		// if main music
		if (musicType == SoundManager.Music.MainMusic) 
		{
			instance.musicShopAudio.volume = 0f;
			instance.musicAudio.volume = instance.isMusicOn ? vol : 0.0f;
		} 
		else
		{
			instance.musicAudio.volume = 0f;
			instance.musicShopAudio.volume = instance.isMusicOn ? vol : 0.0f;
		}
	}

	public static void StopMainMusic()
	{
		instance.musicAudio.Stop();
	}

    public static void FadeMusicTo(float volume, float time, float delay)
    {
		if (instance.isMusicOn)
		{
			// Tweens only the main track's volume, starting after delay. With music off nothing
			// happens, so the track stays silent.
			instance.musicAudio.DOFade(volume, time).SetDelay(delay);
		}
    }
}
