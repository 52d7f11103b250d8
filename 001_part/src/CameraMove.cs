/*
 * Moves a camera from touch, keyboard, scroll wheel and mouse drag, and flies it toward whatever
 * is double-clicked or double-tapped. Update applies every input source each frame as a local
 * translation or a Y rotation, and three block flags zero out chosen axes. A double click or tap
 * raycasts in DetectCollider, which sets targetPosition and needMove. MoveCamera then steps toward
 * that position each frame until the camera arrives.
 */
using UnityEngine;

/// <summary>
/// 3D场景
/// 核心功能包括:拖拽、放大缩小、自动缩放视图
/// </summary>
public class CameraMove : MonoBehaviour {
	
	#region 成员变量
	
	private bool blockHorizontal = false;
	private bool blockVertical = false;
	private bool blockForward = false;
	
	/// <summary>
	/// Cleared by MoveCamera on arrival; manual input still applies during the flight.
	/// </summary>
	private bool needMove = false;//是否要做变换
	
	private Transform targetTransform; //target的transform(当你双击场景中的某物体时，该物体会被设为目标点。这会导致你的相机移动到目标物体的位置，并且正对着它)
	private Vector3 initPosition;//相机初始位置，供拖动后回到初始位置用
	private Vector3 targetPosition;//移动后的位置
	private Vector3 startPosition;//最初始的位置
	
	/// <summary>
	/// -1 means no first click is pending; otherwise it holds Time.time of the last unpaired
	/// release.
	/// </summary>
	private float doubleClickStart = -1;//双击/双点开始的时间，用于判断时间
	
	private int moveSpeed = 10;//移动速度
	private float distanceToTarget = 10;//离选中物体的距离
	
	#endregion // #region 成员变量
	
