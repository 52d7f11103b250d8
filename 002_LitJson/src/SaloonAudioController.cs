/*
 * Plays saloon ambience: one of two street-noise sources chosen at random, a random store
 * background track, and a door sound. Each is gated by the user's sound settings from UserContext.
 * A static instance is set in Start and cleared on destroy.
 */
using UnityEngine;

public class SaloonAudioController : MonoBehaviour 
{
	public static SaloonAudioController instance{ get ; private set;}
	
	public AudioSource streetNoise;
	
	public AudioSource streetNoise1;
	public AudioSource streetNoise2;
	
	public AudioSource[] storeBgm;
	private AudioSource bgm;
	
	public AudioSource doorSound;
		
	// Use this for initialization
	private void Start () 
	{
		instance = this;	
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public void PlayDoorSound()
	{
		if(UserContext.instance.soundEffectsSetting > 0)
			doorSound.Play();	
	}
	
	public void PlayStreetNoise()
	{
		if( streetNoise1.isPlaying || streetNoise2.isPlaying)
			return;
		
		if(UserContext.instance.ambientSoundsSetting > 0)
		{
			float val = Random.value;
			// Random.value lies in [0,1], so each source is picked about half the time.
			if(val>0.5)
				streetNoise1.Play();
			else
				streetNoise2.Play();
		}
	}
	
	public void PlayStoreBGM()
	{
		if(UserContext.instance.ambientSoundsSetting > 0)
		{
			int i = Random.Range(0,storeBgm.Length);
			// Volume scales with the setting, e.g. setting 3 gives 0.3. This call can also start
			// street noise.
			SetVolume(0.1f * UserContext.instance.ambientSoundsSetting);
			bgm = storeBgm[i];
			bgm.Play();
		}
	}
	
	public void StopStoreBGM()
	{
		if(bgm != null && bgm.isPlaying)
			bgm.Stop();
	}
	
	public void Stop()
	{
		if(!streetNoise1.isPlaying && !streetNoise2.isPlaying)
			return;
		streetNoise1.Stop();
		streetNoise2.Stop();	
	}
	
	public void SetVolume(float volume)
	{
		if(UserContext.instance.ambientSoundsSetting > 0)
		{
			streetNoise1.volume = volume;
			streetNoise2.volume = volume;
			// A positive volume starts street noise if neither source is playing; with the ambient
			// setting off, both volumes are forced to 0.
			if(volume > 0 && !streetNoise1.isPlaying && !streetNoise2.isPlaying)
				PlayStreetNoise();
		}
		else
		{
			streetNoise1.volume = 0;
			streetNoise2.volume = 0;
		}
	}
	
	public bool isPlayingStreetNoise()
	{
		return streetNoise1.isPlaying || streetNoise2.isPlaying;
	}
}
