/*
 * Builds and scrolls the opponent shitlist view. LoadData creates one row per entry under root,
 * tags each row with its tab, records each tab's content height and then shows the first tab.
 * ChangeTab shows or hides rows by their name suffix and turns on dragging only when the tab is
 * taller than the viewport. UpdateLayout sizes the panel clip from the screen aspect ratio at a
 * width of 640 units. Update either pins root at the origin or follows the scroll through
 * CalculateEnableRange, which keeps enableRange moving with the visible window.
 */
using UnityEngine;
using System.Collections;

public class OpponentShitlistViewController : HNViewController
{
	public GameObject root;
	public GameObject firstTitle;
	public GameObject secondTitle;
	public string oppName = string.Empty;
	public UILabel oppNameLabel;
	public GameObject itemPrefab;
	
	private readonly float ITEM_HEIGHT = 70.0f;
	private readonly float TITLE_HEIGHT = 50.0f;
	private readonly float ITEM_X_OFFSET = -320.0f;	
	private readonly float VIEWPORT_WIDTH = 640.0f;
	private readonly float TITLE_PADDING = -180.0f;

	public Vector2 enableRange = new Vector2(0f, 0f);	
	
	private float viewportHeight;
	private float clipHeight;
	private float clipCenterY;
	
	private float oppHeight;
	private float reverseHeight;
	
	private UIPanel panel;
	private float scrollOffset;
	private bool enableScroll;


	public UICheckbox oppShitlistTab;
	public UICheckbox reverseShitlistTab;
	public UILabel oppShitlistTabLabel;
	public UILabel reverseShitlistTabLabel;

	private readonly Color LABEL_COLOR_CHECKED = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	private readonly Color LABEL_COLOR_UNCHECKED = new Color(0.35f, 0.35f, 0.51f, 1.0f);

	public Transform fullBG;
	public Transform topBG;
	public Transform tabBG;
	public Transform contentBG;

	public void Start()
	{
		NGUITools.SetActive(firstTitle, false);
		NGUITools.SetActive(secondTitle, false);

		UpdateLayout();

		// Continuing the 640x1136 example below, enableRange starts at (776, -2092).
		enableRange.x = TITLE_PADDING + clipHeight;
		enableRange.y = -viewportHeight - clipHeight;

		// The content background takes whatever height the full background leaves after the top
		// and tab backgrounds.
		contentBG.localScale = new Vector3(contentBG.localScale.x,
		                                   fullBG.localScale.y - topBG.localScale.y - tabBG.localScale.y,
		                                   contentBG.localScale.z);
	}

	private void UpdateLayout()
	{
		panel = root.GetComponent<UIPanel>();

		// Example on a 640x1136 screen: viewportHeight is 1136, clipHeight is 956 and clipCenterY
		// is -658. The clip therefore spans from -180 down to -1136, below the title padding.
		viewportHeight = VIEWPORT_WIDTH * Screen.height / Screen.width;
		clipHeight = viewportHeight + TITLE_PADDING;
		clipCenterY = TITLE_PADDING - clipHeight / 2;

		panel.clipRange = new Vector4(0, clipCenterY, VIEWPORT_WIDTH, clipHeight);
	}

	public void Update()
	{
		if (!enableScroll) {
			// When scrolling is off, root is reset to the origin every frame, so the rows stay
			// where LoadData placed them.
			root.transform.localPosition = Vector3.zero;
		} else {
			CalculateEnableRange();
		}
	}

	void CalculateEnableRange()
	{
		// offset is how far the clip centre has moved from clipCenterY, and both bounds move by
		// the change since the last frame. For example, a centre moving from -658 to -758 gives an
		// offset of 100 and lowers both bounds by 100.
		float offset = -(panel.clipRange[1] - clipCenterY);
		if (offset != scrollOffset) {
			float offsetChange = offset - scrollOffset;
			enableRange.x -= offsetChange;
			enableRange.y -= offsetChange;

			scrollOffset = offset;
		}
	}

	float CalculatePanelHeight(Hashtable data)
	{
		float height = 0.0f;
		foreach (string key in data.Keys) {
			ArrayList array = data[key] as ArrayList;
			int card = array.Count;
			if (card > 0) {
				height += TITLE_HEIGHT + ITEM_HEIGHT * card;
			}
		}

		return height;
	}

