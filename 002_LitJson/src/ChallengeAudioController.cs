/*
 * Holds the challenge-scene audio sources and plays them according to the user's volume settings.
 * The challenge sound is gated by the ambient setting and the others by the sound-effects setting.
 * Several Play methods return early while their clip is already playing, so repeated calls never
 * restart it. A static instance is set in Start and cleared in OnDestroy, so it is null before the
 * first Start and after destruction. Stop halts the looping or chained sources and cancels any
 * pending invoke.
 */
using UnityEngine;

public class ChallengeAudioController : MonoBehaviour {

	public AudioSource challengeSound;
	public AudioSource fightButtonSound;
	public AudioSource holsterSound;
	public AudioSource getsChallengedSound;
	public AudioSource jumpSound;
	public AudioSource footstepsSound;
	public AudioSource waitingSound;
	public AudioSource explosionSound;
	
	public static ChallengeAudioController instance { get; private set; }

	void Start() {
		ChallengeAudioController.instance = this;
	}
	
	void OnDestroy() {
		ChallengeAudioController.instance = null;
	}
	
	public void PlayChallengeSound() {
		if (challengeSound.isPlaying)
			return;

		if (UserContext.instance.ambientSoundsSetting > 0.0f)
			challengeSound.Play();
	}

	public void PlayFightButtonSound() {
		if (UserContext.instance.soundEffectsSetting > 0.0f)
			fightButtonSound.Play();
	}	
	
	public void PlayHolsterSound() {
		if (UserContext.instance.soundEffectsSetting > 0.0f)
			holsterSound.Play();
	}
	
	public void PlayJumpSound() {
		if (UserContext.instance.soundEffectsSetting > 0.0f)
			jumpSound.Play();
	}
	
	public void PlayFootstepsSound() {
		if (footstepsSound.isPlaying)
			return;

		if (UserContext.instance.soundEffectsSetting > 0.0f)
			footstepsSound.Play();
	}
	
	public void StopFootstepsSound() {
		if (footstepsSound.isPlaying)
			footstepsSound.Stop();
	}	
	
	public void PlayWaitingSound() {
		if (waitingSound.isPlaying)
			return;

		if (UserContext.instance.soundEffectsSetting > 0.0f)
			waitingSound.Play();
	}

	public void PlayExplosionSound() {
		if (explosionSound.isPlaying)
			return;

		if (UserContext.instance.soundEffectsSetting > 0.0f)
			explosionSound.Play();
	}

	/// <summary>
	/// Invoke queues PlayChallengeSound for when this clip ends. That call still checks isPlaying
	/// and the ambient setting at that time.
	/// </summary>
	public void PlayGetsChallengedSound() {
		if (UserContext.instance.soundEffectsSetting > 0.0f) {
			getsChallengedSound.Play();
			Invoke("PlayChallengeSound", getsChallengedSound.clip.length);
		}
	}
	
	public void Stop() {
		if (challengeSound.isPlaying)
			challengeSound.Stop();
		
		if (holsterSound.isPlaying)
			holsterSound.Stop();
		
		if (footstepsSound.isPlaying)
			footstepsSound.Stop();
		
		if (waitingSound.isPlaying)
			waitingSound.Stop();

		if (getsChallengedSound.isPlaying)
			getsChallengedSound.Stop();
		
		// Called with no argument, CancelInvoke drops every pending invoke on this behaviour,
		// including a challenge sound queued by PlayGetsChallengedSound.
		CancelInvoke();
	}
}
