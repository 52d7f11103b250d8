/*
 * Fills the level-up view. LoadData writes the level, HP reward and button labels, then stacks the
 * function, weapon and attire groups downward inside the clipping panel. Each CreateGroup call
 * returns the vertical position for the next group, and the hint label is then moved below the
 * groups or hidden. Clicks on collider buttons become Messenger broadcasts built by splitting the
 * object name, which LevelUpScene handles. On Awake the view animates two arrows and starts a
 * coroutine that scrolls the panel down and back.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Text.RegularExpressions;

public class LevelUpViewController : HNViewController
{
	#region Editor fields
	public UILabel levelLabel;
    public UILabel rewardLabel;
	public GameObject unlockGameObject;
    public UISprite lockedIcon;
	public Transform hintLabelTrans;
	public Transform yeeHawButtonTrans;
	//begin levelup2.0
	public Transform clippingPanelTrans;
	public UIPanel clippingPanel;
	public UIDraggablePanel dragablePanel;
	public GameObject arrowRight;
	public GameObject arrowLeft;
	public Transform fullBG;
	public Transform topBG;
	public Transform centerBG;
	public Transform contenBG;
	//end levelup2.0
	#endregion Editor fields
		
	public override void Awake()
	{
		base.Awake();
		//begin levelup2.0
		ArrowStartMove();
		// The content background gets the height the full background leaves after the top and
		// center parts. Example: 600 - 100 - 150 = 350.
		contenBG.localScale = new Vector3(contenBG.localScale.x , fullBG.localScale.y - topBG.localScale.y - centerBG.localScale.y,contenBG.localScale.z);
		StartCoroutine(ScrollNewThings());
		//end levelup2.0
	}

	public override void LoadData(Hashtable data)
	{
		if (!data.ContainsKey("level"))
		{
			HNDebug.LogError("LevelUpViewController.LoadData >> Error, at least should have the level.");
			return;
		}
		
		HNLocalizationUtils.SetUILabelText(levelLabel, data["level"].ToString());
        HNLocalizationUtils.SetUILabelText(rewardLabel, string.Format(HNStrings.Get(HNString.REWARD__hp_value), data["hp_key"].ToString()));
        HNLocalizationUtils.SetUILabelText(yeeHawButtonTrans.gameObject.GetComponentInChildren<UILabel>(), HNStrings.Get(TutorialUtils.FixedStepsFinished ? HNString.YeeHaw : HNString.OK));
		
		float verticalPos = unlockGameObject.transform.localPosition.y - lockedIcon.transform.localScale.y;
		verticalPos = CreateGroup(data, "unlocked_funcs", verticalPos);
		// Position after the function group. Only the item and dress groups decide whether the
		// hint is placed below them or hidden.
		float verticalPosBefore = verticalPos;
		verticalPos = CreateGroup(data, "unlocked_items", verticalPos);		
		verticalPos = CreateGroup(data, "unlocked_dresses", verticalPos);
		if (verticalPos != verticalPosBefore)
		{
			verticalPos += 20;
			hintLabelTrans.localPosition = new Vector3(hintLabelTrans.localPosition.x, verticalPos, 0);
		}
		else
		{
			hintLabelTrans.gameObject.active=false;
		}
		
		AddUIEventListeners();
	}

	//begin levelup2.0
	void ArrowStartMove()
	{
		iTween.MoveTo(arrowRight,
			          iTween.Hash("position", new Vector3(212, -214, 0), 
			            "islocal", true, 
			            "time", 2f, 
			            "looptype", "none",
			            "delay", 1.5f,
			            "easetype", "easeInQuad"));
		iTween.MoveTo(arrowLeft,
			          iTween.Hash("position", new Vector3(-212, -214, 0), 
			            "islocal", true, 
			            "time", 2f, 
			            "looptype", "none",
			            "delay", 1.5f,
			            "easetype", "easeInQuad"));
		
	}

	IEnumerator ScrollNewThings()
	{
		yield return new WaitForSeconds(0.1f);
		// The short wait lets content added after Awake, such as the groups from LoadData, count
		// in the bounds. The scroll distance is the content height minus the visible clip height
		// (clipRange.w).
		float scrollDistance = NGUIMath.CalculateRelativeWidgetBounds(clippingPanel.transform).size.y - clippingPanel.clipRange.w;
		// Springs quickly to the bottom, holds for a second, then springs slowly back to the top.
		SpringPanel.Begin(clippingPanel.gameObject, new Vector3(0, scrollDistance, 0),5000);
		yield return new WaitForSeconds(1);
		SpringPanel.Begin(clippingPanel.gameObject, new Vector3(0, 0, 0),3);
	}
	//end levelup2.0
	private float CreateGroup(Hashtable viewData, string typeKey, float verticalPos)
	{
		// Missing or empty groups return the position unchanged, so no gap appears.
		if (!viewData.ContainsKey(typeKey))
			return verticalPos;
		
		Hashtable groupData = viewData[typeKey] as Hashtable;
		if (groupData.Count == 0)
			return verticalPos;
		
		UnityEngine.Object prefab = Resources.Load(
			string.Equals(typeKey, "unlocked_funcs")?
			"NGUI/LevelUp/FuncGroupPrefab" : "NGUI/LevelUp/GeneralGroupPrefab");
		GameObject newGroup = Instantiate(prefab) as GameObject;
		UIPanel panel = newGroup.GetComponent<UIPanel>();
		if (panel)
		{
			Destroy(panel);
		}
		Transform trans = newGroup.transform;
		trans.parent = clippingPanelTrans;
		trans.localScale = Vector3.one;
		trans.localPosition = new Vector3(36, verticalPos, 0);
		
		float height = 0;
		if (string.Equals(typeKey, "unlocked_funcs"))
		{
			// The localize list travels inside the functions table, and LevelUpFuncGroup skips
			// that entry because its key is not a LOCKED_BUTTONS value.
			groupData["funcs_to_localize"] = viewData["funcs_to_localize"];
			height = newGroup.GetComponent<LevelUpFuncGroup>().LoadData(groupData);
		}
		else
		{
			height = newGroup.GetComponent<LevelUpGeneralGroup>().LoadData(groupData, typeKey);
		}
		
		// The next group starts below this one. Example: at -100 with height 140, this returns
		// -100 - 140 - 40 = -280.
		return verticalPos - height - 40; //spacing
	}
	
	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		//BUTTON-OK; BUTTON-StoreDuelItem - file_duel_1; BUTTON-StoreDress - male_hat...
		UIEventListener.Get(collider.gameObject).onClick = OnClickWithParam;
	}
	
	public void OnClickWithParam(GameObject go)
	{
		GamePlayState.UpdateAction(go,GamePlayState.ACTION.BUTTON_CLICK);
		string gameObjectName = go.name;
		// "Button - OK" splits into two parts and broadcasts "OK" with an empty param. A
		// three-part name also passes the slug. Any other part count broadcasts nothing.
		string[] splittedName = Regex.Split(gameObjectName, " - ");
		switch (splittedName.Length)
		{
		case 2:
			Messenger.Broadcast(MessengerEventType.UI_EVENT_WITH_PARAM, splittedName[1], string.Empty);
			break;
		case 3:
			Messenger.Broadcast(MessengerEventType.UI_EVENT_WITH_PARAM, splittedName[1], splittedName[2]);
			break;
		}
	}
}
