/*
 * Draws the preview controls with Unity's GUILayout and passes every choice to the StageScript on
 * the same GameObject. OnGUI stacks the rows in order: the avatar toolbar, a tab toolbar for
 * nothing, body animations, expressions or items, a scroll area for that tab, the loop and play
 * panel, and the camera buttons. Choices are stored as the last selected strings and indexes, and
 * the stage is called only when a new value differs from the stored one. Picking an avatar reloads
 * every list through UpdataAvatarController. While the UI is hidden, a double tap replays the
 * current body animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MainView : MonoBehaviour
{
	public string[] avatarArr;

	public List<string> categoryArray;
	public List<string> itemArray;
	public List<string> animationsArr;
	public List<string> expressionArray;
	string oldCatSelected = string.Empty;
	string oldAnimationSelected = string.Empty;
	string oldExpressionAnimationSelected = string.Empty;
	int oldItemSelected;
	int oldAvatarSelected;
	/// <summary>
	/// 0 plays the expression directly and 1 uses the stage's looping call. The values follow the
	/// order of expressionPlayTypeStrings.
	/// </summary>
	int expressionPlayType;
	/// <summary>
	/// The current tab: 0 shows no list, 1 animations, 2 expressions and 3 items, following
	/// manyElementsListStrings.
	/// </summary>
	int manyElementsListInt;
	int itemHeight = 30;

	string[] expressionPlayTypeStrings = new string[] {
				"Play", "Cross"
	};

	string[] manyElementsListStrings = new string[] {
			"-", "Anim", "Face", "Item"
	};

	/// <summary>
	/// Two scroll positions let the category list and the item list, which are drawn together on
	/// the items tab, scroll separately. The animation and expression tabs share the first one.
	/// </summary>
	Vector2 scrollViewVector = Vector2.zero;
	Vector2 scrollViewVectorForSecond = Vector2.zero;
	int padding = 10;
	int oneRowHeight = 30;
	int defaultAreaWidth = 320;
	int animationsInfoYPosition;
	int bottomPadding = 50;

	bool uiEnabled = true;
	bool uiInitialized = false;
	bool loop = false;
	StageScript stage;

	// Use this for initialization
	public void Awake ()
	{
		// Taps arrive through FingerGestures even while the GUI is hidden, and that is the only
		// time OnTap acts on them.
		FingerGestures.OnTap += OnTap;
	}

	public void OnDestroy ()
	{
		FingerGestures.OnTap -= OnTap;
	}

	public void Start()
	{
		// stage has to be set before OnGUI runs, because every control handler calls into it.
		stage = gameObject.GetComponent<StageScript>();
	}

	private void OnTap(int fingerIndex, Vector2 fingerPos, int tapCount)
	{
		if(!uiEnabled)
		{
			if(tapCount == 2)
			{
				PlayAnimation();
			}
		}
	}

	public void OnGUI()
	{
		// Nothing is drawn until avatarArr is assigned. The first GUI pass after that loads the
		// avatar at oldAvatarSelected, which is index 0 unless changed.
		if(avatarArr == null)
		{
			return;
		}
		if(!uiInitialized)
		{
			UpdataAvatarController(oldAvatarSelected);
			uiInitialized = true;
		}
		// The Enable UI toggle is drawn even while the panel is hidden, so the panel can be turned
		// back on.
		uiEnabled = GUI.Toggle(new Rect(Screen.width - 80, Screen.height - 25, 100, oneRowHeight), uiEnabled, "Enable UI");

		if(!uiEnabled)
		{
			return;
		}

		// Narrow screens get a 280-pixel column and 5-pixel padding.
		if(Screen.width < 330)
		{
			defaultAreaWidth = 280;
			padding = 5;
		}
		// The info panel sits three rows above the camera row. On a 640-pixel-high screen with
		// padding 10 and 30-pixel rows it starts at 640 - 90 - 10 - 50 = 490.
		animationsInfoYPosition= Screen.height - oneRowHeight*3 - padding - bottomPadding;
		AvatarSelectGUI();
		ManyOptionsGUI();
		ScrollerAreaGUI();
		AnimationsInfo();
		CameraGUI();
	}

	private void AvatarSelectGUI()
	{
		GUILayout.BeginArea(new Rect(padding,padding,defaultAreaWidth, oneRowHeight));
		GUILayout.BeginHorizontal("Box");
		GUILayout.Label("Avatar");
		int avatarNumber = GUILayout.Toolbar (oldAvatarSelected, avatarArr);
		// Only a changed index reloads the avatar, so redrawing on every GUI event does not reset
		// the lists.
		if(avatarNumber != oldAvatarSelected)
		{
			UpdataAvatarController(avatarNumber);
			oldAvatarSelected = avatarNumber;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

	}

	private void ManyOptionsGUI()
	{
		int manyElementsYPosition = padding + oneRowHeight + padding;

		GUILayout.BeginArea(new Rect(padding,manyElementsYPosition,defaultAreaWidth, oneRowHeight));

		GUILayout.BeginVertical();

		GUILayout.BeginHorizontal("Box");

		manyElementsListInt = GUILayout.Toolbar (manyElementsListInt, manyElementsListStrings);

		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	private void ScrollerAreaGUI()
	{
		if(manyElementsListInt == 0)
		{
			return;
		}
		// The scroll area starts below the avatar row and the tab row, at y 80 with padding 10.
		// Its height runs down to the info panel less padding: 490 - 80 - 10 = 400 in the
		// 640-pixel example.
		int scrollerYPosition = padding + oneRowHeight*2 + padding;
		GUILayout.BeginArea(new Rect(padding,scrollerYPosition,defaultAreaWidth, animationsInfoYPosition-scrollerYPosition-padding));
		GUILayout.BeginVertical();
		// Animations
		if(manyElementsListInt == 1)
		{
			AnimationGUI ();
		}
		// Animation expression
		if(manyElementsListInt == 2)
		{
			AnimationExpressionsGUI();
		}

		// Items
		if(manyElementsListInt == 3)
		{
			ItemsGUI();
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	private void AnimationGUI()
	{
		if(animationsArr == null)
		{
			return;
		}

		string newAnimSelection = ScrollbarGUI (animationsArr, oldAnimationSelected);

		if(oldAnimationSelected != newAnimSelection)
		{
			oldAnimationSelected = newAnimSelection;
			PlayAnimation();
		}
	}

	private void AnimationExpressionsGUI()
	{
		if(expressionArray == null)
		{
			return;
		}
		string newExpressionSelection = ScrollbarGUI (expressionArray, oldExpressionAnimationSelected);
		if(oldExpressionAnimationSelected != newExpressionSelection)
		{
			oldExpressionAnimationSelected = newExpressionSelection;
			PlayAnimationOnSelection ();
		}
	}

	private void ItemsGUI()
	{
		string newCat = ScrollbarGUI (categoryArray, oldCatSelected);
		if(newCat != oldCatSelected)
		{
			// A new category fetches its items and moves the selection to the item the stage
			// reports as worn now.
			itemArray = stage.GetItemArr (newCat);
			oldItemSelected = itemArray.IndexOf (stage.GetCurrentItemIn (newCat));
		}

		oldCatSelected = newCat;

		ItemsScrollbar ();
	}

	private void ItemsScrollbar()
	{
		if(itemArray == null)
		{
			return;
		}
		// Uses the second scroll position because the category list above already used the first
		// one in this pass.
		string newItem = ScrollbarGUI(itemArray, itemArray[oldItemSelected], false);
		if(itemArray[oldItemSelected] != newItem)
		{
			// Only entries after index 0 reach UpdateAvatar. Picking index 0 just moves the
			// highlight.
			if(itemArray.IndexOf (newItem) > 0)
			{
				stage.UpdateAvatar (oldCatSelected, newItem);
			}
			oldItemSelected = itemArray.IndexOf (newItem);
		}
	}

	private string ScrollbarGUI(List<string> elementes, string oldSelection)
	{
		return ScrollbarGUI (elementes, oldSelection, true);
	}

	/// <summary>
	/// Draws one button per entry, with the current entry in box style. Returns the clicked entry,
	/// or oldSelection when nothing was clicked. isFirst chooses which stored scroll position is
	/// read and updated.
	/// </summary>
	private string ScrollbarGUI(List<string> elementes, string oldSelection, bool isFirst)
	{
		string itemSelected;
		GUILayout.BeginVertical("Box");
		if(isFirst)
		{
			scrollViewVector = GUILayout.BeginScrollView(scrollViewVector);
		}else
		{
			scrollViewVectorForSecond = GUILayout.BeginScrollView (scrollViewVectorForSecond);
		}
		itemSelected = oldSelection;
		foreach(string item in elementes)
		{
			bool isButtonClicked = false;
			string itemName = item;
			if(item == oldSelection)
			{
				isButtonClicked = GUILayout.Button(itemName, "box");
			}else
			{
				isButtonClicked = GUILayout.Button(itemName, GUILayout.Height(itemHeight));
			}
			if(isButtonClicked)
			{
				itemSelected = item;
			}
		}
		GUILayout.EndScrollView ();
		GUILayout.EndVertical();
		return itemSelected;
	}

	private void AnimationsInfo()
	{
		GUILayout.BeginArea(new Rect(padding,animationsInfoYPosition,defaultAreaWidth, oneRowHeight*3));

		GUILayout.BeginHorizontal("Box");

		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		loop = GUILayout.Toggle(loop, "Loop");
		// The loop flag is sent to the stage on every GUI event, not only when it changes.
		stage.SetAnimLoop(loop);
		// additionalAnim is a static flag on StageScript, so the toggle writes it directly.
		StageScript.additionalAnim = GUILayout.Toggle (StageScript.additionalAnim, "Additional Anim");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal();
		GUILayout.Label(oldAnimationSelected);
		if(GUILayout.Button("Play"))
		{
			PlayAnimation();
		}
		GUILayout.EndHorizontal();


		GUILayout.BeginHorizontal();
		GUILayout.Label(oldExpressionAnimationSelected);
		int expressionPlayTemp = GUILayout.Toolbar (expressionPlayType, expressionPlayTypeStrings);
		// Switching between Play and Cross replays the selected expression right away in the new
		// mode.
		if (expressionPlayTemp != expressionPlayType) {
			expressionPlayType = expressionPlayTemp;
			PlayAnimationOnSelection ();
		}
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
		GUILayout.EndHorizontal();

		GUILayout.EndArea();

	}
	
	private void CameraGUI()
	{
		GUILayout.BeginArea(new Rect(padding,Screen.height-bottomPadding,defaultAreaWidth, oneRowHeight));
		
		GUILayout.BeginHorizontal("Box");
		GUILayout.Label("Cameras");
		if(GUILayout.Button("Saloon"))
		{
			stage.SetScene("Saloon");
		}
		if(GUILayout.Button("Duel"))
		{
			stage.SetScene("Duel");
		}
		if(GUILayout.Button("Challenge"))
		{
			stage.SetScene("Challenge");
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	void PlayAnimationOnSelection()
	{
		if(expressionPlayType == 0)
		{
			PlayExpressionAnimation ();
		}
		if (expressionPlayType == 1) {
			CrossExpressionAnimation();
		}
	}

	void PlayAnimation()
	{
		// An empty selection means nothing has been chosen yet, so no call is made.
		if(oldAnimationSelected != string.Empty)
		{
			stage.PlayAnimationByName (oldAnimationSelected);
		}
	}

	void PlayExpressionAnimation()
	{
		if(oldExpressionAnimationSelected != string.Empty)
		{
			stage.PlayExpressionAnimation (oldExpressionAnimationSelected);
		}
	}

	void CrossExpressionAnimation()
	{
		if(oldExpressionAnimationSelected != string.Empty)
		{
			stage.PlayAnimationsInLoop (oldExpressionAnimationSelected);
		}
	}

	void UpdataAvatarController(int avatarNumber)
	{
		stage.SetCurrentAvatar(avatarArr[avatarNumber]);
		categoryArray = new List<string>(stage.GetCatArr());
		List<string> animationsList = stage.GetAnimArr ();
		// Animation names are split by substring. Names containing Shared_Expression or
		// Shared_AvatarUseExpressionDefault go to the expression list, and all others go to the
		// body list.
		animationsArr = animationsList.Where(anim => !anim.Contains( "Shared_Expression" ) && !anim.Contains( "Shared_AvatarUseExpressionDefault" )).ToList();
		expressionArray = animationsList.Where(anim => anim.Contains( "Shared_Expression" ) || anim.Contains( "Shared_AvatarUseExpressionDefault" )).ToList();
		// Resets to the empty tab and to the first category with its first item, so the lists
		// match the new avatar. categoryArray must not be empty here.
		manyElementsListInt = 0;
		oldCatSelected = categoryArray[0];
		itemArray = stage.GetItemArr (oldCatSelected);
		oldItemSelected = 0;
	}
}
