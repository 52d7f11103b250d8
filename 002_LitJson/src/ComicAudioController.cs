/*
 * Holds three inspector-assigned audio sources for the busted, in-prison and out-of-prison moments
 * and plays or stops them through a static instance, which Start sets and OnDestroy clears.
 */
using UnityEngine;

public class ComicAudioController : MonoBehaviour 
{
	public static ComicAudioController instance { get; private set; }

	public AudioSource busted;			
	public AudioSource inprison;			
	public AudioSource outprison;	
	
	private void Start()
	{
		instance = this;
	}
	
	
	private void OnDestroy()
	{
		instance = null;
	}
	
	
	public void PlayBustedSound() 
	{
        busted.Play();
        Debug.Log("just played busted sound");
    }
	
	
	public void PlayInPrisonSound() 
	{
		inprison.Play();
    }
	
	
	public void PlayOutPrisonSound() 
	{
		outprison.Play();
    }
	
	public void Stop()
	{
		// Each source is checked before it is stopped, so idle ones are left alone.
		if (busted.isPlaying){
			busted.Stop();
		}
		if (inprison.isPlaying){
			inprison.Stop();
		}
		if (outprison.isPlaying){
			outprison.Stop();
		}
	}
}
