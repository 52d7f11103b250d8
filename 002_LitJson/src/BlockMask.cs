/*
 * A lazily created overlay that persists across scene loads and is shown over the game to block
 * input. The Instance getter loads the prefab, parks its UI root off-screen at (1000, 1000, 0) and
 * marks it to survive scene loads. Each Show variant activates the object, moves the root to the
 * origin and passes a Hashtable to the view controller, which picks the spinner, the text and the
 * OK button. Hide moves the root back off-screen and deactivates the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class BlockMask : HNNGUIiHud
{
	static BlockMask instance = null;
	public static BlockMask Instance
	{
		get
		{
			if( instance == null )
			{
				GameObject newObj = Instantiate( Resources.Load("NGUI/Block/BlockMask") ) as GameObject;
				instance = newObj.GetComponent<BlockMask>(); //注意generic type的用法

				instance.root.transform.localPosition = new Vector3( 1000, 1000, 0 );
				DontDestroyOnLoad( instance.gameObject ); 						//呼叫它也不會被砍
			}

			return instance;
		}
	}

	Action callback;

	BlockMaskViewController blockMaskVC;
	public UIRoot root;

	public override void Awake()
	{
		base.Awake();

		blockMaskVC = (BlockMaskViewController)viewController;
	}

	public void Show()
	{
		instance.gameObject.SetActive( true );

		root.transform.localPosition = Vector3.zero;

		callback = null;
		blockMaskVC.LoadData( new Hashtable() );
	}

	public void ShowWithLoading()
	{
		instance.gameObject.SetActive( true );

		root.transform.localPosition = Vector3.zero;

		callback = null;
		blockMaskVC.LoadData(new Hashtable() { {"loading", true} } );
	}

	public void ShowWithText( string textToShow )
	{
		instance.gameObject.SetActive( true );

		this.ShowWithText( textToShow, null );
	}
		
	public void ShowWithText( string textToShow, Action callback )
	{
		instance.gameObject.SetActive( true );

		root.transform.localPosition = Vector3.zero;

		this.callback = callback;

		// The OK button is shown only when there is a callback and the app runs in the editor or
		// on Android. Elsewhere the callback is stored but no button is shown to fire it.
		bool activateOkButton = callback != null && ( UnityEngine.Application.isEditor || UnityEngine.Application.platform == RuntimePlatform.Android );

		blockMaskVC.LoadData(new Hashtable() 
		    { { "loading", false },
				{ "textToShow", textToShow },
				{ "activateOkayBtn", activateOkButton }
			} );

		//設為true 才會 free the transform lock.
		Enable = true;
	}

	/// <summary>
	/// The callback is cleared after it runs, so a second press does nothing until ShowWithText
	/// stores a new one.
	/// </summary>
	public void OnOkay() {
		if( callback != null ) {
			callback();
			callback = null;
		}
	}

	public void Hide()
	{
		//出現到遊戲畫面才hide掉
		if( root != null && root.transform != null )
			root.transform.localPosition = new Vector3( 1000, 1000, 0 );

		// Dropping the callback here stops a later OnOkay from running an action left over from an
		// earlier ShowWithText.
		callback = null;
		blockMaskVC.Hide();
		
		instance.gameObject.SetActive( false );
	}
}