	#region unity function
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		initPosition = transform.position;
	}
	
	void OnGUI()
	{
		if(Settings.Release)
			return;
		
		//创建块操作按键
		this.blockHorizontal = GUI.Toggle(new Rect(5, Screen.height - 30, 120, 30), this.blockHorizontal, "Block Horizontal");
		this.blockVertical = GUI.Toggle(new Rect(125, Screen.height - 30, 100, 30), this.blockVertical, "Block Vertical");
		this.blockForward = GUI.Toggle(new Rect(225, Screen.height - 30, 100, 30), this.blockForward, "Block Forward");
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		
		//处理双击事件，如果两击的时间小于0.3s，那么均视为双击
		if(Input.GetMouseButtonUp(0))
		{
			// Two releases under 0.3 s apart fire once, and the reset to -1 makes a third quick
			// click start a new pair. Example: releases at 1.00 and 1.25 s fire; one at 1.40 s
			// only records its time.
			if(doubleClickStart > 0 && Time.time - doubleClickStart < 0.3f)
			{
				OnDoubleClick();
				doubleClickStart = -1;
			}
			else
			{
				doubleClickStart = Time.time;	
			}
		}
		
		#region 检查触摸事件
		
		if(Input.touchCount > 0)
		{
			if(Input.touchCount == 1)//单点触控
			{
				if(Input.GetTouch(0).tapCount >= 2 && //双击事件
					Input.GetTouch(0).phase == TouchPhase.Began)
				{
					OnDoubleTap();
				}
				else if(Input.GetTouch(0).tapCount == 1 &&//单点拖动事件
					Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					//单点时, 移动焦点
					float touchX;
					float touchY;
					
					// moveSpeed / 10 is integer division, so the default 10 gives a factor of 1.
					if(blockHorizontal)
						touchX = 0;
					else
						touchX = -Input.GetTouch(0).deltaPosition.x * moveSpeed / 10 * Time.deltaTime;
					
					if(blockVertical)
						touchY = 0;
					else
						touchY = -Input.GetTouch(0).deltaPosition.y * moveSpeed / 10 * Time.deltaTime;
					
					transform.Translate(touchX, touchY, 0);//这里只需要使用Transform.Translate平移即可
				}
			}
			else if(Input.touchCount == 2)//双点触控
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					Touch oneTouch = Input.GetTouch(0);
					Touch otherTouch = Input.GetTouch(1);
					
					Vector2 oneTouchBeginPos = oneTouch.position;
					Vector2 oneTouchPrevPos = oneTouch.position - oneTouch.deltaPosition;
					
					Vector2 otherTouchBeginPos = otherTouch.position;
					Vector2 otherTouchPrevPos = otherTouch.position - otherTouch.deltaPosition;
					
					Vector2 currTouchToTouchVec = otherTouchBeginPos - oneTouchBeginPos;
					Vector2 prevTouchToTouchVec = otherTouchPrevPos - oneTouchPrevPos;
					
					// Current finger-to-finger distance minus last frame's, rebuilt by subtracting
					// each deltaPosition; it is positive when the fingers spread. Example: 110 px
					// now against 100 px before gives 10.
					float closeValue = currTouchToTouchVec.magnitude - prevTouchToTouchVec.magnitude;
		
					// Changes of 5 px or less, or any change while forward is blocked, rotate
					// instead; a closeValue of 10 moves forward by 10*moveSpeed*deltaTime/3.
					if(Mathf.Abs(closeValue) > 5.0f && !blockForward)//双点时如果双点拉近的话,放大
					{
						 Vector3 tmpV3 = Vector3.forward * closeValue *  moveSpeed * Time.deltaTime / 3;
						 transform.Translate(tmpV3);
					}
					else //双点时如果是双点拖动的话，镜头跟随
					{
						float rotateY = (oneTouch.deltaPosition.x +  
										otherTouch.deltaPosition.x) / 10.0f;
						
						transform.Rotate(0, - rotateY, 0);
					}
				}
			}
		}
		
		if(needMove)
		{
			MoveCamera();	
		}
		
		
		#endregion
		
		float tmpX = blockHorizontal ? 0 : - moveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
		transform.Translate(Vector3.right * tmpX);
		
		float tmpY = blockVertical ? 0 : -moveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
		transform.Translate(Vector3.up * tmpY);
		float tmpZ;
		if(!blockForward)	
		{
			tmpZ = moveSpeed * Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime;
			transform.Translate(Vector3.forward * tmpZ);
		}
		
		#region 鼠标拖动
		
		// Skipped on Android and iOS players, where the touch branch handles dragging; holding
		// left Alt turns a drag into a Y rotation.
		if(Input.GetMouseButton(0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if(Input.GetKey(KeyCode.LeftAlt))//左Alt + 鼠标拖动 = Y轴旋转
			{
				transform.Rotate(0, Input.GetAxis("Mouse X"), 0);
			}
			else//鼠标拖动
			{
				tmpX = blockHorizontal? 0: moveSpeed * (- Input.GetAxis("Mouse X")) * Time.deltaTime;
				tmpY = blockVertical? 0: moveSpeed * (- Input.GetAxis("Mouse Y")) * Time.deltaTime;
				transform.Translate(tmpX, tmpY, 0);
			}
		}
		#endregion
	}
	
	#endregion // #region unity function
	
	#region 触控处理
	
	/// <summary>
	/// Raises the double click event.
	/// </summary>
	void OnDoubleClick()
	{
		DetectCollider(Input.mousePosition);
	}
	
	/// <summary>
	/// Raises the double tap event.
	/// </summary>
	void OnDoubleTap()
	{
		DetectCollider(Input.GetTouch(0).position);
	}
	
	/// <summary>
	/// Detects the collider.
	/// </summary>
	void DetectCollider(Vector3 touchPosition)
	{
		Ray ray = camera.ScreenPointToRay(touchPosition);
		RaycastHit hitInfo;
		if(Physics.Raycast(ray, out hitInfo))
		{
			//set a target position & record present position
			startPosition = transform.position;
			
			targetTransform = hitInfo.collider.transform;
			// Climbs while the parent has a MeshFilter, then goes one more level up if a parent
			// remains, so the target is the group node above the clicked collider.
			while(targetTransform.parent != null && 
					targetTransform.parent.gameObject.GetComponent<MeshFilter>() != null)//如果父transform带有MeshFilter的话说明本物体有父物体(paper/card/chip)
			{
				targetTransform = targetTransform.parent;
			}
			
			targetTransform = targetTransform.parent != null ? 
							targetTransform.parent:
							targetTransform;
			
			// With children, the camera aims at the average of their collider bounds centers and
			// is placed distanceToTarget behind it along its current facing. Example: centers
			// (0,0,0) and (2,0,0), facing +Z, give target (1,0,-10).
			if(targetTransform.childCount > 0)
			{
				//计算体的几何中心坐标
				Vector3 center = Vector3.zero;
				foreach(Transform child in targetTransform)
				{
					center += child.gameObject.collider.bounds.center;
				}
				
				center /= targetTransform.childCount;
				
				targetPosition = center - transform.rotation * Vector3.forward * distanceToTarget;
			}
			else
			{
				//compute move target position according to target transform & present rotation 
				targetPosition = targetTransform.position - transform.rotation * Vector3.forward * distanceToTarget;
			}
			needMove = true;	
		}
		else
		{
			// Hitting nothing starts a flight back to initPosition from Start.
			startPosition = transform.position;
			targetPosition = initPosition;
			needMove = true;
		}
	}
	#endregion
	
	#region 移动摄像头
	
	/// <summary>
	/// Moves the camera.
	/// </summary>
	private void MoveCamera()
	{
		// Steps in world space by min(remaining, moveSpeed*deltaTime), so it never overshoots;
		// with 0.05 left and a 0.16 step it lands exactly.
		Vector3 moveDir = targetPosition - transform.position;
		float remainingDistance = (targetPosition - transform.position).magnitude;
		transform.Translate(moveDir.normalized * Mathf.Min(remainingDistance, moveSpeed * Time.deltaTime), Space.World);
		
		// Vector3 == compares within a small tolerance, so the landing step ends the flight.
		if(targetPosition == transform.position)
		{
			needMove = false;
			return;
		}
	}
	
	#endregion
}
