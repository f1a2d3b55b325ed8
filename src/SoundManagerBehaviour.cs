/*
 * Plays sound effects by string id in response to PlaySoundEvent messages while the component is
 * enabled. Awake groups the inspector entries by id, so several clips can share one id and one is
 * picked at random per play. Each play creates a temporary AudioSource object that destroys itself
 * after the clip's length. The volume is a saved preference multiplied by the per-sound volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundSetting
{
	public string _id;
	public AudioClip _clip;
	public bool _useRandom;
	public float _volume = 1f;
}

public class SoundManagerBehaviour : MonoBehaviour
{
	public SoundSetting[] _sounds;

	private float _soundVolume;

	private AudioSource _levelMusic;

	/// <summary>
	/// Built once in Awake; entries with an empty id or no clip are skipped, so every list holds at
	/// least one entry.
	/// </summary>
	private Dictionary<string, List<SoundSetting>> _mappedSounds = new Dictionary<string, List<SoundSetting>>();

	private float _lastSoundTimestamp;

	public void OnEnable()
	{
		EventAggregator.GetEvent<PlaySoundEvent>().Subscribe(OnPlaySound);
	}

	public void OnDisable()
	{
		EventAggregator.GetEvent<PlaySoundEvent>().Unsubscribe(OnPlaySound);
	}

	public void Awake()
	{
		if (_levelMusic != null)
		{
			_levelMusic.volume = PlayerPrefs.GetFloat("_musicVolume", VolumeControllerBehaviour._VOLOFF);
		}
		// Saved sound volume, which defaults to VolumeControllerBehaviour._VOLOFF when no
		// preference is stored.
		_soundVolume = PlayerPrefs.GetFloat("_soundVolume", VolumeControllerBehaviour._VOLOFF);
		foreach (SoundSetting soundSetting in _sounds)
		{
			if (!string.IsNullOrEmpty(soundSetting._id) && soundSetting._clip != null)
			{
				if (!_mappedSounds.ContainsKey(soundSetting._id))
				{
					_mappedSounds[soundSetting._id] = new List<SoundSetting>();
				}
				_mappedSounds[soundSetting._id].Add(soundSetting);
			}
		}
	}

	public AudioSource PlayClipAt(AudioClip clip, Vector3 pos)
	{
		GameObject tempAudio = new GameObject("TempAudio");
		tempAudio.transform.position = pos;
		AudioSource audioSource = tempAudio.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.Play();
		UnityEngine.Object.Destroy(tempAudio, clip.length);
		return audioSource;
	}

	protected bool CheckLastPlayed(string id)
	{
		// Only ids containing "spawn" are throttled: such a sound within 0.1 seconds of the
		// previous one is dropped. All such ids share one timestamp.
		if (!id.Contains("spawn"))
		{
			return false;
		}
		if (Time.timeSinceLevelLoad - _lastSoundTimestamp < 0.1f)
		{
			return true;
		}
		_lastSoundTimestamp = Time.timeSinceLevelLoad;
		return false;
	}

	public void OnPlaySound(string id)
	{
		if (!CheckLastPlayed(id))
		{
			if (_mappedSounds.ContainsKey(id))
			{
				List<SoundSetting> list = _mappedSounds[id];
				// The integer Random.Range excludes its upper bound, so any index in the list can
				// be chosen.
				SoundSetting soundSetting = list[UnityEngine.Random.Range(0, list.Count)];
				AudioSource audioSource = PlayClipAt(soundSetting._clip, Vector3.zero);
				audioSource.volume = _soundVolume * soundSetting._volume;
				if (soundSetting._useRandom)
				{
					audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.3f);
					// Randomized sounds get a pitch of 0.9 to 1.3 and a volume scaled by 0.8 to
					// 1.2, then clamped to 0 to 1, e.g. 0.5 × 1.2 × 1 = 0.6.
					audioSource.volume = Math.Min(1f, Math.Max(0f, _soundVolume * UnityEngine.Random.Range(0.8f, 1.2f) * soundSetting._volume));
				}
				if (id.Equals("level_succesful") || id.Equals("level_failed"))
				{
					// End-of-level sounds stop the level music by destroying its object.
					UnityEngine.Object.Destroy(MonobehaviourSingleton<LevelLoader>.Instance().GetCurLevelMusicObject());
				}
			}
			else
			{
				LoggerManager.Error("SoundManager::OnPlaySound: ID not found: " + id);
			}
		}
	}
}
