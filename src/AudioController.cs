/*
 * Keeps one audio object alive across scene loads. It mutes both music sources while sound is off,
 * fades the boost music volume toward a requested level, and plays one-shot effect clips.
 * SetBoostMusicVolume records a target and a start time, and each Update then eases the current
 * level toward that target.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour {

	public AudioSource BgMusicSource;
	public AudioSource BoostMusicSource;



	
	public float speedLevel = 0;			// music speed level
	public float duration;			// speed up / slow down duration

	private float targetVolumeLevel;		// speed up / slow down target
	private float start_change_time;		// lerp time counter

	[SerializeField]
	public AudioClip[] wooshSounds;
	public AudioClip purchaseSound;
	public AudioClip multiplierSound;
	public AudioClip mmmSound;
	public AudioClip mmmCountdown60Sound;
	public AudioClip mmmCountdown5Sound;

	private static AudioController _instance;
	public static AudioController instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType<AudioController>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		// if this is the first instance - make it a singleton and don't destroy it
		if(_instance == null || _instance == this)
		{
			_instance = this;
			
			AudioSource a = GetComponent<AudioSource>();
			a.loop = true;
			a.playOnAwake = false;
			DontDestroyOnLoad(gameObject);
		}
		// if another instance found - make this the old one and destroy self
		else if(_instance != this)
		{
			Destroy(gameObject);
		}
	}

	void Update () {
		// Muting returns before the fade step, so while sound is off the boost level stays frozen
		// and resumes easing once sound is re-enabled.
		if (!GlobalStat.inst.soundEnabled)
		{
			BgMusicSource.mute = true;
			BoostMusicSource.mute = true;
			return;
		}
		else
		{
			BgMusicSource.mute = false;
			BoostMusicSource.mute = false;
		}


		// Lerps from the current level, not the starting one, with a t that grows from 0 to 1 over
		// duration. This makes the fade faster than linear, and it lands exactly on the target
		// once duration has passed. For example, with duration 2 at one second in, t is 0.5, so
		// each frame closes half the remaining gap.
		speedLevel = Mathf.Lerp(speedLevel, targetVolumeLevel, Mathf.Clamp01((Time.time - start_change_time) / duration) );
		
		BoostMusicSource.volume = speedLevel;

	}

	public void PlayWooshSound()
	{
		if (!GlobalStat.inst.soundEnabled)
			return;
		// The int overload of Random.Range excludes the upper bound, so every clip in the array
		// can be picked.
		var index = Random.Range(0, wooshSounds.Length);
		AudioSource.PlayClipAtPoint(wooshSounds[index],Vector3.zero);
	}

	public void PlayMultiplierSound()
	{
		if (!GlobalStat.inst.soundEnabled)
			return;
		AudioSource.PlayClipAtPoint (multiplierSound, Vector3.zero);
	}
	
	public void PlayMmmSound()
	{
		if (!GlobalStat.inst.soundEnabled)
			return;
		AudioSource.PlayClipAtPoint(mmmSound, Vector3.zero);
	}
	public void PlayMmm5sCountdownSound()
	{
		if (!GlobalStat.inst.soundEnabled)
			return;
		AudioSource.PlayClipAtPoint(mmmCountdown5Sound, Vector3.zero);
	}
	public void PlayMmm60sCountdownSound()
	{
		if (!GlobalStat.inst.soundEnabled)
			return;
		AudioSource.PlayClipAtPoint(mmmCountdown60Sound, Vector3.zero);
	}

	public void PlayPurchaseSound()
	{
		if (!GlobalStat.inst.soundEnabled)
			return;
		AudioSource.PlayClipAtPoint(purchaseSound, Vector3.zero);
	}
	
	public void SetBoostMusicVolume(float boost)
	{
		start_change_time = Time.time;
		targetVolumeLevel = boost;
	}
}
