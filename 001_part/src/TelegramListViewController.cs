/*
 * Builds and scrolls the chat list for the chat list scene. Refresh splits the chats into two tabs
 * by whether the opponent name starts with POSTMASTER and picks the tab to show. SwitchTo and
 * InitForFocusOnLatestSent rebuild one tab's cells, reusing existing cells by chat id, pin a focus
 * cell at a fixed top position, stack the rest above and below it, then shift the stack to fit the
 * clip area. Each frame, Update marks unread received cells that sit fully inside the clip area as
 * read and queues their ids in pendingReadChats. The scene sends that list when it disappears and
 * then calls Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TelegramListViewController : HNViewController
{
        /// <summary>
        /// The checkbox pair acts as a tab switch; Update sets its callbacks to OnActivateGeneral
        /// and OnActivatePostmaster, and Awake finds the label under each one.
        /// </summary>
        public UICheckbox filterPostmaster;
        public UICheckbox filterGeneral;
        private UILabel filterPostmasterLabel;
        private UILabel filterGeneralLabel;

        public GameObject fixedUIPart;
        public Transform cellRoot;
        public UIPanel clippingPanel;
        public UIDraggablePanel draggablePanel;

        /// <summary>
        /// False until the first Refresh finishes and again after Reset; while false, checkbox
        /// callbacks are ignored.
        /// </summary>
        private bool dataLoadedFlag;

        private static readonly string RECEIVED_MESSAGE_PREFAB = "NGUI/Telegram/ReceivedMessagePrefab";
        private static readonly string SENT_MESSAGE_PREFAB = "NGUI/Telegram/SentMessagePrefab";

        private static readonly Color LABEL_COLOR_UNCHECKED = new Color (0.337f, 0.337f, 0.5f);
        private static readonly Color LABEL_COLOR_CHECKED = new Color (0, 0, 0);

        /// <summary>
        /// The tab currently shown. Update uses it to pick which cells to check for read status,
        /// and RemoveCell uses it to choose the lists to search.
        /// </summary>
        private FilterType currentFilter;

        public static readonly string SENDER_NAME_POSTMASTER = "POSTMASTER";
        /// <summary>
        /// Each tab keeps its chats in log order and a dictionary from chat id to the cell showing
        /// it; the dictionary is replaced on each rebuild.
        /// </summary>
        private List<TChat> postmasterChats = new List<TChat> ();
        private Dictionary<int, TelegramCellController> postmasterCells = new Dictionary<int, TelegramCellController> ();
        private List<TChat> generalChats = new List<TChat> ();
        private Dictionary<int, TelegramCellController> generalCells = new Dictionary<int, TelegramCellController> ();

        /// <summary>
        /// Ids of chats this view marked read or removed, without duplicates. It is created lazily
        /// by AddToPendingReadChats and read and cleared through the scene.
        /// </summary>
        public List<int> pendingReadChats;

        /// <summary>
        /// Cell positions are top edges; the focus cell's top is placed at -200. The padding is
        /// negative, so cells are 20 units apart.
        /// </summary>
        private static readonly float CELL_POSITION_BASE_Y = -200.0f;
        private static readonly float CELL_VERTICAL_PADDING = -20.0f;
        private static readonly float TITLE_PART_HEIGHT = 150.0f;

        /// <summary>
        /// Set after each rebuild so the next Update nudges the clip height once; addClipRange
        /// alternates the nudge direction, so the height moves up and down by 0.001 and never
        /// drifts further than that.
        /// </summary>
        private bool needModifyClipRange;
        private bool addClipRange;

        private void InitClippingRange ()
        {
                // Treats the UI as 640 wide and scales the height to the screen's aspect in
                // integer arithmetic. For a 640x1136 screen, height is 1136, the clip height is
                // 986 after the 150-unit title, and the centre is -(493+150) = -643. The clip then
                // spans from -150 down to -1136.
                clippingPanel.transform.localPosition = Vector3.zero;
                float height = 640 * Screen.height / Screen.width;
                float h = height - TITLE_PART_HEIGHT;
                float yPos = -(h / 2 + TITLE_PART_HEIGHT);
                clippingPanel.clipRange = new Vector4 (0, yPos, 640.0f, h);
        }

        public override void Awake ()
        {
                base.Awake ();

                // The checkbox objects must have children with exactly these names, or Find
                // returns null and GetComponent throws.
                filterGeneralLabel = filterGeneral.transform.Find ("Label - General").GetComponent<UILabel> ();
                filterPostmasterLabel = filterPostmaster.transform.Find ("Label - News").GetComponent<UILabel> ();
        }

        public void Update ()
        {
                if (needModifyClipRange) {
                        // Keeps the clip centre and width and changes only the height by 0.001, in
                        // the opposite direction from the last nudge.
                        clippingPanel.clipRange = new Vector4 (0, clippingPanel.clipRange.y, 640.0f, clippingPanel.clipRange.w + (addClipRange ? 0.001f : (-0.001f)));
                        addClipRange = !addClipRange;
                        needModifyClipRange = false;
                }

                // The receiver and function names are set again on every frame, so each checkbox
                // always reports to this object's OnActivate handlers.
                filterGeneral.eventReceiver = gameObject;
                filterGeneral.functionName = "OnActivateGeneral";
                filterPostmaster.eventReceiver = gameObject;
                filterPostmaster.functionName = "OnActivatePostmaster";

                // update read status
                Dictionary<int, TelegramCellController> cells = currentFilter == FilterType.POSTMASTER ? postmasterCells : generalCells;
                UpdateCellsReadStatus (cells);
        }

        private void UpdateCellsReadStatus (Dictionary<int, TelegramCellController> cells)
        {
                // clipRange holds centre and size, so the top edge is centre plus half the height
                // and the bottom edge is centre minus half the height.
                float clipRangeTop = clippingPanel.clipRange.y + clippingPanel.clipRange.w / 2;
                float clipRangeBottom = clippingPanel.clipRange.y - clippingPanel.clipRange.w / 2;

                foreach (TelegramCellController cell in cells.Values) {
                        float cellHeight = cell.height;
                        // Sent messages, chats already read and cells with zero height are
                        // skipped, so each chat is queued at most once by this scan.
                        if (cell.chat.Is_send_from_me || cell.chat.Is_read || cellHeight == 0) {
                                continue;
                        }

                        float localY = cell.transform.localPosition.y;
                        float bottomY = localY - cellHeight;

                        // A cell counts as seen only when it is fully inside the clip area. With
                        // the clip from -150 to -1136, a cell with its top at -200 and a height of
                        // 100 has its bottom at -300 and is marked read, while one with its top at
                        // -100 is not.
                        if (localY < clipRangeTop && bottomY > clipRangeBottom) {
                                AddToPendingReadChats (cell.chat.Chat_id);
                                cell.chat.Is_read = true;
                        }
                }
        }

        public void Reset ()
        {
                // Clears the list in place, so pendingReadChats must already exist when Reset is
                // called.
                pendingReadChats.Clear ();
                this.dataLoadedFlag = false;
        }

        public void Refresh (List<TChat> chats, bool hasNewSendFromMe)
        {
                // Both tab lists are rebuilt from scratch on every Refresh, but existing cells
                // stay in their dictionaries so UpdateCells can reuse them.
                postmasterChats.Clear ();
                generalChats.Clear ();
                FilterType initFilter = ClassifyChatsAndDecideInitFilter (chats);

                // After the user has sent a message, the general tab is shown focused on the
                // latest sent chat, whatever the unread state.
                if (hasNewSendFromMe) {
                        checkFilterGeneral ();
                        InitForFocusOnLatestSent ();
                } else {
                        if (initFilter == FilterType.GENERAL) {
                                checkFilterGeneral ();
                        } else {
                                checkFilterPostmaster ();
                        }

                        SwitchTo (initFilter);
                }

                this.dataLoadedFlag = true;
        }

        private void checkFilterPostmaster ()
        {
                filterGeneral.isChecked = false;
                filterPostmaster.isChecked = true;
                filterGeneralLabel.color = LABEL_COLOR_UNCHECKED;
                filterPostmasterLabel.color = LABEL_COLOR_CHECKED;
        }

        private void checkFilterGeneral ()
        {
                filterGeneral.isChecked = true;
                filterPostmaster.isChecked = false;
                filterGeneralLabel.color = LABEL_COLOR_CHECKED;
                filterPostmasterLabel.color = LABEL_COLOR_UNCHECKED;
        }

        private FilterType ClassifyChatsAndDecideInitFilter (List<TChat> chats)
        {
                // noUnreadGeneral is set true when a general chat is unread and was not sent by
                // the user. Postmaster chats count as unread whenever Is_read is false, without
                // checking the sender.
                bool noUnreadGeneral = false;
                bool hasUnreadPostmaster = false;
                for (int i=0; i<chats.Count; i++) {
                        // Opponent_name must be non-null here, because StartsWith is called on it
                        // directly.
                        if (chats [i].Opponent_name.StartsWith (SENDER_NAME_POSTMASTER)) {
                                postmasterChats.Add (chats [i]);
                                if (!chats [i].Is_read) {
                                        hasUnreadPostmaster = true;
                                }
                        } else {
                                generalChats.Add (chats [i]);
                                if (!chats [i].Is_read && !chats [i].Is_send_from_me) {
                                        noUnreadGeneral = true;
                                }
                        }
                }

                // The postmaster tab opens only when it has an unread chat and no received general
                // chat is unread. For example, all general read and one postmaster unread gives
                // POSTMASTER; any unread received general chat gives GENERAL.
                if (!noUnreadGeneral && hasUnreadPostmaster) {
                        return FilterType.POSTMASTER;
                }

                return FilterType.GENERAL;
        }

        private void InitForFocusOnLatestSent ()
        {
                InitClippingRange ();

                // The postmaster cells are only hidden, so they can be reused on a later switch.
                DeactiveCells (postmasterCells);
                Dictionary<int, TelegramCellController> newGeneralCells = UpdateCells (generalChats, generalCells);
                // UpdateCells has moved every reused cell out of generalCells, so this destroys
                // only cells whose chats are no longer in the list.
                DestroyCells (generalCells);
                generalCells = newGeneralCells;

                if (generalChats.Count > 0) {
                        // When the tab has no sent message the index falls back to 0, so the first
                        // chat becomes the anchor.
                        int index = GetLatestSentFromMeChatIndex ();
                        TelegramCellController cell = generalCells [generalChats [index].Chat_id];
                        cell.transform.localPosition = new Vector3 (-320, CELL_POSITION_BASE_Y, 0);

                        SortCells (generalChats, generalCells, index);
                        CorrectPositions (generalChats, generalCells);
                }

                // Refresh has already set the checkbox state, so only the current filter and clip
                // nudge are updated here.
                this.currentFilter = FilterType.GENERAL;
                needModifyClipRange = true;
        }

        private void SwitchTo (FilterType targetFilter)
        {
                // The clip range is reset before the layout, because CorrectPositions measures
                // against it.
                InitClippingRange ();

                List<TChat> chats = null;
                Dictionary<int, TelegramCellController> cells;
                if (targetFilter == FilterType.GENERAL) {
                        chats = generalChats;
                        cells = generalCells;

                        DeactiveCells (postmasterCells);
                        checkFilterGeneral ();
                } else {
                        chats = postmasterChats;
                        cells = postmasterCells;

                        DeactiveCells (generalCells);
                        checkFilterPostmaster ();
                }

                // The new dictionary holds one cell per chat id in this tab; cells left in the old
                // dictionary are those with no matching chat.
                Dictionary<int, TelegramCellController> newCells = UpdateCells (chats, cells);

                // Returns 0 for an empty list as well; the count check below prevents indexing an
                // empty list.
                int unreadIndex = GetFirstUnreadChatIndex (chats);
                if (chats.Count > 0) {
                        TelegramCellController cell = newCells [chats [unreadIndex].Chat_id];
                        cell.transform.localPosition = new Vector3 (-320, CELL_POSITION_BASE_Y, 0);

                        SortCells (chats, newCells, unreadIndex);
                        CorrectPositions (chats, newCells);
                }

                // Runs after the layout, so cells that were reused have already left the old
                // dictionary and are not destroyed.
                DestroyCells (cells);
                if (targetFilter == FilterType.GENERAL) {
                        generalCells = newCells;
                } else {
                        postmasterCells = newCells;
                }
                this.currentFilter = targetFilter;

                needModifyClipRange = true;
        }

        private void DeactiveCells (Dictionary<int, TelegramCellController> cells)
        {
                // Keys are copied into an array first and then used to hide each cell; the cells
                // stay in the dictionary.
                int[] values = new int[cells.Count];
                cells.Keys.CopyTo (values, 0);
                for (int i=0; i<values.Length; i++) {
                        NGUITools.SetActive (cells [values [i]].gameObject, false);
                }
        }

        private Dictionary<int, TelegramCellController> UpdateCells (List<TChat> chats, Dictionary<int, TelegramCellController> oldCells)
        {
                Dictionary<int, TelegramCellController> newCells = new Dictionary<int, TelegramCellController> ();

                for (int i=0; i<chats.Count; i++) {
                        TChat chat = chats [i];
                        // A chat that already has a cell gets that cell re-shown and refreshed,
                        // and the cell moves from the old dictionary to the new one.
                        if (oldCells.ContainsKey (chat.Chat_id)) {
                                NGUITools.SetActive (oldCells [chat.Chat_id].gameObject, true);
                                oldCells [chat.Chat_id].Refresh ();
                                // With duplicate ids, the later chat wins. For ids [5,5] with an
                                // existing cell 5, the first pass reuses it and removes it from
                                // oldCells. The second pass takes the else branch, destroys the
                                // reused cell and creates a new one.
                                if (newCells.ContainsKey (chat.Chat_id)) {
                                        HNDebug.LogWarning ("Duplicated chat id: " + chat.Chat_id);
                                        UnityEngine.Object.Destroy (newCells [chat.Chat_id].gameObject);
                                        newCells.Remove (chat.Chat_id);
                                }
                                newCells.Add (chat.Chat_id, oldCells [chat.Chat_id]);
                                oldCells.Remove (chat.Chat_id);
                        } else {
                                if (newCells.ContainsKey (chat.Chat_id)) {
                                        HNDebug.LogWarning ("Duplicated chat id: " + chat.Chat_id);
                                        UnityEngine.Object.Destroy (newCells [chat.Chat_id].gameObject);
                                        newCells.Remove (chat.Chat_id);
                                }
                                newCells.Add (chat.Chat_id, CreateCell (chat));
                        }
                }

                return newCells;
        }

        /// <summary>
        /// Returns the first unread chat not sent by the user, or 0 when none exists, so the top
        /// chat becomes the anchor.
        /// </summary>
        private int GetFirstUnreadChatIndex (List<TChat> chats)
        {
                for (int i=0; i<chats.Count; i++) {
                        if (!chats [i].Is_read && !chats [i].Is_send_from_me) {
                                return i;
                        }
                }
                return 0;
        }

        /// <summary>
        /// Scans from the end so that the latest sent chat in log order is found; falls back to 0.
        /// </summary>
        private int GetLatestSentFromMeChatIndex ()
        {
                for (int i=generalChats.Count-1; i>=0; i--) {
                        if (generalChats [i].Is_send_from_me) {
                                return i;
                        }
                }
                return 0;
        }

        /// <summary>
        /// Stacks cells around the anchor at index, whose top has already been placed. For an
        /// anchor at -200 with height 100, the cell above with height 60 gets its top at -200+20+60
        /// = -120. The cell below gets its top at -200-100-20 = -320.
        /// </summary>
        private void SortCells (List<TChat> chats, Dictionary<int, TelegramCellController> cells, int index)
        {
                int i = 0;

                TelegramCellController cell = cells [chats [index].Chat_id];
                TelegramCellController forPosition = null;
                float y = cell.transform.localPosition.y;
                for (i=index - 1; i>=0; i--) {
                        forPosition = cells [chats [i].Chat_id];
                        y -= CELL_VERTICAL_PADDING;
                        // Going upward, the gap and the upper cell's own height are added to reach
                        // that cell's top edge.
                        y += forPosition.height;
                        forPosition.transform.localPosition = new Vector3 (-320, y, 0);
                }

                y = cell.transform.localPosition.y;
                float preHeight = cell.height;
                for (i=index + 1; i < chats.Count; i++) {
                        forPosition = cells [chats [i].Chat_id];
                        // Going downward, the previous cell's height is subtracted, then the gap,
                        // to reach the next top.
                        y -= preHeight;
                        y += CELL_VERTICAL_PADDING;
                        preHeight = forPosition.height;
                        forPosition.transform.localPosition = new Vector3 (-320, y, 0);
                }
        }

        private void CorrectPositions (List<TChat> chats, Dictionary<int, TelegramCellController> cells)
        {
                // The clip edges are pulled in by 15 units on each side before comparing.
                float top = clippingPanel.clipRange.y + clippingPanel.clipRange.w / 2 - 15.0f;
                float bottom = clippingPanel.clipRange.y - clippingPanel.clipRange.w / 2 + 15.0f;

                TelegramCellController firstCell = cells [chats [0].Chat_id];
                float firstTopY = firstCell.transform.localPosition.y;

                TelegramCellController lastCell = cells [chats [chats.Count - 1].Chat_id];
                float lastTopY = lastCell.transform.localPosition.y;
                float lastHeight = lastCell.height;

                // Changes positions only when the first cell sticks out above the top and the last
                // cell's bottom sits above the bottom, leaving empty space below. The caller must
                // pass a non-empty list.
                if (firstTopY > top && lastTopY - lastHeight > bottom) {
                        float offset = lastTopY - lastHeight - bottom;
                        firstTopY -= offset;
                        // Limits the shift so the first cell's top stops at the top line. With top
                        // -165, bottom -1121, first top -80 and last bottom -500: the offset is
                        // 621, which would put the first top at -701. That is 536 too far, so the
                        // offset becomes 85 and the first top lands on -165.
                        if (firstTopY < top) {
                                offset -= (top - firstTopY);
                        }

                        for (int i=0; i<chats.Count; i++) {
                                TelegramCellController cell = cells [chats [i].Chat_id];
                                float y = cell.transform.localPosition.y - offset;
                                cell.transform.localPosition = new Vector3 (-320, y, 0);
                        }
                }
        }

        private TelegramCellController CreateCell (TChat chat)
        {
                // Sent and received chats use different prefabs, and each must carry a
                // TelegramCellController on its root.
                string prefab = chat.Is_send_from_me ? SENT_MESSAGE_PREFAB : RECEIVED_MESSAGE_PREFAB;
                GameObject cellObj = GameObject.Instantiate (Resources.Load (prefab)) as GameObject;
                UIPanel panel = cellObj.GetComponent<UIPanel> ();
                if (panel) {
                        UnityEngine.Object.Destroy (panel);
                }

                // Setting transform.parent keeps the world transform, so the local scale is reset
                // afterwards to keep the cell at prefab size under cellRoot.
                cellObj.transform.parent = cellRoot;
                cellObj.transform.localScale = Vector3.one;

                TelegramCellController cellController = cellObj.GetComponent<TelegramCellController> ();             
                cellController.Init (chat);

                return cellController;
        }

        private void DestroyCells (Dictionary<int, TelegramCellController> cells)
        {
                if (null == cells) {
                        return;
                }

                int[] values = new int[cells.Count];
                cells.Keys.CopyTo (values, 0);

                for (int i=0; i<values.Length; i++) {
                        // Unity destroys objects at the end of the frame; the dictionary is
                        // cleared right away so no destroyed cell is reused.
                        UnityEngine.Object.Destroy (cells [values [i]].gameObject);
                }

                cells.Clear ();
        }

        // EVENT LISTENERS
        protected override void AddUIEventListeners ()
        {
                // Every collider under the fixed UI gets the click handler except those on objects
                // whose names start with Checkbox, since tab changes arrive through the OnActivate
                // callbacks instead.
                BoxCollider[] cs = fixedUIPart.GetComponentsInChildren<BoxCollider> ();
                for (int i=0; i<cs.Length; i++) {
                        if (cs [i].gameObject.name.StartsWith ("Checkbox")) {
                                continue;
                        }
                        UIEventListener.Get (cs [i].gameObject).onClick += OnClickEvent;
                }

                this.shouldResponse = true;
        }

        public override void OnClickEvent (GameObject go)
        {
                // Only the back button is acted on; its broadcast reaches the scene's
                // HandleBackEvent.
                if (go.name == "Button - Back") {
                        Messenger.Broadcast (MessengerEventType.TELEGRAM_LIST_BACK_EVENT);
                }
        }

        public void OnActivateGeneral (bool isChecked)
        {
                if (!dataLoadedFlag) {
                        return;
                }

                // A tab change fires for both checkboxes; only the one turning on triggers
                // SwitchTo, so a change rebuilds once.
                if (isChecked) {
                        SwitchTo (FilterType.GENERAL);
                }
        }

        public void OnActivatePostmaster (bool isChecked)
        {
                if (!dataLoadedFlag) {
                        return;
                }

                if (isChecked) {
                        SwitchTo (FilterType.POSTMASTER);
                }
        }

        private void AddToPendingReadChats (int chatId)
        {
                // Duplicates are ignored, so an id scrolled into view and later deleted is sent
                // only once.
                if (null == pendingReadChats) {
                        pendingReadChats = new List<int> ();
                }

                if (pendingReadChats.Contains (chatId)) {
                        return;
                }

                pendingReadChats.Add (chatId);
        }

        public void RemoveCell (int chatId)
        {
                Dictionary<int, TelegramCellController> cells;
                List<TChat> chats = null;
                // Only the tab now shown is searched; an id found only in the other tab, or in
                // neither, is left untouched.
                if (currentFilter == FilterType.POSTMASTER) {
                        cells = postmasterCells;
                        chats = postmasterChats;
                } else {
                        cells = generalCells;
                        chats = generalChats;
                }

                TelegramCellController cell = null;
                if (cells.TryGetValue (chatId, out cell)) {
                        // save height
                        float height = cell.height;

                        // remove local data
                        cells.Remove (chatId);

                        // sort
                        int i = -1;
                        // The remaining cells are laid out again from the base top downward,
                        // ignoring earlier anchoring and shifts. With chats A (height 100), B and
                        // C and B removed, A's top is at -200 and C's top at -200-100-20 = -320.
                        float y = CELL_POSITION_BASE_Y;
                        float preHeight = 0;
                        for (int j=0; j<chats.Count; j++) {
                                if (chats [j].Chat_id == chatId) {
                                        i = j;
                                        continue;
                                }

                                TelegramCellController cur = cells [chats [j].Chat_id];
                                // The first chat gets no gap; when the removed chat is first, the
                                // next one lands at -200-0-20 = -220.
                                float curY = y - preHeight + (j == 0 ? 0 : CELL_VERTICAL_PADDING);
                                cur.transform.localPosition = new Vector3 (-320, curY, 0);
                                preHeight = cur.height;
                                y = curY;
                        }
                        // i is the removed chat's position found during the loop; the chat leaves
                        // the tab list after the layout has skipped it.
                        chats.RemoveAt (i);

                        // record pending op
                        AddToPendingReadChats (chatId);

                        // destroy
                        UnityEngine.Object.Destroy (cell.gameObject);
                }
        }

        /// <summary>
        /// The two tabs: general chats, and chats whose opponent name starts with POSTMASTER.
        /// </summary>
        private enum FilterType
        {
                GENERAL,
                POSTMASTER
        }
}
