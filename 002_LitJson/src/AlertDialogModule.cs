/*
 * Queues dialog data and owns the one dialog controller that shows it. Immediate dialogs are shown
 * in order, with the head being the one on screen: the controller peeks it with GetNext and
 * removes it with RemoveData when it closes. Delayed dialogs wait until PopupDelayedDialogs makes
 * them the immediate queue. Alert(TDialog) routes incoming dialogs: energy-exhaustion slugs open a
 * scene instead, and daily-surprise dialogs are held until the tutorial steps finish. Some dialogs
 * are delayed until login or while delays are forced, and the rest are queued at once. The
 * controller is instantiated from a prefab when data is queued and none exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlertDialogModule
{
    public delegate void ClickButtonDelegate(string buttonIdentifier, string inputText, object context);
    public delegate void DialogPopOffCallback();

    public static readonly string FREE_ENERGY_SLUG = "free-energy-refill";
    public static readonly string OUT_OF_ENERGY_SLUG = "out-of-energy";
    public static readonly string DAILY_SURPRISE_SLUG = "daily_surprise";
    public static readonly string DUPLICATE_LOGIN_SLUG = "duplicate-login";

    static LinkedList<AlertDialogData> delayedDialogs = new LinkedList<AlertDialogData>();
    static LinkedList<AlertDialogData> immediateDialogs = new LinkedList<AlertDialogData>();

    static AlertDialogController uniqueDialog;

    /// <summary>
    /// Holds at most one daily-surprise dialog; a newer one replaces it.
    /// </summary>
    static AlertDialogData dailySurpriseDialog = null;

    public static void Alert(AlertDialogData data)
    {
        PushDataIntoAlertQueue(data);
    }

    public static void AlertDelay(AlertDialogData data)
    {
        delayedDialogs.AddLast(data);
    }

    public static void AlertFromGoogleIABError(string title, string message, string cancelButton, string otherButton, ClickButtonDelegate callbackMethod, object callbackContext)
    {
        // Errors are dropped while either of these two scenes is loaded.
        if (AppController.instance.currentLevel == "SaloonScene" || AppController.instance.currentLevel == "PreSaloonScene")
        {
            return;
        }

        Alert(title, message, cancelButton, otherButton, callbackMethod, callbackContext);
    }

    public static void Alert(string title, string message, string cancelButton = null, string otherButton = null, ClickButtonDelegate callbackMethod = null, object callbackContext = null) 
    {
        HNDebug.Log(title + ", " + message);
        // The initializer sets the cancel title before the confirm title, so the button layout
        // ends up derived from both.
        PushDataIntoAlertQueue(new AlertDialogData(callbackContext, callbackMethod) { title = title, message = message, cancelButtonTitle = cancelButton, confirmButtonTitle = otherButton });
    }

    public static void Alert(string title, string message, string cancelButton, string otherButton, ClickButtonDelegate callbackMethod, object callbackContext, DialogPopOffCallback popOffCallback)
    {
        HNDebug.Log(title + ", " + message);
        PushDataIntoAlertQueue(new AlertDialogData(callbackContext, callbackMethod) { dialogPopOffCallback = popOffCallback, title = title, message = message, cancelButtonTitle = cancelButton, confirmButtonTitle = otherButton });
    }

    public static void Alert(TDialog tData)
    {
        if (tData == null)
        {
            return;
        }

        // Exhaustion slugs never show a dialog when the scene delegate is set. Energy is zeroed,
        // the scene opens with true only for the free-refill slug, and a pending saloon dialog of
        // the same kind is cleared.
        if (IsExhaustedMessage(tData.Slug) && (HNSceneDelegates.openExhaustedScene != null))
        {
            UserContext.instance.me.Energy = 0;

            HNSceneDelegates.openExhaustedScene(tData.Slug == FREE_ENERGY_SLUG);

            if (UserContext.instance.dialogToShowInSaloon != null && IsExhaustedMessage(UserContext.instance.dialogToShowInSaloon.Slug))
                UserContext.instance.dialogToShowInSaloon = null;
                
            return;
        }

        //Handle daily_surprise
        if (tData.Slug == DAILY_SURPRISE_SLUG || tData.Slug == DAILY_SURPRISE_SLUG + "_week")
        {
            HandleDailySurprise(tData);
            RecordDailySurprise(tData);
        }

        HNDebug.Log("[Alert Dialog]\n" + "TDialog: " + tData);

        // The TDialog is also the callback context, which is how DefaultCallback reaches its
        // actions and slugs.
        AlertDialogData alertData = new AlertDialogData(tData, tData, DefaultCallback);

        // This prefix test also matches slugs that the exact comparison above misses.
        if (IsDailySurpriseMessage(tData.Slug) && !TutorialUtils.FixedStepsFinished)
        {
            dailySurpriseDialog = alertData;
        }
        else if (!tData.Show_now && (UserContext.instance == null || !UserContext.instance.isLoginFinished))
        {
            // Dropped if an equal dialog is already queued in either list.
            if (!immediateDialogs.Contains(alertData) && !delayedDialogs.Contains(alertData))
            {
                delayedDialogs.AddLast(alertData);
            }
        }
        else if (AppController.instance.shouldForceDelayDialog && tData.Slug != DUPLICATE_LOGIN_SLUG)
        {
            delayedDialogs.AddLast(alertData);
        }
        else
        {
            PushDataIntoAlertQueue(alertData);
        }
    }

    /// <summary>
    /// we are using daily_surprise for displaying the items user gaining, 
    ///   but the system regards the first dialog was done with the tutorial.
    /// Now we need to record all items user gained, if user has already been in game.
    /// </summary>
    /// <param name="tData"> means the daily_surprise dialog tData </param>
    public static void RecordDailySurprise(TDialog tData)
    {
        if (tData.Items == null || tData.Items.Count == 0)
        {
            return;
        }
        if(UserContext.instance == null)
        {
            return;
        }
        
        if (UserContext.instance.dailySurpriseItem == null)
        {
            UserContext.instance.dailySurpriseItem = new Dictionary<string, List<string>>();
        }

        // Title must hold a number for Convert.ToInt32 to succeed.
        UserContext.instance.dailySurpriseDays = System.Convert.ToInt32(tData.Title);
        
        // Items come in pairs keyed by Title plus pair index. Title 3 with items a, b, c, d stores
        // 30 as [a, b] and 31 as [c, d]; an odd last item is ignored.
        int num = tData.Items.Count / 2;
        for (int i = 0; i < num ; i++)
        {
            List<string> tmp = new List<string>();
            tmp.Add(tData.Items[2 * i]);
            tmp.Add(tData.Items[2 * i + 1]);
            UserContext.instance.dailySurpriseItem.Add(tData.Title + System.Convert.ToString(i), tmp);
        }
    }
    
    /// <summary>
    /// change daily_surprise item id to item name
    /// </summary>
    /// <param name="tData"> means the daily_surprise dialog tData </param>
    private static void HandleDailySurprise(TDialog tData)
    {
        if (tData.Items == null || tData.Items.Count < 1)
        {
            return;
        }
        if (UserContext.storeInfo == null)
        {
            // Without store info no names are added, and each colon becomes an ellipsis.
            tData.Desc = tData.Desc.Replace(":", "...");
            return;
        }

        List<string> wildItemNames = new List<string>();

        foreach (string slug in tData.Items)
        {
            string tmp = ItemUtilsNew.GetDuelItemNameBySlug(slug);
            if (tmp == string.Empty)
            {
                continue;
            }
            else
            {
                wildItemNames.Add(tmp);
            }
        }

        string result = string.Join(", ", wildItemNames.ToArray());

        // Every colon in Desc is followed by the joined names, so "You got:" with Hat and Boots
        // becomes "You got: Hat, Boots".
        tData.Desc = tData.Desc.Replace(":", ": " + result);
    }

    public static bool IsExhaustedMessage(string slug)
    {
        return slug == FREE_ENERGY_SLUG || slug == OUT_OF_ENERGY_SLUG;
    }

    public static bool IsDailySurpriseMessage(string slug)
    {
        return slug != null && slug.StartsWith(DAILY_SURPRISE_SLUG);
    }

    public static void PopupDailySurpriseDialog()
    {
        if (!TutorialUtils.FixedStepsFinished)
        {
            return;
        }
        if (dailySurpriseDialog != null)
        {
            // Queues the held dialog at once through the AlertDialogData overload, skipping the
            // routing in Alert(TDialog).
            Alert(dailySurpriseDialog);
            dailySurpriseDialog = null;
        }
    }

    public static void PopupDelayedDialogs()
    {
        if (delayedDialogs.Count <= 0 && immediateDialogs.Count <= 0)
        {
            return;
        }

        // Immediate dialogs are appended after the delayed ones, skipping duplicates, and the
        // combined list becomes the immediate queue.
        while (immediateDialogs.Count > 0)
        {
            AlertDialogData data = immediateDialogs.First.Value;
            immediateDialogs.RemoveFirst();
            if (!delayedDialogs.Contains(data))
            {
                delayedDialogs.AddLast(data);
            }
        }
        immediateDialogs = delayedDialogs;
        delayedDialogs = new LinkedList<AlertDialogData>();

        if (uniqueDialog == null)
        {
            CreateUniqueDialog();
        }
    }

    /// <summary>
    /// Peeks without removing; RemoveData removes the head when the dialog closes.
    /// </summary>
    public static AlertDialogData GetNext()
    {
        if (immediateDialogs.Count > 0)
        {
            AlertDialogData data = immediateDialogs.First.Value;
            return data;
        }
        return null;
    }

    public static void RemoveData()
    {
        // LinkedList.RemoveFirst throws on an empty list, so this must follow a GetNext that
        // returned data.
        immediateDialogs.RemoveFirst();
    }

    public static bool Alerting
    {
        get
        {
            // True while anything is queued, including during the pop tweens.
            return immediateDialogs.Count > 0;
        }
    }

    public static bool CurrentAlerting
    {
        get
        {
            return (uniqueDialog != null) && (uniqueDialog.state == AlertDialogController.Status.ALERTING);
        }
    }

    public static bool CurrentPopping
    {
        get
        {
            return (uniqueDialog != null) && (uniqueDialog.state == AlertDialogController.Status.POPING_OUT || uniqueDialog.state == AlertDialogController.Status.POPING_OFF);
        }
    }

    public static AlertDialogController CurrentDialog
    {
        get
        {
            return uniqueDialog;
        }
    }

    /// <summary>
    /// Returns true whenever a dialog object exists, even when the cancel press is ignored because
    /// the dialog is not ALERTING.
    /// </summary>
    public static bool OnCancelButton()
    {
        if (uniqueDialog == null)
        {
            return false;
        }

        if (CurrentAlerting)
        {
            uniqueDialog.OnCancelButton();
        }

        return true;
    }

    public static void DefaultCallback(string buttonIdentifier, string inputText, object context)
    {
        if (context == null)
        {
            return;
        }
        var data = context as TDialog;
        if (data == null)
        {
            return;
        }

        string slug = string.Empty;
        // The identifier is compared with the button titles, and a match picks that button's
        // action and slug. An unmatched click on a dialog with no cancel title runs the confirm
        // action.
        if (buttonIdentifier == data.Yes_btn)
        {
            GenericUrlHandler.HandleUrl(data.Yes_action, "AlertDialog");
            slug = data.Yes_slug;
        }
        else if (buttonIdentifier == data.No_btn)
        {
            GenericUrlHandler.HandleUrl(data.No_action, "AlertDialog");
            slug = data.No_slug;
        }
        else if (string.IsNullOrEmpty(data.No_btn))
        {
            GenericUrlHandler.HandleUrl(data.Yes_action, "AlertDialog");
            slug = data.Yes_slug;
        }

        // A result is sent through SocketsManager only when both the dialog slug and the chosen
        // button's slug are set; Text_field carries Desc, not the typed input.
        if (!string.IsNullOrEmpty(data.Slug) && !string.IsNullOrEmpty(slug))
        {
            DialogResultMessage sendData = new DialogResultMessage();
            sendData.Slug = data.Slug;
            sendData.Button = slug;
            sendData.Text_field = data.Desc;
            SocketsManager.instance.Send(sendData);
        }
    }

    private static void PushDataIntoAlertQueue(AlertDialogData alertData)
    {
        // Equality is content-based, so a second alert with the same content is not queued twice.
        if (immediateDialogs.Contains(alertData))
        {
            return;
        }

        immediateDialogs.AddLast(alertData);

        if (uniqueDialog == null)
        {
            CreateUniqueDialog();
        }
    }

    /// <summary>
    /// Moves every immediate dialog to the delayed list in order, skipping ones already there.
    /// </summary>
    public static void DelayAllImmediateDialog()
    {
        while (immediateDialogs.Count > 0)
        {
            AlertDialogData data = immediateDialogs.First.Value;
            immediateDialogs.RemoveFirst();

            if (!delayedDialogs.Contains(data))
            {
                delayedDialogs.AddLast(data);
            }
        }
    }

    private static void CreateUniqueDialog()
    {
        GameObject dialogPrefab = Object.Instantiate(Resources.Load(AlertDialogConstants.DIALOG_PREFAB_PATH)) as GameObject;
        uniqueDialog = dialogPrefab.GetComponentInChildren<AlertDialogController>();
    }
}
