/*
 * Shows a reward popup and fills it from a Hashtable that says whether the reward is opened and
 * how many creds or products it holds. The class can also build stacked reward groups inside a
 * clipping panel from prefabs and scroll that panel down and back. Button clicks are routed
 * through the button's GameObject name, which carries an event name and an optional parameter.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using ArabicSupport;

/**
 * CityRewardViewController - Controller for CityReward Popup
 */

public class CityRewardViewController : HNViewController
{
	public UILabel rewardLabel;
	public UILabel OKLabel;
	public GameObject unlockGameObject;
	public UISprite lockedIcon;
	public Transform hintLabelTrans;
	public Transform yeeHawButtonTrans;
	public Transform clippingPanelTrans;

	public UIPanel clippingPanel;
	public UIDraggablePanel dragablePanel;

	public GameObject arrowRight;
	public GameObject arrowLeft;

	public Transform fullBG;
	public Transform topBG;
	public Transform centerBG;
	public Transform contenBG;

	public override void Awake()
	{
		base.Awake();
	}

	public override void LoadData(Hashtable data)
	{
		HNDebug.Log("IN CTYRWD CONTROLLLER: " + data["opened"].ToString());
		// data must hold "opened" as a boxed bool, and when it is true it must also hold "creds"
		// and "products" whose strings parse as integers; otherwise the cast or int.Parse throws.
		if ((bool)data["opened"]) 
		{			
			HNDebug.Log(data["creds"].ToString());
			HNDebug.Log(data["products"].ToString());
			// Creds take priority over products. For example, creds "0" and products "3" show "3".
			// If both are 0, rewardLabel keeps whatever text it already had.
			if(int.Parse(data["creds"].ToString()) > 0) HNLocalizationUtils.SetUILabelText( rewardLabel, data["creds"].ToString());
			else if(int.Parse(data["products"].ToString()) > 0) HNLocalizationUtils.SetUILabelText( rewardLabel, data["products"].ToString());
			HNLocalizationUtils.SetUILabelText( OKLabel, "SWEET!");
		}
		else
		{
			HNLocalizationUtils.SetUILabelText( OKLabel, "OPEN");
		}
	}

	IEnumerator ScrollNewThings()
	{
		yield return new WaitForSeconds(0.1f);

		// The scroll distance is the content height minus the visible clip height. For example,
		// content 800 tall with a clip height of 500 gives 300. The short wait before this lets
		// the group widgets settle before their bounds are measured.
		float scrollDistance = NGUIMath.CalculateRelativeWidgetBounds(clippingPanel.transform).size.y - clippingPanel.clipRange.w;
		// A strength of 5000 snaps to the bottom almost at once. After one second, a strength of 3
		// springs slowly back to the top.
		SpringPanel.Begin(clippingPanel.gameObject, new Vector3(0.0f, scrollDistance, 0.0f), 5000.0f);
		yield return new WaitForSeconds(1f);
		SpringPanel.Begin(clippingPanel.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 3);
	}
	
	//Funcs:

	private float CreateGroup(Hashtable viewData, string typeKey, float verticalPos)
	{
		// This returns the next free vertical position and leaves it unchanged when the key is
		// missing or the group is empty, so calls can be chained down the panel.
		if (!viewData.ContainsKey(typeKey)) return verticalPos;
		Hashtable groupViewData = viewData[typeKey] as Hashtable;
		if (groupViewData.Count == 0) return verticalPos;
		UnityEngine.Object prefab = Resources.Load(typeKey == "unlocked_funcs" ? "NGUI/LevelUp/FuncGroupPrefab" : "NGUI/LevelUp/GeneralGroupPrefab");
		GameObject generalGroup = Instantiate(prefab) as GameObject;
		UIPanel deprecatedPanel = generalGroup.GetComponent<UIPanel>();
		// Removing the prefab's own UIPanel lets its widgets fall under the parent clippingPanel,
		// so they are clipped and scrolled with it.
		if (deprecatedPanel) { Destroy(deprecatedPanel); }
		Transform generalGroupTrans = generalGroup.transform;
		generalGroupTrans.parent = clippingPanelTrans;
		generalGroupTrans.localScale = Vector3.one;
		generalGroupTrans.localPosition = new Vector3(36f, verticalPos, 0);
		float deltaHeight = 0.0f;
		if (typeKey == "unlocked_funcs")
		{
			groupViewData["funcs_to_localize"] = viewData["funcs_to_localize"];
			deltaHeight = generalGroup.GetComponent<LevelUpFuncGroup>().LoadData(groupViewData);
		}
		else
		{
			deltaHeight = generalGroup.GetComponent<LevelUpGeneralGroup>().LoadData(groupViewData, typeKey);

		}

		// The next group starts below this one plus a 40-unit gap. For example, verticalPos 0 and
		// a group height of 120 give -160.
		return verticalPos - deltaHeight - 40.0f;
	}

	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		UIEventListener.Get(collider.gameObject).onClick = OnClickWithParam;	
	}

	public void OnClickWithParam(GameObject go)
	{
		GamePlayState.UpdateAction(go, GamePlayState.ACTION.POP_UP);
		
		string cmd = go.name;
		// The name is split on " - ". "Btn - open" broadcasts "open" with an empty parameter, and
		// "Btn - open - 5" broadcasts "open" with "5". Any other part count broadcasts nothing,
		// but the action update above still runs.
		string[] eventStrings = System.Text.RegularExpressions.Regex.Split(cmd, " - ");
		switch(eventStrings.Length)
		{
		case 2:
			Messenger.Broadcast(MessengerEventType.UI_EVENT_WITH_PARAM, eventStrings[1], string.Empty);
			break;
		case 3:
			Messenger.Broadcast(MessengerEventType.UI_EVENT_WITH_PARAM, eventStrings[1], eventStrings[2]);
			break;
		}
	}
}
