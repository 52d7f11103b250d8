/*
 * Lays out the journal list. A hidden template row is cloned under a clipping panel once per
 * entry, each clone is sized to its wrapped text and stacked downward, and the clip range is
 * fitted below the title on the first Update. A table with "name" only sets the name label; a
 * table with "journals" builds the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JournalSceneViewController : HNViewController
{
    const float SPACE_BETWEEN_TEXT_AND_TIME = 3f;
    const float SPACE_BETWEEN_JOURNAL_ITEMS = 22f;
    static Vector3 OUT_OF_SCREEN_POSITION = new Vector3(0, 500, 0);

    public UILabel nameLabel;
    public Transform journalItemExample;

    List<Transform> journalItems = new List<Transform>();
    public UIPanel clippingPanel;

    #region Refactor Layout
    public NGUIUtilScalableUIRoot scalableUIRoot;
    public Transform title;
    public UITexture titleBg;
    public UIPanel mainPanel;
    #endregion


    public void Start()
    {
        NGUITools.SetActive(journalItemExample.gameObject, false);
    }

    public void Update()
    {
        if (!scrollRangeInited)
        {
            InitScrollRange();
        }
    }

    bool scrollRangeInited;

    void InitScrollRange()
    {
        scrollRangeInited = true;

        // E.g. title y 300 and title background height 60 put the panel top at 240; with
        // manualHeight 640 the height is 880 and the clip center y is 240 - 440 = -200.
        var panelTopY = title.localPosition.y - titleBg.transform.localScale.y;
        var panelHeight = scalableUIRoot.manualHeight + panelTopY;

        clippingPanel.clipRange = new Vector4(
            clippingPanel.clipRange.x,
            panelTopY - panelHeight / 2,
            clippingPanel.clipRange.z,
            panelHeight
        );
    }

    public override void LoadData(Hashtable data)
    {
        if (data.ContainsKey("name"))
        {
            HNLocalizationUtils.SetUILabelText(nameLabel, data["name"].ToString());
            return;
        }

        if (!data.ContainsKey("journals"))
            return;

        ArrayList journals = data["journals"] as ArrayList;

        int count = 0;
        float totalHeight = 0;
        Vector3 firstItemPos = journalItemExample.localPosition;
        foreach (Hashtable item in journals)
        {
            GameObject journalItemObject = NGUITools.AddChild(clippingPanel.gameObject, journalItemExample.gameObject);
            // Destroys the UIPanel copied from the template, so the row is not a panel of its own.
            Destroy(journalItemObject.gameObject.GetComponent<UIPanel>());
            // The name carries a three-digit index and the quoted URL, e.g. Content_004_"url";
            // JournalScene reads the URL back from it when the row is tapped.
            journalItemObject.name = string.Format("Content_{0}_\"{1}\"", count.ToString("000"), item["url"]);
            journalItems.Add(journalItemObject.transform);

            NGUITools.SetActive(journalItemObject, true);
            float itemHeight = UpdateItemLayoutAndCollider(journalItemObject.transform, item["desc"].ToString(), item["time"].ToString());
            // Rows stack downward from the template position; with row heights 40 and 60, the
            // second row sits 62 below the first and the third 144 below it.
            journalItemObject.transform.localPosition = firstItemPos - new Vector3(0, totalHeight, 0);
            totalHeight += itemHeight + SPACE_BETWEEN_JOURNAL_ITEMS;
            count++;
        }
        AddUIEventListeners();
    }

    float UpdateItemLayoutAndCollider(Transform item, string desc, string time)
    {
        Transform contentTransform = item.Find("ContentText");
        UILabel contentLabel = contentTransform.GetComponent<UILabel>();
        HNLocalizationUtils.SetUILabelText(contentLabel, desc);

        Transform contentTimeTransform = item.Find("ContentTime");
        UILabel contentTimeLabel = contentTimeTransform.GetComponent<UILabel>();
        Vector2 contentSize = GameUtils.GetTextSize(contentLabel);

        // The time label sits below the content text by the text's measured height plus 3.
        contentTimeTransform.localPosition = -new Vector3(0, contentSize.y + SPACE_BETWEEN_TEXT_AND_TIME, 0);
        HNLocalizationUtils.SetUILabelText(contentTimeLabel, time);
        Vector2 contentTimeSize = GameUtils.GetTextSize(contentTimeLabel);


        BoxCollider itemCollider = item.GetComponent<BoxCollider>();
        if (itemCollider)
        {
            // The collider covers only the content text, extending right and down from the row
            // origin, at z -1.
            itemCollider.center = new Vector3(contentSize.x / 2, -contentSize.y / 2, -1);
            itemCollider.size = new Vector3(contentSize.x, contentSize.y, 1);
        }
        // E.g. content 48 high and time 20 high give 48 + 3 + 20 = 71.
        return contentSize.y + SPACE_BETWEEN_TEXT_AND_TIME + contentTimeSize.y;
    }
}
