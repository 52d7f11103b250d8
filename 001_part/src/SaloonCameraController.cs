/*
 * Keeps a global handle to the saloon camera and recomputes its frustum planes every frame, for
 * visibility tests elsewhere. It also places the camera at one of two fixed spots during tutorial
 * steps.
 */
using UnityEngine;


public class SaloonCameraController : HNBaseBehaviour
{
	public static SaloonCameraController instance;
	
	private static readonly Vector3 WILDCAT_POSITION = new Vector3(-5.0f, 7.4f, 31.1f);
	private static readonly Vector3 PRACTICE_POSITION = new Vector3( 24.66206f, 7.4f, 31.1f );
	
	/// <summary>
	/// Refreshed in every Update; readers get the planes from the most recent camera Update.
	/// </summary>
	[HideInInspector]
	public Plane[] planes;

	public static readonly float CAMERA_MOVING_RIGHT = -1.0f;
	public static readonly float CAMERA_MOVING_LEFT = 1.0f;

	private void Awake()
	{
		CacheReferences();
		instance = this;
	}
	
	private void Start()
	{
		Misc.StandarizeCameraWithConstantHorFOV(cameraRef);
	}
	
	// For some reason I couldn't get CameraUtils to fire up the OnWillRenderObject event so planes can only be updated in this method.
	private void Update()
	{
		planes = GeometryUtility.CalculateFrustumPlanes(cameraRef);
	}
	
	/// <summary>
	/// Steps below 15 use the practice spot, step 15 uses the wildcat spot, and later steps leave
	/// the camera where it is.
	/// </summary>
	public void SetTutorialCamera()
	{
		if(TutorialUtils.CurrentFixedStep > 15) {
			return;
		}

		if(TutorialUtils.CurrentFixedStep < 15) {
			SetCameraForPractice();
		} else {
			SetCameraForWildcat();
		}
	}
	
	private void SetCameraForWildcat()
	{
		transformRef.position = WILDCAT_POSITION;
	}
	
	public void SetCameraForPractice()
	{
		transformRef.position = PRACTICE_POSITION;
	}
}
