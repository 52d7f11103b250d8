/*
 * Builds the daily surprise board. Start renders today's day count from digit sprites, fills the
 * previous-day label, then adds five row prefabs. Each row's content is looked up in
 * UserContext.instance.dailySurpriseItem. If the first row is a lucky draw, its animation starts
 * after two seconds.
 */
using UnityEngine;

public class DailySurpriseViewController : HNViewController 
{
	public UIButton surprise;
	public UILabel list1DayNo;
	public UISprite dayNum;
	public UISprite tensNum;
	public UISprite dayLabel;
	
	//Group Item
	public GameObject list1Item;
	public GameObject itemGroupPrefab;
	public GameObject itemGroup;
	
	/// <summary>
	/// Set only when row 0 is a lucky draw; Start uses it to decide whether to schedule the
	/// animation.
	/// </summary>
	private DailySurpriseItemController luckyDrawItemController;
	int itemHeight = 110;
	int baseYPos = -709;

	int itemNo = 5;
	
	
	
	public void Start()
	{
		//Init day Label
		int todayDay = UserContext.instance.dailySurpriseDays;
		// One digit, e.g. day 7: the tens sprite is hidden, dayNum shows "num_7", and the digit
		// and label move into the single-digit layout. Day 23 instead gives "num_2" and "num_3".
		if(todayDay < 10)
		{
			tensNum.enabled = false;
			
			dayNum.spriteName = "num_" + (todayDay % 10);
			
			//Change layout
			dayNum.transform.localPosition = new Vector3(181.5f, -70.58f, 0);
			dayLabel.transform.localPosition = new Vector3(93.689f, -101.9282f, 0);
		}
		else
		{
			tensNum.spriteName = "num_" + (todayDay / 10);
			
			dayNum.spriteName = "num_" + (todayDay % 10);
		}
		
		
		//Init item list
		initUI();
		// Must run before the null check below, because it is what sets luckyDrawItemController.
		initItemList(itemNo);
		
		if(luckyDrawItemController != null)
		{
			Invoke("PlayLuckDrawAnim", 2f);
		}
	}
	
	void initUI()
	{
		// A count of 1 or less hides the previous-day row. Otherwise the row shows yesterday's
		// number, e.g. 4 for day 5.
		if(UserContext.instance.dailySurpriseDays <= 1)
		{
			NGUITools.SetActive(list1Item, false);
		}
		else
		{
			HNLocalizationUtils.SetUILabelText(list1DayNo, (UserContext.instance.dailySurpriseDays - 1).ToString());
		}
	}
	
	void initItemList(int itemNum)
	{
		
		int todayDay = UserContext.instance.dailySurpriseDays;
		
		Debug.Log("Daily surprise day = " + UserContext.instance.dailySurpriseDays);
		
		// Each row i stands for day todayDay + i.
		for(int i = 0; i < itemNum; i++)
		{
			
			//instantiate group item
			GameObject go = NGUITools.AddChild(itemGroup.gameObject, itemGroupPrefab);
			
			//set position
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, 
				go.transform.localPosition.y + baseYPos + (i * itemHeight), 
				go.transform.localPosition.z);
			
			DailySurpriseItemController controller = go.GetComponent<DailySurpriseItemController>();
			
			//Init day
			HNLocalizationUtils.SetUILabelText(controller.dayNo, (todayDay + i).ToString());
			
			// The key joins the two numbers as text, e.g. day 12 and row 3 give "123". The entry's
			// first string tells a lucky draw ("wampum") from a prize, and both slots are item
			// slugs for a prize.
			if(UserContext.instance.dailySurpriseItem[todayDay.ToString()+i.ToString()][0] == "wampum")
			{
				//Lucky Draw
				NGUITools.SetActive(controller.award.gameObject, false);
				
				// Only the first row is kept for the animation, so lucky draws in later rows show
				// no item image.
				if(i == 0)
				{
					luckyDrawItemController = controller;
					controller.InitImages(UserContext.instance.dailySurpriseItem[todayDay.ToString()+i.ToString()][1]);
				}
			}
			else
			{
				//Prize
				NGUITools.SetActive(controller.lucyDraw.gameObject, false);
				
				//Get slug to create sprites
				controller.SetItemSlug(UserContext.instance.dailySurpriseItem[todayDay.ToString()+i.ToString()][0], 
					UserContext.instance.dailySurpriseItem[todayDay.ToString()+i.ToString()][1]);
			}
			
			//Set even/odd background
			if(i % 2 == 1)
			{
				NGUITools.SetActive(controller.oddBg.gameObject, false);
			}
			
			//Group 1 Opacity 100%
			if(i == 0)
			{
				controller.dayNo.color = new Color(255f, 255f, 255f, 1f);
				controller.dayLabel.color = new Color(255f, 255f, 255f, 1f);
			}
		}
	}
	
	private void PlayLuckDrawAnim()
	{
		luckyDrawItemController.ShowAnim();
	}

}
