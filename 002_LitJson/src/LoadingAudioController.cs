using UnityEngine;
 
// This class is added the Loading Canvas and controls the ambient sound that should play during loading of a location.
public class LoadingAudioController : MonoBehaviour 
{

	public static LoadingAudioController instance { get; private set; }

	public AudioSource loadingSound;

	void Start () 
	{
		instance = this;
	}
	
	void OnDestroy () 
	{
		instance = null;
	}

	// Only plays the sound if the user has ambient sound settings enabled
	public void PlayLoadingSound()
	{
		if(loadingSound.isPlaying)
		{
			//return so that the sound is not played multiple times
			return;
		}
		if(UserContext.instance.ambientSoundsSetting > 0.0f)
		{
			loadingSound.Play();
		}
	}

	public void Stop()
	{
		loadingSound.Stop();
	}
}
