/*
 * Plays the opponent's muzzle flash and, on a miss, a bullet trail that flies off toward the
 * screen edge. Fire loads each prefab from Resources on first use, parents the flash at a muzzle
 * offset chosen in Awake, and records both spawned objects in lists. Update then destroys finished
 * flashes and moves the trails forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpponentGunController : HNBaseBehaviour {
	private const string FIRE_FX_PREFAB_PATH = "Duel/OppGunFire";
	private const string BULLET_TRAIL_PREFAB_PATH = "Duel/OppBulletTrailPrefab";
	/// <summary>
	/// World units per second along the trail's own forward axis, scaled by Time.deltaTime in
	/// UpdateAllBulletTrail.
	/// </summary>
	private const float BULLET_TRAIL_SPEED = 800.0f;
	private const float RADIUS_ADDITIONAL = 20.0f;
	
	private static readonly Vector3 ATTACH_POSITION_REVOLVER = new Vector3(0.0f, 0.140686f, 0.560371f);
	private static readonly Vector3 ATTACH_POSITION_RIFLE = new Vector3(0.0135498f, 0.05108643f, 0.3574829f);
	private static readonly Vector3 ATTACH_POSITION_SHOTGUN = new Vector3(0.0f, 0.01519775f, 0.06439209f);
	
	private UnityEngine.Object fireFxPrefab;
	private UnityEngine.Object bulletTrailPrefab;
	private Vector3 attachPosition;
	private List<ParticleSystem> fireFxList;
	private List<Transform> bulletTrailList;
	/// <summary>
	/// Static, so it is computed once by whichever instance first fires a trail and then shared by
	/// all instances; zero means not yet computed.
	/// </summary>
	private static float radius = 0;
	
	// ---------- external functions ----------
	public void Fire(bool hit) {
		if (!Running) {
			return;
		}
		
		// effect
		if (fireFxPrefab == null) {
			fireFxPrefab = Resources.Load(FIRE_FX_PREFAB_PATH);
		}
		GameObject fireFx = Object.Instantiate(fireFxPrefab) as GameObject;
		fireFx.transform.parent = transformRef;
		fireFx.transform.localPosition = attachPosition;
		
		if (fireFxList == null) {
			fireFxList = new List<ParticleSystem>();
		}
		
		fireFxList.Add(fireFx.GetComponent<ParticleSystem>());
		
		// A hit shows only the flash. A miss also spawns a trail at the flash's world position,
		// turned to face a random point just off screen.
		if (!hit) {
			if (bulletTrailPrefab == null) {
				bulletTrailPrefab = Resources.Load(BULLET_TRAIL_PREFAB_PATH);
			}
			GameObject bulletTrail = Object.Instantiate(bulletTrailPrefab) as GameObject;
			bulletTrail.transform.position = fireFx.transform.position;
			bulletTrail.transform.LookAt(CalculateTrailRandomDest());
			if (bulletTrailList == null) {
				bulletTrailList = new List<Transform>();
			}
			bulletTrailList.Add(bulletTrail.transform);
		}
	}
	// ---------- end of external functions ----------
	
	// ---------- MonoBehavior functions ----------
	public void Awake() {
		this.CacheReferences();
		
		// The offset comes from the object's name prefix; a name matching none keeps
		// attachPosition at Vector3.zero, the gun's own origin.
		if (name.StartsWith("Revolver")) {
			this.attachPosition = ATTACH_POSITION_REVOLVER;
		} else if ( name.StartsWith("Rifle") ||
					name.StartsWith("Scope") ) {
			this.attachPosition = ATTACH_POSITION_RIFLE;
		} else if (name.StartsWith("Shotgun")) {
			this.attachPosition = ATTACH_POSITION_SHOTGUN;
		}
	}
	
	public void Update() {
		this.UpdateAllFireFx();
		this.UpdateAllBulletTrail();
	}
	
	public void OnDestroy() {
		if (fireFxPrefab) {
			fireFxPrefab = null;
		}
		if (bulletTrailPrefab) {
			bulletTrailPrefab = null;
		}
	}
	// ---------- end of MonoBehavior functions ----------
	
	// ---------- internal functions ----------
	private void UpdateAllFireFx() {
		if (fireFxList == null || fireFxList.Count == 0) {
			return;
		}
		// Iterates backward so RemoveAt shifts no entry that is still to be visited; a flash is
		// destroyed only once its particle system stops playing.
		for (int i = fireFxList.Count - 1; i >= 0; i--) {
			if (fireFxList[i].isPlaying) {
				continue;
			}
			Object.Destroy(fireFxList[i].gameObject);
			fireFxList.RemoveAt(i);
		}
	}
	
	private void UpdateAllBulletTrail() {
		if (bulletTrailList == null || bulletTrailList.Count == 0) {
			return;
		}
		for (int i = bulletTrailList.Count - 1; i >= 0; i--) {
			// A trail destroyed elsewhere compares equal to null under Unity's object equality and
			// is dropped here; this class never destroys trails itself.
			if (bulletTrailList[i] == null) {
				bulletTrailList.RemoveAt(i);
				continue;
			}
			bulletTrailList[i].Translate(Vector3.forward * Time.deltaTime * BULLET_TRAIL_SPEED);
		}
	}
	
	// picks a random point on a circle just outside the screen (half the screen
	// diagonal in pixels plus a margin) and converts it to world space
	private static Vector3 CalculateTrailRandomDest() {
		// Example: on a 1920x1080 screen the diagonal is about 2202.9 pixels, so radius is about
		// 1101.4 + 20 = 1121.4, which is farther out than any screen corner.
		if (radius == 0) {
			float doubleTan = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
			radius = doubleTan * 0.5f + RADIUS_ADDITIONAL;
		}
		
		float angle = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
		float cosValue = Mathf.Cos(angle);
		float sinValue = Mathf.Sin(angle);
		
		float pixelCircleRadius = radius;
		
		float x = cosValue * pixelCircleRadius;
		float y = sinValue * pixelCircleRadius;
		
		// The circle is centred on the screen middle; using the near clip plane as depth puts the
		// world point just in front of the main camera.
		Vector3 result = new Vector3(Screen.width * 0.5f + x, Screen.height * 0.5f + y, Camera.main.nearClipPlane);
		
		return Camera.main.ScreenToWorldPoint(result);
	}
	// ---------- end of internal functions ----------
}
