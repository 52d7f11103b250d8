/*
 * Shakes a camera by nudging its pitch and yaw toward random offsets in LateUpdate, with intensity
 * and speed fading every frame until a timed call removes the component. StartShaking reuses or
 * adds the component, clears its motion state and sets the parameters. Each frame the offset picks
 * a new target once it has reached the last one, moves toward it in a straight line, and then
 * decays. StopShaking removes the component at once.
 */
using UnityEngine;

public class PlayerCameraShaker : MonoBehaviour {
	private const float AngleDistanceThreshold = 0.1f;
	private const float DefaultFramerate = 60.0f;
	
	private float intensity;
	private float speed;
	private float decay;
	private float duration;
	
	private float targetDeltaX;
	private float targetDeltaY;
	private float currentDeltaX;
	private float currentDeltaY;
	
	private float distance;
	private float distanceX;
	private float distanceY;
	
	private Transform transformRef;
	private Quaternion baseRotation;
	private Quaternion shakenRotation;
	
	// ---------- MonoBehaviour function ----------
	private void Awake() {
		transformRef = transform;
	}
	// ---------- end of MonoBehaviour function ----------
	
	public static void StartShaking(GameObject target, float intensity, float duration, float decay, float speed ) {
		PlayerCameraShaker instance = target.GetComponent<PlayerCameraShaker>();
		if (instance == null) {
			instance = target.AddComponent<PlayerCameraShaker>();
		}
		// Cancels any pending removal so a restart gets a full new duration, and zeroes both
		// offsets so the first LateUpdate picks a target.
		instance.Reset();
		
		instance.intensity = intensity;
		instance.speed = speed;
		instance.duration = duration;
        instance.decay = decay;
        HNDebug.Log(string.Format("[PlayerCameraShaker StartShaking] intensity={0}, duration={1}, decay={2}, speed={3}", intensity, duration, decay, speed));
		 
		instance.Invoke("DestroySelf", duration);
	}
	
	private void Reset() {
		this.CancelInvoke("DestroySelf");
		targetDeltaX = 0.0f;
		targetDeltaY = 0.0f;
		currentDeltaX = 0.0f;
		currentDeltaY = 0.0f;
		distance = 0.0f;
		distanceX = 0.0f;
		distanceY = 0.0f;
	}
	
	private void LateUpdate() {
		if (ShouldGenerateNewTarget()) {
			GenerateNewTarget();
		}
		
		MoveToTarget();
		Decay();
	}
	
	// ---------- internal function ----------
	private void MoveToTarget() {
		// Splitting speed along the unit direction to the target moves the offset in a straight
		// line at speed degrees per second; if distance is zero, the offset stays put.
		float velocityX = distance > 0.0f ? speed * distanceX / distance : 0.0f;
		float velocityY = distance > 0.0f ? speed * distanceY / distance : 0.0f;
		
		// If this frame's step would overshoot, the axis snaps onto the target, so
		// ShouldGenerateNewTarget succeeds on the next frame.
		if (Mathf.Abs(currentDeltaX - targetDeltaX) < Mathf.Abs(velocityX) * Time.deltaTime) {
			currentDeltaX = targetDeltaX;
		} else {
			currentDeltaX += velocityX * Time.deltaTime;
		}
		
		if (Mathf.Abs(currentDeltaY - targetDeltaY) < Mathf.Abs(velocityY) * Time.deltaTime) {
			currentDeltaY = targetDeltaY;
		} else {
			currentDeltaY += velocityY * Time.deltaTime;
		}
		
		Quaternion q = Quaternion.Euler(currentDeltaX, currentDeltaY, 0.0f);
        
        // the shake goes on the camera's own rotation: one set since the last frame's shake, else the one that shake went on
        if (!transformRef.rotation.Equals(shakenRotation)) {
            baseRotation = transformRef.rotation;
        }
        var _temp = baseRotation * q;
        
		transformRef.rotation = new Quaternion(_temp.x, _temp.y, transformRef.rotation.z, transformRef.rotation.w);
		shakenRotation = transformRef.rotation;
	}
	
	private void Decay() {
		// Keeps decay frame-rate independent. At 60 fps the exponent is 1.5, so decay 0.1 gives
		// 0.9^1.5 ≈ 0.854; at 30 fps it gives 0.9^3 ≈ 0.729, the same as two 60 fps frames. Speed
		// falls by the square of this factor.
		float frameCountNormalized = 1.5f * Time.deltaTime / (1.0f / DefaultFramerate);
		
		float coefficient = Mathf.Pow(1.0f - decay, frameCountNormalized);
		
		intensity *= coefficient;
		speed *= coefficient * coefficient;
	}
	
	private bool ShouldGenerateNewTarget() {
		return Mathf.Abs(currentDeltaX - targetDeltaX) < AngleDistanceThreshold && Mathf.Abs(currentDeltaY - targetDeltaY) < AngleDistanceThreshold;
	}
	
	private void GenerateNewTarget() {
		float angle = Random.Range(0.0f, 360.0f);
		// The target lies intensity away from zero in a random direction, so it shrinks as
		// intensity decays. Distance is measured from the current offset, not from zero.
		targetDeltaX = intensity * Mathf.Cos(angle);
		targetDeltaY = intensity * Mathf.Sin(angle);
		distanceX = targetDeltaX - currentDeltaX;
		distanceY = targetDeltaY - currentDeltaY;
		distance = Mathf.Sqrt(distanceX * distanceX + distanceY * distanceY);
	}
	
	private void DestroySelf() {
		// Removes only this component, not the camera object.
		Destroy(this);
	}
	// ---------- end of internal function ----------
	
	public static void StopShaking(GameObject target) {
		PlayerCameraShaker instance = target.GetComponent<PlayerCameraShaker>();
		if (instance != null) {
			instance.DestroySelf();
		}
	}
}
