// Stand-in for the asset-store audio package that SoundManager calls: a small working replacement
// written from its callers. Categories of clips, each clip named as its audio ID, with a volume; Play
// starts a clip on a new object at its category's volume.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	// The scene's one T.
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
		return Instance.categories.FirstOrDefault(c => c.Name == name);
	}

	public static AudioObject Play (string audioID)
	{
		AudioCategory category = Instance.categories.First(c => c.clips.Any(clip => clip.name == audioID));
		return category.Play(category.clips.First(clip => clip.name == audioID));
	}
}

public class AudioCategory
{
	public string Name;
	public AudioClip[] clips;

	private float volume = 1f;
	private List<AudioObject> started = new List<AudioObject>();

	// A change also reaches the category's sounds already playing.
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
