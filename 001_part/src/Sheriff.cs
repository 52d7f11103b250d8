/*
 * Plays the sheriff's animation on start. SheriffShoot spawns a gunfire effect under the sheriff's
 * parent at a fixed local offset and plays the gunfire sound.
 */
using UnityEngine;

public class Sheriff : MonoBehaviour {

    public AudioClip        sheriffGunFire;
    private Vector3         gunFirePosition     = new Vector3(-90f, 72f, -30f);

	// Use this for initialization
	public void Start () {
	   gameObject.animation.Play();
	}
	
    public void SheriffShoot(GameObject gunFirePrefab)
    {   
        GameObject gunFire = Instantiate(gunFirePrefab) as GameObject;
        // Parenting to the sheriff's parent makes gunFirePosition an offset in that parent's local
        // space.
        gunFire.transform.parent = transform.parent;
        gunFire.transform.localPosition = gunFirePosition;
        AudioController.PlaySoundClip(sheriffGunFire, this.gameObject, true);
    }

	// Update is called once per frame
	public void Update () {
	}

    public void DestroySheriff()
    {
        Destroy(gameObject);
    }
}
