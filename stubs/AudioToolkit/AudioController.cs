// Stand-in for the asset-store audio package that SoundManager calls: a small working replacement
// written from its callers. Categories of clips, each clip named as its audio ID, with a volume; Play
// starts a clip on a new object at its category's volume.
using System.Collections.Generic;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// The scene's one T.
	/// </summary>
	public static T Instance
	{
		get { return FindObjectOfType<T>(); }
	}
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	public AudioCategory[] categories;

	public static AudioCategory GetCategory (string name)
	{
		foreach (AudioCategory category in Instance.categories)
		{
			if (category.Name == name)
				return category;
		}
		return null;
	}

	public static AudioObject Play (string audioID)
	{
		foreach (AudioCategory category in Instance.categories)
		{
			foreach (AudioClip clip in category.clips)
			{
				if (clip.name == audioID)
					return category.Play(clip);
			}
		}
		return null;
	}
}

public class AudioCategory
{
	public string Name;
	public AudioClip[] clips;

	private float volume = 1f;
	private List<AudioObject> started = new List<AudioObject>();

	/// <summary>
	/// A change also reaches the category's sounds already playing.
	/// </summary>
	public float Volume
	{
		get { return volume; }
		set
		{
			volume = value;
			foreach (AudioObject audioObject in started)
			{
				if (audioObject.primaryAudioSource.isPlaying)
					audioObject.primaryAudioSource.volume = value;
			}
		}
	}

	internal AudioObject Play (AudioClip clip)
	{
		GameObject go = new GameObject(clip.name);
		AudioObject audioObject = go.AddComponent<AudioObject>();
		audioObject.primaryAudioSource = go.AddComponent<AudioSource>();
		audioObject.primaryAudioSource.clip = clip;
		audioObject.primaryAudioSource.volume = volume;
		audioObject.primaryAudioSource.Play();
		started.Add(audioObject);
		return audioObject;
	}
}

public class AudioObject : MonoBehaviour
{
	public AudioSource primaryAudioSource;
}
