/*
 * While the topLeft and bottomRight pair is not both set, Update alpha-clips the panel to a
 * rectangle centered on it, uiRoot.manualHeight tall and widened to the screen's aspect ratio.
 * ClipToConstrains instead sizes the clip from the two corner transforms.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UIPanelScalableCliping : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;	
	public UIRoot uiRoot;
	
	private UIPanel _uiPanel;
	
	void Awake()
	{
		_uiPanel = GetComponent<UIPanel>();
		if( !uiRoot )
		{
			uiRoot = transform.parent.GetComponent<UIRoot>();
		}
	}
	
	void Update()
	{
		if( !uiRoot || !_uiPanel )
			return;
		
		if ( topLeft != null && bottomRight != null )
			return;
		
		_uiPanel.clipping = UIDrawCall.Clipping.AlphaClip;
		
		float _height = uiRoot.manualHeight;
		// For example, height 720 on a 1920x1080 screen gives width 1280.
		float _width = Screen.width * _height / Screen.height;

		_uiPanel.clipRange = new Vector4( 0, 0, _width, _height );
	}
	
	public void ClipToConstrains()
	{
		if ( topLeft == null || bottomRight == null )
			return;
		
		var _uiCamera = GameObject.FindWithTag( "NGUISceneCamera" );
		if ( _uiCamera == null )
			return;

		float _width = bottomRight.localPosition.x - topLeft.localPosition.x;
		float _height = topLeft.localPosition.y - bottomRight.localPosition.y;
		
		// Offsets the center by half the size right and down, putting the clip's top-left corner
		// at the panel origin.
		_uiPanel.clipRange = new Vector4( _width/2, -_height/2, _width, _height );
	}
}
