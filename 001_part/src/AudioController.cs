/*
 * Plays the game's sound effects at the sound-effects volume of the settings (nothing when it is
 * off). A one-shot sound gets an audio source of its own on the target, removed when the clip
 * ends, so it may overlap others; any other sound takes the target's own audio source, cutting
 * off what that source played.
 */
using UnityEngine;

public static class AudioController
{
	public static void PlaySoundClip(AudioClip clip, GameObject target, bool oneShot)
	{
		float volume = UserContext.instance != null ? UserContext.instance.soundEffectsSetting : 1f;
		if (clip == null || target == null || volume <= 0f)
		{
			return;
		}

		AudioSource source = oneShot ? null : target.GetComponent<AudioSource>();
		if (source == null)
		{
			source = target.AddComponent<AudioSource>();
			source.playOnAwake = false;
		}
		source.clip = clip;
		source.volume = volume;
		source.loop = false;
		source.Play();
		if (oneShot)
		{
			Object.Destroy(source, clip.length);
		}
	}
}