	public override void LoadData(Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(oppNameLabel, string.Format(HNStrings.Get(HNString.ON_THE_SHITLIST_OF_FORMAT), oppName));

		int index = 0;

		// index counts keys in enumeration order, including empty ones. As a result, the first
		// key's rows are tagged "_opp" and every later key's rows "_reverse".
		foreach (string key in data.Keys) {

			float posY = TITLE_PADDING; // starting point for the first one
			ArrayList array = data[key] as ArrayList;
			int card = array.Count;

			// An empty list creates no rows and leaves that tab's height unchanged, which is 0
			// unless an earlier load set it.
			if (card == 0) {
				index ++;
				continue;
			}
			
			// Rows step down 70 units from -180 and alternate between two backgrounds. With three
			// entries, posY ends at -390, which is stored as a height of 390 that includes the top
			// padding.
			for (int i = 0; i < card; i++) {
				GameObject go = NGUITools.AddChild(root, itemPrefab);
				go.name = "OpponentShitlistItem_" + (index == 0 ? "opp" : "reverse");
				go.transform.localPosition = new Vector3(ITEM_X_OFFSET, posY, 0.0f);
				
				OpponentShitlistItemViewController itemController = go.GetComponent<OpponentShitlistItemViewController>();
				if (i % 2 == 0) {
					itemController.bgName = "ladder_cell_bg_2";
				} else {
					itemController.bgName = "ladder_cell_bg_1";
				}
				itemController.LoadData(array[i] as Hashtable);
				itemController.listController = this;
				
				posY -= ITEM_HEIGHT;
			}

			if (index == 0) {
				oppHeight = -posY;
			} else {
				reverseHeight = -posY;
			}
			index++;
		}

		ChangeTab(false);

		Component[] colliders = root.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider col in colliders) {
			UIEventListener.Get(col.gameObject).onClick = this.OnClickWithObject;
		}
	}

    public void ResetBackground()
    {
        OpponentShitlistItemViewController[] itemControllers =
            root.GetComponentsInChildren<OpponentShitlistItemViewController>();
        foreach (OpponentShitlistItemViewController controller in itemControllers)
        {
            // Only rows that are still marked selected are cleared and repainted.
            if (controller.selected == true)
            {
                controller.selected = false;
                controller.SetBackground();
            }            
        }
    }

	public void ChangeTab(bool isReverse)
	{
		float height = 0.0f;
		if (!isReverse) {
			oppShitlistTabLabel.color = LABEL_COLOR_CHECKED;
			reverseShitlistTabLabel.color = LABEL_COLOR_UNCHECKED;
			height = oppHeight;

			foreach (Transform child in root.transform) {
				// Rows are matched by the suffix that LoadData gave them; children without either
				// suffix are left as they are.
				if (child.name.EndsWith("_opp")) {
					child.gameObject.SetActive(true);
				} else if (child.name.EndsWith("_reverse")) {
					child.gameObject.SetActive(false);
				}
			}
		} else {
			oppShitlistTabLabel.color = LABEL_COLOR_UNCHECKED;
			reverseShitlistTabLabel.color = LABEL_COLOR_CHECKED;
			height = reverseHeight;

			foreach (Transform child in root.transform) {
				if (child.name.EndsWith("_opp")) {
					child.gameObject.SetActive(false);
				} else if (child.name.EndsWith("_reverse")) {
					child.gameObject.SetActive(true);
				}
			}
		}

		// Dragging is vertical only (scale 0,1,0) and is needed only when the tab is taller than
		// the viewport. Otherwise any existing drag component is turned off, and Update pins root
		// at the origin.
		if (height > viewportHeight) {
			UIDraggablePanel draggable = root.GetComponent<UIDraggablePanel>();
			if (draggable == null) {
				draggable = root.AddComponent<UIDraggablePanel>();
			}
			draggable.enabled = true;
			draggable.disableDragIfFits = true;
			draggable.scale = new Vector3(0.0f, 1.0f, 0.0f);
			
			enableScroll = true;
		} else {
			UIDraggablePanel draggable = root.GetComponent<UIDraggablePanel>();
			if (draggable != null) {
				draggable.enabled = false;
			}
			enableScroll = false;
		}
	}
}
