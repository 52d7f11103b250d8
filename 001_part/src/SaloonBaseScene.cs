/*
 * Base of the scenes that are a wide room seen through a sliding camera (the saloon, the city).
 * While its finger gestures are registered, a horizontal drag moves the camera's target
 * (cameraTargetX) along the room between clampXMin and clampXMax, and the camera follows it,
 * sliding on after the finger is lifted and slowing down; a finger put down stops the slide
 * (that finger's tap is then fingerDownToStopSliding). With ReturnAfterSwipeVertically, a drag
 * that goes mostly up or down is a swipe instead (SwipeUp / SwipeDown) and does not move the
 * camera. defaultOpenGUIPageName / Data is a page another scene asks the saloon to open.
 */
using UnityEngine;
using System.Collections;

public class SaloonBaseScene : HN3DScene
{
	protected const float BACKGROUND_WIDTH_BASE = 40f;
	protected const float CAMERA_BASE_VELOCITY = 2f;
	protected const float CAMERA_EXP_COEF = 6f;
	const float SLIDE_DAMPING = 4f;
	const float FAST_SCROLL_SPEED = 10f;
	const float SWIPE_MIN_DISTANCE = 40f;
	const float GESTURES_DELAY = 0.5f;

	public static string defaultOpenGUIPageName;
	public static Hashtable defaultOpenGUIPageData;

	public Camera mainCamera;
	public BackgroundElement background;
	public bool timeToPlayAvatarAnimation;
	public bool tutorialMission1Scrolling;
	public bool tutorialGuyOnTop1Scrolling;

	public float clampXMin = -40f;
	public float clampXMax = 0f;
	protected float cameraTargetX;
	protected float screenWidthOnAvatarPlane;
	protected bool backgroundInitialized;
	protected float fingerDownTime;
	protected bool fingerDownToStopSliding;
	protected bool ReturnAfterSwipeVertically;

	float velocity;
	bool scrolling;
	bool dragging;
	bool swiped;
	Vector2 swipeDistance;

	public Transform cameraTransform
	{
		get { return mainCamera.transform; }
	}

	public override void Awake()
	{
		if (mainCamera == null)
		{
			mainCamera = Camera.main;
		}
		base.Awake();
	}

	public virtual void Start()
	{
		screenWidthOnAvatarPlane = CalculateTouchPositionOnAvatarPlane(Vector2.zero).x - CalculateTouchPositionOnAvatarPlane(new Vector2(Screen.width, 0)).x;
		if (!backgroundInitialized)
		{
			backgroundInitialized = true;
			background.width = BACKGROUND_WIDTH_BASE;
		}
	}

	protected virtual void OnDestroy()
	{
		UnregisterFingerGestures();
	}

	public override void SceneWillAppear()
	{
		BaseSceneWillAppear();
		// Taps are heard in every step, the tutorial's too (SaloonScene.OnTapDuringTutorial), where the slide is not registered.
		UnregisterFingerGestures();
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnTap += OnTap;
		RegisterBaseFingerGestures();
	}

	// What every 3D scene does when it appears, for a subclass that registers its gestures itself.
	protected void BaseSceneWillAppear()
	{
		base.SceneWillAppear();
	}

	protected virtual void RegisterBaseFingerGestures()
	{
		UnregisterFingerGestures();
		fingerDownTime = 0f;
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnTap += OnTap;
	}

