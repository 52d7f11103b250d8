/*
 * Builds one titled section of the notification settings list. It sets the title and creates an
 * item row for each notification whose type passes IsFeature11APN. It then places the background
 * and grid below the measured title. Each row is marked on when its type is absent from the shared
 * off list. Init returns the section's total height, and NotiSettingsViewController uses it to
 * stack the next section underneath.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotiSectionController : MonoBehaviour
{
    public UILabel titleLabel;
    public Transform backgroundTrans;
    public UIGrid grid;
    public Transform gridTrans;

    static readonly string ITEM_PREFAB_PATH = "NGUI/Settings/Notification/Item";
    /// <summary>
    /// Fixed row height; the background height is the number of drawn rows times this value.
    /// </summary>
    static readonly int ITEM_HEIGHT = 70;
    static readonly int BG_TO_TITLE_OFFSET = 12;
    static readonly int GRID_TO_TITLE_OFFSET = 46;

    public float Init(TAPNsList apnsList
        , List<APNS_TYPE> offTypes)
    {
        HNLocalizationUtils.SetUILabelText(titleLabel, apnsList.Title);
        float titleHeight = GameUtils.GetTextSize(titleLabel).y;

        Object itemPrefabObj = Resources.Load(ITEM_PREFAB_PATH);
        int darws = 0;
        NotiItemController lastItemController = null;
        for (int i = 0; i < apnsList.Apns.Count; i++)
        {
            // Types outside the accepted set get no row and do not count toward the height.
            if (!IsFeature11APN(apnsList.Apns[i]))
            {
                continue;
            }

            darws++;

            GameObject itemObj = (GameObject)Instantiate(itemPrefabObj);

            UIPanel itemPanel = itemObj.GetComponent<UIPanel>();
            if (itemPanel)
            {
                Destroy(itemPanel);
            }
            itemObj.transform.parent = gridTrans;
            itemObj.transform.localPosition = new Vector3(0f, 0f , -5f);
            itemObj.transform.localScale = Vector3.one;
            // The name uses the source index i, so skipped types leave gaps such as Item0, Item2.
            itemObj.name = "Item" + i;

            NotiItemController notiItemController = itemObj.GetComponent<NotiItemController>();
            notiItemController.Init(apnsList.Apns[i],
                IsOn(apnsList.Apns[i], offTypes));

            lastItemController = notiItemController;
        }

        // Only the last drawn row loses its line; with no drawn rows nothing is removed.
        if (lastItemController)
        {
            lastItemController.RemoveLine();
        }

        grid.Reposition();
        float heightOfGrid = darws * ITEM_HEIGHT;
        backgroundTrans.localScale = new Vector3(backgroundTrans.localScale.x, heightOfGrid
            , backgroundTrans.localScale.z);
        backgroundTrans.localPosition = Vector3.down * (titleHeight + BG_TO_TITLE_OFFSET);
        gridTrans.localPosition = Vector3.down * (titleHeight + GRID_TO_TITLE_OFFSET);

        // Example: 3 rows and a 30-unit title give 210 + 30 + 12 = 252. With no rows the result is
        // just the title height plus 12.
        return heightOfGrid + titleHeight + BG_TO_TITLE_OFFSET;
    }

    private bool IsOn(TAPN apn, List<APNS_TYPE> offTypes)
    {
        return !offTypes.Contains(apn.Type);
    }

    /// <summary>
    /// Returns true for exactly 13 listed types. The listed false cases and the default give the
    /// same result, so any other type, including ones not named here, is hidden.
    /// </summary>
    private static bool IsFeature11APN(TAPN tapn)
    {
        APNS_TYPE apnType = tapn.Type;
        switch (apnType)
        {
            case APNS_TYPE.APN_FRIEND_REQUEST:
            case APNS_TYPE.APN_ACCEPT_FRIEND_REQUEST:
            case APNS_TYPE.APN_PUBLIC_BROADCAST_GENERIC:
            case APNS_TYPE.APN_FRIEND_ZING:
            case APNS_TYPE.APN_FRIEND_SEND_GIFT:
            case APNS_TYPE.APN_FRIEND_GIFT_REMINDER:
            case APNS_TYPE.APN_FRIEND_DAILY_GIFT_REMINDER:
            case APNS_TYPE.APN_KICK_OUT_FAMILY:
            case APNS_TYPE.APN_LEAVE_FAMILY:
            case APNS_TYPE.APN_FAMILY_VOTE_NEW_SESSION:
            case APNS_TYPE.APN_FRIEND_DROP_AWAY:

            case APNS_TYPE.APN_BOOST_ENEMY_LOST:
            case APNS_TYPE.APN_COIN_REMINDER:
                return true;

            case APNS_TYPE.APN_FAMILY_INVITEE_DECISION_KICK:
            case APNS_TYPE.APN_FRIEND_CHALLENGE_START:
            case APNS_TYPE.APN_FAMILY_CHALLENGE_START_COUNTDOWN:
            case APNS_TYPE.APN_COIN_GENERIC:
            case APNS_TYPE.APN_FAMILY_WAR_COUNTDOWN:
            case APNS_TYPE.APN_CLOUD_BLANK:
            case APNS_TYPE.APN_LOWID_START:
                return false;

            default:
                return false;
        }
    }
}
