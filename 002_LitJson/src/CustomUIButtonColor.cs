/*
 * Tweens a set of target objects toward a hover color, a pressed color, or each target's recorded
 * resting color as the pointer hovers and presses. Init, run from Awake, falls back to this object
 * when no targets are assigned, keeps only targets that carry a UIWidget, and records each kept
 * target's current color. OnPress, OnHover and Reset rely on mTweenTargets and mColors staying
 * aligned by index. If no target qualifies, the component disables itself and ignores later input.
 */
using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard button that swaps)
// colors on hover. Make sure there is a box collider on this object, and that
/// the script's OnHover function is in the UIEventListener's list of callbacks.
/// </summary>
public class CustomUIButtonColor : MonoBehaviour
{
	/// <summary>
	/// Widget or a mesh renderer on which the tweening should happen.
	/// </summary>
	
	public GameObject[] tweenTargets;
	
	/// <summary>
	/// Targets kept by Init; entry i here pairs with entry i in mColors.
	/// </summary>
	protected BetterList<GameObject> mTweenTargets;

	/// <summary>
	/// Color that will be applied to the button sprite when the mouse hovers over it.
	/// </summary>

	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);

	/// <summary>
	/// Color that will be applied to the button sprite when the button gets pressed.
	/// </summary>

	public Color pressed = Color.gray;

	/// <summary>
	/// Duration of the tween animation.
	/// </summary>

	public float duration = 0.2f;

	/// <summary>
	/// Resting color of each kept target, captured once in Init before any tween runs.
	/// </summary>
	protected BetterList<Color> mColors;
	protected bool mInitDone = false;
	protected bool mStarted;
	protected bool mHighligted;
	

	/// <summary>
	/// Default button color -- always the color the widget is when the mouse is away.
	/// </summary>
	
	public BetterList<Color> defaultColor { 
		get { 
			return mColors; 
		} 
		set {
			mColors = value;
		}
	}

	/// <summary>
	/// Ensure that we found a widget.
	/// </summary>

	void Awake ()
	{
		Init();
	}

	protected virtual void OnEnable()
	{
		// Re-applies the hover state on re-enable, but only when both mStarted and mHighligted are
		// already true.
		if (mStarted && mHighligted) OnHover(UICamera.IsHighlighted(gameObject));
	}

	void OnDisable ()
	{
		if (tweenTargets != null) 
		{
			// Stops each target's running TweenColor and sets its color to the entry of mColors at
			// the same position the target has in mTweenTargets.
			for( int _i = 0; mTweenTargets != null && _i < mTweenTargets.size; _i++ )
			{
				GameObject _target = mTweenTargets.buffer[_i];
				if( _target == null ) continue;
				TweenColor tc = _target.GetComponent<TweenColor>();

				if (tc != null)
				{
					tc.color = mColors.buffer[_i];
					tc.enabled = false;
				}
			}
		}
	}
	
	protected void Init()
	{
		mInitDone = true;
		
		// With no targets assigned, the button colors its own object.
		if (tweenTargets == null) {
			tweenTargets = new GameObject[1]; 
			tweenTargets[0] = gameObject;
		}

		foreach( GameObject _target in tweenTargets )
		{
			if( _target == null ) continue;
			UIWidget _widget = _target.GetComponent<UIWidget>();
			// Targets without a UIWidget are skipped here, so they never reach the lists below.
			if( _widget == null ) continue;
			
			Color c = Color.white;
			bool _isTweenableColorFound = true;
	        if (_widget != null) {
	           c = _widget.color;
	        }
	        else
			{
				var _renderer = _target.renderer;

				if (_renderer != null) 
				{
					c = _renderer.material.color;
			    } 
				else
				{			
					var _light = _target.light;
					
					if (_light != null) 
					{
						c = _light.color;
					}
					else
					{
						_isTweenableColorFound = false;
			        }
				}
			}

			if( _isTweenableColorFound )
			{
				if( mTweenTargets == null)
					mTweenTargets = new BetterList<GameObject>();
				if( mColors == null)
					mColors = new BetterList<Color>();


				mTweenTargets.Add(_target);
				this.mColors.Add(c);
			}
		}
		
		// Disabling the component makes OnPress, OnHover and Reset do nothing from then on.
		if ( mTweenTargets == null || mTweenTargets.size == 0) 
		{
			Debug.LogWarning(NGUITools.GetHierarchy(gameObject) + " has nothing for CustomUIButtonColor to color", this);
			enabled = false;
		}
	}
	protected virtual void OnPress (bool isPressed)
	{
		if (enabled)
		{
			// Pressing tweens every target to the pressed color; on release a target returns to
			// hover if the pointer still highlights this object, otherwise to its own recorded
			// color.
			for (int i = 0, imax = mTweenTargets.size; i < imax; ++i)
        		TweenColor.Begin(mTweenTargets.buffer[i], duration, isPressed ? pressed : (UICamera.IsHighlighted(gameObject) ? hover : mColors.buffer[i]));
		}
	}
	
	protected virtual void OnHover (bool isOver)
	{
		if (enabled)
		{
			for (int i = 0, imax = mTweenTargets.size; i < imax; ++i)
        	TweenColor.Begin(mTweenTargets.buffer[i], duration, isOver ? hover : mColors.buffer[i]);
		}
	}

	/// <summary>
	/// Reset the color of the button immediately.
	/// </summary>

	public void Reset ()
	{
		// Snaps colors back instantly with no tween, and needs each kept target to still have a
		// UIWidget.
		if( mTweenTargets == null || !enabled )
			return;

		for (int i = 0, imax = mTweenTargets.size; i < imax; ++i) 
		{
			GameObject _target = mTweenTargets.buffer[i];
			UIWidget _widget = _target.GetComponent<UIWidget>();
			_widget.color = mColors.buffer[i];
		}
	}
}
