/*
 * Runs a short sheriff animation that starts as soon as the object starts. The sheriff slides in
 * along local x and fires once, with a muzzle-flash prefab and a gunshot sound. Two seconds later
 * it slides back out and destroys itself. The steps are chained by iTween completion callbacks and
 * an Invoke. Update keeps the sprite turned toward the main camera every frame.
 */
using UnityEngine;

public class PlayerSheriff : MonoBehaviour
{
	public AudioClip sheriffGunFire;
	public GameObject gunFirePrefab;
	private Vector3 INIT_LOCAL_POSITION = new Vector3(1.6f, 0.3f, 4f);
	private Vector3 SHOOT_LOCAL_POSITION = new Vector3(0.3f, 0.3f, 4f);
	private Vector3 gunFirePosition = new Vector3(-90f, 72f, -30f);

	public void Start ()
	{
		MoveIn();
	}

	// Update is called once per frame
	public void Update ()
	{
		Transform t = transform;

		// 朝向镜头
		t.LookAt(Camera.main.transform);

		// euler x 是 90
		t.localRotation = Quaternion.Euler(t.localRotation.eulerAngles.x + 90f, t.localRotation.eulerAngles.y, t.localRotation.eulerAngles.z);

		// 去掉local rotation
		transform.rotation = t.rotation;
	}

	public void SheriffShoot() {
		GameObject gunFireEffect = Instantiate(gunFirePrefab) as GameObject;
		gunFireEffect.transform.parent = transform.parent;
		// The flash is parented to this object's parent, not to the sheriff, so gunFirePosition is
		// in the parent's local space and the flash does not move when the sheriff slides out.
		gunFireEffect.transform.localPosition = gunFirePosition;

		AudioController.PlaySoundClip(sheriffGunFire, gameObject, false);

		// MoveOut is looked up by name, so renaming it breaks the exit.
		Invoke ("MoveOut", 2);
	}

	public void DestroySheriff() {
		Destroy (gameObject);
	}

	public void MoveIn() {
		transform.localScale = Vector3.one;
		transform.localPosition = INIT_LOCAL_POSITION;

		// Only x is tweened, from 1.6 to 0.3 in 0.1 s; y and z stay at the initial 0.3 and 4.
		// iTween calls the "oncomplete" target by method name, so SheriffShoot must keep that
		// name.
		iTween.MoveTo (gameObject, iTween.Hash(
			"isLocal", true,
			"x", SHOOT_LOCAL_POSITION.x,
			"time", 0.1f,
			"oncomplete", "SheriffShoot",
			"oncompletetarget", gameObject,
			"transition", "easeInOutSine"
		));
	}

	public void MoveOut() {
		iTween.MoveTo (gameObject, iTween.Hash(
			"isLocal", true,
			"x", INIT_LOCAL_POSITION.x,
			"time", 0.3f,
			"oncomplete", "DestroySheriff",
			"oncompletetarget", gameObject,
			"transition", "easeInOutSine"
		));
	}
}
