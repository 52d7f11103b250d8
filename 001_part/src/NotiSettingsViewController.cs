/*
 * Lays out the notification settings screen. Awake makes the clipping area fill the screen below a
 * 90-unit title bar. LoadData stacks one section per notification group, placing each below the
 * previous by that section's Init height plus 25.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotiSettingsViewController : HNViewController
{
    public Transform sectionRootTrans;
    public UIPanel clippingPanel;
    
    static readonly string SECTION_PREFAB_PATH = "NGUI/Settings/Notification/Section";
    static readonly int SECTION_VERTICAL_PADDING = 25;
    static readonly int TITLE_PART_HEIGHT = 90;

    public override void Awake()
    {
        base.Awake();

        // The width is fixed at 640 units. The multiply and divide are integer math, so fractions
        // are dropped; a screen 640 wide and 1136 tall gives 1136.
        float containerHeight = 640
                                    * Screen.height / Screen.width;
        float availHeight = containerHeight - TITLE_PART_HEIGHT;
        
        float y = -(availHeight / 2f + TITLE_PART_HEIGHT);
        clippingPanel.clipRange = new Vector4(320f, y
            ,640f, availHeight);
    }

    public override void LoadData(Hashtable data)
    {
        base.LoadData(data);

        List<TAPNsList> apnsList = data["apnsInfo"] as List<TAPNsList>;
        List<APNS_TYPE> offApns = data["offApns"] as List<APNS_TYPE>;

        Object sectionPrefab = Resources.Load(SECTION_PREFAB_PATH);

        // Example: sections start at y -115. If the first section returns 252, the second is
        // placed at -115 - 277 = -392.
        float y = -115f;
        
        for(int i = 0; i < apnsList.Count; i++)
        {
            GameObject sectionObj = (GameObject)Instantiate(sectionPrefab);
            UIPanel sectionPanel = sectionObj.GetComponent<UIPanel>();
            if (sectionPanel)
            {
                Destroy(sectionPanel);
            }

            sectionObj.transform.parent = sectionRootTrans;
            sectionObj.transform.localScale = new Vector3(1f, 1f, 1f);
            sectionObj.transform.localPosition = new Vector3(29f, y, 0f);

            NotiSectionController sectionController = sectionObj.GetComponent
                <NotiSectionController>();
            y -= sectionController.Init(apnsList[i], offApns) + SECTION_VERTICAL_PADDING;
        }
    }
}