	protected void UnregisterFingerGestures()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnTap -= OnTap;
		dragging = false;
	}

	protected IEnumerator AddDelayedFingerGestures()
	{
		yield return new WaitForSeconds(GESTURES_DELAY);
		RegisterBaseFingerGestures();
	}

	protected virtual void OnFingerDown(int fingerIndex, Vector2 pos)
	{
		if (fingerIndex > 0)
		{
			return;
		}
		fingerDownTime = Time.time;
		fingerDownToStopSliding = IsScrollingFast();
		velocity = 0f;
		cameraTargetX = mainCamera.transform.position.x;
		dragging = true;
		swiped = false;
		swipeDistance = Vector2.zero;
	}

	protected virtual void OnFingerUp(int fingerIndex, Vector2 pos, float timeHeldDown)
	{
		if (fingerIndex == 0)
		{
			dragging = false;
		}
	}

	protected virtual void OnDragMove(int fingerIndex, Vector2 pos, Vector2 delta)
	{
		if (!dragging)
		{
			return;
		}
		swipeDistance += delta;
		if (ReturnAfterSwipeVertically && Mathf.Abs(swipeDistance.y) > Mathf.Abs(swipeDistance.x))
		{
			if (!swiped && Mathf.Abs(swipeDistance.y) > SWIPE_MIN_DISTANCE)
			{
				swiped = true;
				if (swipeDistance.y > 0f)
				{
					SwipeUp();
				}
				else
				{
					SwipeDown();
				}
			}
			return;
		}
		float dx = delta.x * screenWidthOnAvatarPlane / Screen.width;
		cameraTargetX = Mathf.Clamp(cameraTargetX + dx, clampXMin, clampXMax);
		velocity = Time.deltaTime > 0f ? dx / Time.deltaTime : 0f;
		scrolling = true;
	}

	protected virtual void OnTap(int fingerIndex, Vector2 pos, int tapCount)
	{
	}

	protected virtual void SwipeUp()
	{
	}

	protected virtual void SwipeDown()
	{
	}

	public bool IsScrollingFast()
	{
		return scrolling && Mathf.Abs(velocity) > FAST_SCROLL_SPEED;
	}

	protected new virtual void Update()
	{
		base.Update();
		if (!scrolling)
		{
			return;
		}
		if (!dragging)
		{
			cameraTargetX = Mathf.Clamp(cameraTargetX + velocity * Time.deltaTime, clampXMin, clampXMax);
			velocity -= velocity * Mathf.Min(1f, SLIDE_DAMPING * Time.deltaTime);
		}
		Vector3 position = mainCamera.transform.position;
		float diff = cameraTargetX - position.x;
		if (Mathf.Abs(diff) > CAMERA_BASE_VELOCITY * Time.deltaTime)
		{
			position.x += (Mathf.Sign(diff) * CAMERA_BASE_VELOCITY + diff * CAMERA_EXP_COEF) * Time.deltaTime;
		}
		else
		{
			position.x = cameraTargetX;
			scrolling = dragging || Mathf.Abs(velocity) > CAMERA_BASE_VELOCITY;
		}
		mainCamera.transform.position = position;
	}

	protected virtual float GetZCameraTarget()
	{
		return mainCamera.transform.position.z;
	}

	protected virtual float GetYCameraTarget()
	{
		return mainCamera.transform.position.y;
	}

	// Where a screen point falls on the plane the avatars stand in (z = 0).
	protected virtual Vector3 CalculateTouchPositionOnAvatarPlane(Vector2 screenTouchPos)
	{
		float distance = Mathf.Abs(mainCamera.transform.position.z);
		return mainCamera.ScreenToWorldPoint(new Vector3(screenTouchPos.x, screenTouchPos.y, distance));
	}

	public virtual void GoToPlayerDetailScene(bool isMyDetail, HNPlayer playerInfo, SaloonCharacter character, Transform rootTransform)
	{
		PlayerDetailScene scene;
		if (isMyDetail)
		{
			scene = MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.NORMAL);
		}
		else
		{
			scene = OpponentDetailScene.Open(playerInfo, HNSceneManager.SCENE_TRANSITION.NORMAL);
		}
		scene.character = character;
		scene.rootTransform = rootTransform;
		scene.fromSaloon = true;
	}

	public virtual void GoToOpponentDetailScene(HNPlayer oppInfo, SaloonCharacter oppChar, Transform rootTransform)
	{
		GoToPlayerDetailScene(false, oppInfo, oppChar, rootTransform);
	}
}
