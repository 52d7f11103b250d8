/*
 * Controls duel sounds through a static instance that is set in Start and cleared in OnDestroy.
 * Effect sounds play only when the user's effects setting is above zero. The looping background
 * plays only when the ambient setting is above zero, and the level name picks its source. Lasso
 * slugs pair a swing sound with a fall sound, and Stop silences everything and cancels pending
 * invokes.
 */
using UnityEngine;

public class DuelAudioController : MonoBehaviour {

	//Sounds -------------------------------------------------------------
	public AudioSource bgSound1920s;
	public AudioSource bgSoundBikers;
	public AudioSource bgSoundHK;
	public AudioSource bgSoundLA;
	public AudioSource bgSoundMerc;
	public AudioSource currentBgSound;
	public AudioSource blindItemSound;
	public AudioSource throwSound;
	public AudioSource swingSound1;
	public AudioSource fallSound1;
	public AudioSource swingSound2;
	public AudioSource fallSound2;
	public AudioSource swingSound3;
	public AudioSource fallSound3;

	public static DuelAudioController instance { get; private set; }

	private void Start () {
		DuelAudioController.instance = this;
	}

	private void OnDestroy () {
		DuelAudioController.instance = null;
	}

	public void PlayBlindItemSound (float duration) {
		if (UserContext.instance.soundEffectsSetting > 0.0f) {
			this.blindItemSound.Play ();
			// Invoke calls StopBlindItemSound by name after duration seconds; Stop cancels this
			// pending call through CancelInvoke.
			this.Invoke("StopBlindItemSound", duration);
		}
	}

	public void StopBlindItemSound () {
		this.blindItemSound.Stop ();
	}

	public void PlayThrowSound () {
		if (UserContext.instance.soundEffectsSetting > 0.0f) {
			this.throwSound.Play();
		}
	}

	public void PlaySwingSound (string slug) {
		if (UserContext.instance.soundEffectsSetting > 0.0f) {
			// Any slug other than lasso_1 and lasso_2, including null, falls back to the third
			// swing sound.
			if (slug == "lasso_1") {
				this.swingSound1.Play();
			} else if (slug == "lasso_2") {
				this.swingSound2.Play ();
			} else {
				this.swingSound3.Play ();
			}
		}
	}

	/// <summary>
	/// Ends a swing by playing the matching fall sound. The slug mapping must match PlaySwingSound
	/// so each lasso keeps its own sound pair.
	/// </summary>
	public void PlayFallSound (string slug) {

		//Restore the volumes that StopLassoSounds muted.
		this.fallSound1.volume = 1.0f;
		this.fallSound2.volume = 1.0f;
		this.fallSound3.volume = 1.0f;

		//Regardless of whether we have sound effects or not, stop all swing sounds. That way the server response never gets
		//delayed if we shouldn't have sounds.
		if(this.swingSound1.isPlaying) {
			this.swingSound1.Stop();
		}
		if(this.swingSound2.isPlaying) {
			this.swingSound2.Stop();
		}
		if(this.swingSound3.isPlaying) {
			this.swingSound3.Stop();
		}

		if (UserContext.instance.soundEffectsSetting > 0.0f) {
			if (slug == "lasso_1") {
				if(this.swingSound1.isPlaying) {
					this.swingSound1.Stop();
				}
				this.fallSound1.Play();
			} else if (slug == "lasso_2") {
				if(this.swingSound2.isPlaying) {
					this.swingSound2.Stop();
				}
				this.fallSound2.Play();
			} else {
				if(this.swingSound3.isPlaying) {
					this.swingSound3.Stop();
				}
				this.fallSound3.Play();
			}
		} 
	}

	public void playBGSound() {
		if (UserContext.instance.ambientSoundsSetting > 0.0f) {
			// When currentLevel matches none of these names, the previously chosen or
			// inspector-assigned currentBgSound is replayed, and it must not be null.
			if(AppController.instance.currentLevel == "DuelScene1920s") {
				this.currentBgSound = this.bgSound1920s;
			} else if(AppController.instance.currentLevel == "DuelSceneBikers") {
				this.currentBgSound = this.bgSoundBikers;
			} else if(AppController.instance.currentLevel == "DuelSceneHK") {
				this.currentBgSound = this.bgSoundHK;
			} else if(AppController.instance.currentLevel == "DuelSceneLA") {
				this.currentBgSound = this.bgSoundLA;
			} else if(AppController.instance.currentLevel == "DuelSceneMerc") {
				this.currentBgSound = this.bgSoundMerc;
			} 
			
			this.currentBgSound.Play ();
			this.currentBgSound.loop = true;
		} 
	}

	public void StopLassoSounds() {
		Debug.LogWarning("Stop lasso sounds");
		//Regardless of whether we have sound effects or not, stop all swing sounds. That way the server response never gets
		//delayed if we shouldn't have sounds.
		if(this.swingSound1.isPlaying) {
			this.swingSound1.Stop();
		}
		if(this.swingSound2.isPlaying) {
			this.swingSound2.Stop();
		}
		if(this.swingSound3.isPlaying) {
			this.swingSound3.Stop();
		}
		if(this.fallSound1.isPlaying) {
			this.fallSound1.Stop();
		}
		if(this.fallSound2.isPlaying) {
			this.fallSound2.Stop();
		}
		if(this.fallSound3.isPlaying) {
			this.fallSound3.Stop();
		}
	
		// Fall sounds are muted as well as stopped, so these sources stay silent until
		// PlayFallSound sets their volume back to 1 before playing.
		this.fallSound1.volume = 0.0f;
		this.fallSound2.volume = 0.0f;
		this.fallSound3.volume = 0.0f;
	}

	public void Stop () {

		// currentBgSound stays null when no background was chosen or assigned, hence the check.
		if (this.currentBgSound != null) {
			if (this.currentBgSound.isPlaying) {
				this.currentBgSound.Stop();
			}
		}
		if (this.blindItemSound.isPlaying) {
			this.blindItemSound.Stop();
		}

		this.StopLassoSounds ();

		// CancelInvoke also drops a pending StopBlindItemSound call. The blind sound is already
		// stopped at this point.
		this.CancelInvoke();
	}
}
