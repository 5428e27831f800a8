/*
 * Singleton over AudioController. It starts the background and solo music tracks in Start, plays
 * named clicks and effects, sets Music and SFX category volumes, and sets the pitch of both music
 * tracks.
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	private AudioObject soloTrack;
	private AudioObject backgroundTrack;

	// Use this for initialization
	private void Start()
	{
		// Music volume is held at 0.01 while both tracks start, then set back to the saved value.
		float tempVolume = AudioController.GetCategory("Music").Volume;
		AudioController.GetCategory("Music").Volume = 0.01f;
		backgroundTrack = AudioController.Play("background");
		soloTrack = AudioController.Play("solo");
		AudioController.GetCategory("Music").Volume = tempVolume;
	}

	
	public void PlayClick ()
	{
		AudioController.Play("click");
	}

	public void PlayClick2 ()
	{
		AudioController.Play("click2");
	}
	
	public void PlaySFXUp ()
	{
		AudioController.Play("sfx_up");
	}

	public void SetMusicVolume (float volume)
	{
		AudioCategory musicCategory = AudioController.GetCategory("Music");
		musicCategory.Volume = volume;
	}
	
	public void SetSFXVolume (float volume)
	{
		AudioCategory sfxCategory = AudioController.GetCategory("SFX");
		sfxCategory.Volume = volume;
	}
	
	public void SetMusicPitch (float pitch)
	{
		// Uses tracks assigned in Start, so it depends on Start having run.
		backgroundTrack.primaryAudioSource.pitch = pitch;
		soloTrack.primaryAudioSource.pitch = pitch;
	}
}
