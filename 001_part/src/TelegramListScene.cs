/*
 * Runs the chat list screen. It opens from a prefab and, on each appearance, gives the shared chat
 * log in UserContext to its TelegramListViewController. While enabled, Update takes one pending
 * notification from AppController, turns it into an unread received chat, adds it to the log,
 * refreshes the view and reports that chat as read over the socket. On disappearing it reports the
 * chat ids the view queued as read, saves the user context and resets the view. Messenger
 * listeners route back, delete, reply, profile and link events to the handlers below. OnDestroy
 * undoes the socket registration and the busy mark set in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TelegramListScene : HNNGUIScene
{
        /// <summary>
        /// Set by OpenScene before the scene is pushed and read once by SceneWillAppear, which then
        /// clears it so later appearances pick the tab from unread state instead.
        /// </summary>
        public bool hasNewSendFromMe;
        /// <summary>
        /// Holds the chat id between HandleDeleteEvent and the alert callback OnDeleteConfirmed,
        /// because the callback is not given the id.
        /// </summary>
        private int toBeDeletedChatId;
        /// <summary>
        /// Counter used by AddChatLogToUserContext to hand out increasing chat ids, restarted at 0
        /// by MockSomeChatLog.
        /// </summary>
        private static int chatId;
        private List<int> pendingReadChats = new List<int> ();

        private static readonly string TELEGRAM_LIST_PREFAB_PATH = "NGUI/Telegram/ListPrefab";

        public override void Awake ()
        {
                base.Awake ();

                // Registers this scene with the socket layer; OnDestroy unregisters it, so the two
                // calls stay paired over the scene's lifetime.
                SocketsManager.instance.RegisterMessageHandler (this);

                TelegramCellController.TestInterpretChatContent ();
        }

        public override void Update ()
        {
                // While a dialog or another pushed scene has disabled this scene, pending
                // notifications wait in AppController and are handled once Enable is true again.
                if (!Enable) {
                        return;
                }

                if (!AppController.instance.hasPendingMessage) {
                        return;
                }

                // A remote notification is used only when the app was launched for the chat
                // screen, and a local one only otherwise; any other combination leaves every flag
                // untouched and returns.
                IDictionary payload;
                if (AppController.instance.isLaunchForTelegram && null != AppController.instance.remoteNotification) {
                        payload = AppController.instance.remoteNotification;
                } else if (!AppController.instance.isLaunchForTelegram && null != AppController.instance.localNotification) {
                        payload = AppController.instance.localNotification;
                } else {
                        return;
                }
                // All notification state is cleared before the payload is parsed, so a payload
                // with a missing key throws here once and is not picked up again on the next
                // frame.
                AppController.instance.remoteNotification = null;
                AppController.instance.localNotification = null;
                AppController.instance.hasPendingMessage = false;
                AppController.instance.isLaunchForTelegram = false;

                // The payload must carry chat_id, opponent_id and an aps dictionary with an alert
                // dictionary holding name and body; the two ids go through Convert.ToInt32.
                int newChatId = Convert.ToInt32 (payload ["chat_id"]);
                int oppId = Convert.ToInt32 (payload ["opponent_id"]);
                IDictionary aps = payload ["aps"] as IDictionary;
                IDictionary alert = aps ["alert"] as IDictionary;
                string oppName = alert ["name"] as string;
                string msgContent = alert ["body"] as string;
                TChat chat = new TChat ();
                chat.Chat_id = newChatId;
                chat.Opponent_id = oppId;
                // Builds a Unix timestamp in seconds: local now minus the local UTC offset gives
                // UTC now, and subtracting midnight of 1970-1-1 gives elapsed seconds. For
                // example, 00:00:10 UTC on 1970-1-2 yields 86410.
                chat.Timestamp = Convert.ToInt32 ((DateTime.Now.Add (-TimeZone.CurrentTimeZone.GetUtcOffset (DateTime.Now)).Subtract (DateTime.Parse ("1970-1-1"))).TotalSeconds);
                chat.Opponent_name = oppName;
                chat.Content = msgContent;
                chat.Is_send_from_me = false;
                chat.Is_read = false;
                // The new chat joins the shared log first, so the Refresh below rebuilds the list
                // with it included and classified into its tab.
                UserContext.instance.AddChatMessage (chat);

                TelegramListViewController vc = viewController as TelegramListViewController;
                vc.Refresh (UserContext.instance.chatLog, false);

                // Tells the server right away that this one pushed chat is read, with its id as
                // the only entry.
                SetChatsStateMessage msg = new SetChatsStateMessage ();
                List<int> chatIds = new List<int> ();
                chatIds.Add (chat.Chat_id);
                msg.Chat_ids = chatIds;
                msg.State = CHAT_MESSAGE_STATE.READ;
                msg.Fetched_and_unread_count = 1;
                SocketsManager.instance.Send (msg);
        }

        public override void SceneWillAppear ()
        {
                base.SceneWillAppear ();

                // The view always rebuilds from the full shared log; hasNewSendFromMe makes it
                // open the general tab focused on the latest message sent by the user.
                List<TChat> chatLog = UserContext.instance.chatLog;
                TelegramListViewController viewController = this.viewController as TelegramListViewController;
                viewController.Refresh (chatLog, hasNewSendFromMe);
                
                hasNewSendFromMe = false;
        }

        public override void SceneWillDisappear ()
        {
                base.SceneWillDisappear ();

                TelegramListViewController vc = viewController as TelegramListViewController;
                // pendingReadChats holds ids the view marked read while they were fully visible,
                // plus ids removed by a delete; nothing is sent when the list is null or empty.
                if (null != vc.pendingReadChats && vc.pendingReadChats.Count > 0) {
                        SetChatsStateMessage msg = new SetChatsStateMessage ();
                        msg.Chat_ids = vc.pendingReadChats;
                        msg.State = CHAT_MESSAGE_STATE.READ;
                        // The count sent is the local unread count as it stands before
                        // UpdateLocalUnreadMsgCount runs on the next line.
                        msg.Fetched_and_unread_count = UserContext.instance.localUnreadChatMsgCount;
                        SocketsManager.instance.Send (msg);
                }
                UserContext.instance.UpdateLocalUnreadMsgCount ();
                UserContext.instance.Save ();

                // Reset runs last, after the pending ids have been given to the message and the
                // context saved, because it clears that list and the view's loaded flag.
                vc.Reset ();
        }

        private void Start ()
        {
                // Marks the player busy for as long as this scene exists; OnDestroy removes the
                // mark.
                HNPlayerStateManager.MarkBusy ();
        }

        public void OnDestroy ()
        {
                // The unread count is recomputed and saved again on destroy, so read marks made
                // since the last disappearance are stored.
                UserContext.instance.UpdateLocalUnreadMsgCount ();
                UserContext.instance.Save ();

                SocketsManager.instance.UnregisterMessageHandler (this);

                HNPlayerStateManager.UnmarkBusy ();
        }

        // EVENT HANDLERS
        public override void AddEventListener ()
        {
                Messenger.MarkAsPermanent (MessengerEventType.TELEGRAM_LIST_BACK_EVENT);
                Messenger.MarkAsPermanent (MessengerEventType.TELEGRAM_VIEW_OPP_EVENT);
                Messenger.MarkAsPermanent (MessengerEventType.TELEGRAM_REPLY_EVENT);
                Messenger.MarkAsPermanent (MessengerEventType.TELEGRAM_DELETE_EVENT);
                Messenger.MarkAsPermanent (MessengerEventType.TELEGRAM_URL_NAV_EVENT);

                // Each handler is wrapped in a new delegate; RemoveEventListener can remove it
                // with a fresh delegate because delegates of the same target and method compare
                // equal.
                Messenger.AddListener (MessengerEventType.TELEGRAM_LIST_BACK_EVENT, new Callback (HandleBackEvent));
                Messenger.AddListener<long> (MessengerEventType.TELEGRAM_VIEW_OPP_EVENT, new Callback<long> (HandleViewOpponentEvent));
                Messenger.AddListener<long,string> (MessengerEventType.TELEGRAM_REPLY_EVENT, new Callback<long,string> (HandleReplyEvent));
                Messenger.AddListener<int> (MessengerEventType.TELEGRAM_DELETE_EVENT, new Callback<int> (HandleDeleteEvent));
                Messenger.AddListener<string> (MessengerEventType.TELEGRAM_URL_NAV_EVENT, new Callback<string> (HandleUrlNavEvent));
        }

        public override void RemoveEventListener ()
        {
                Messenger.RemoveListener (MessengerEventType.TELEGRAM_LIST_BACK_EVENT, new Callback (HandleBackEvent));
                Messenger.RemoveListener<long> (MessengerEventType.TELEGRAM_VIEW_OPP_EVENT, new Callback<long> (HandleViewOpponentEvent));
                Messenger.RemoveListener<long,string> (MessengerEventType.TELEGRAM_REPLY_EVENT, new Callback<long,string> (HandleReplyEvent));
                Messenger.RemoveListener<int> (MessengerEventType.TELEGRAM_DELETE_EVENT, new Callback<int> (HandleDeleteEvent));
                Messenger.RemoveListener<string> (MessengerEventType.TELEGRAM_URL_NAV_EVENT, new Callback<string> (HandleUrlNavEvent));
        }

        public void HandleBackEvent ()
        {
                // Disabling first stops Update from consuming notifications while the scene is
                // being popped.
                this.Enable = false;
                // Clearing the flag means a later local notification is no longer routed through
                // the launch-for-chat branch in Update.
                AppController.instance.isLaunchForTelegram = false;
                HNSceneManager.instance.PopScene (this);
        }

        public void OnBack ()
        {
                HandleBackEvent ();
        }

        public void HandleDeleteEvent (int chatId)
        {
                this.Enable = false;

                toBeDeletedChatId = chatId;

                // Both button texts come from HNStrings, and OnDeleteConfirmed tells them apart by
                // comparing the returned identifier with the same lookup.
                AlertDialogModule.Alert (null, HNStrings.Get (HNString.TELEGRAM_DELETE_ALL_AND_BLOCK_MESSAGE), HNStrings.Get (HNString.USE_NORMAL_DELETE), HNStrings.Get (HNString.USE_ULTRA_DELETE), OnDeleteConfirmed, null);
        }

        public void OnDeleteConfirmed (string identifier, string inputText, object context)
        {
                // The scene is re-enabled whichever button was pressed; only the normal-delete
                // button returns before anything is removed.
                this.Enable = true;
                if (identifier == HNStrings.Get (HNString.USE_NORMAL_DELETE)) {
                        return;
                }

                TelegramListViewController vc = viewController as TelegramListViewController;
                // The view removes the cell from the tab it is showing and queues the id as read;
                // the chat is then dropped from the shared log, so later Refresh calls no longer
                // show it.
                vc.RemoveCell (toBeDeletedChatId);
                // RemoveAll removes every entry with this id, including duplicates.
                UserContext.instance.chatLog.RemoveAll (c => {
                        return c.Chat_id == toBeDeletedChatId;});
        }

        public void HandleViewOpponentEvent (long opponentId)
        {
                // The scene stays disabled while the opponent detail screen is prepared; it is
                // enabled again elsewhere.
                Enable = false;
                HNDebug.Log ("HandleViewOpponentEvent >> " + opponentId);

                OpponentDetailScene.PrepareToOpen (opponentId);
        }

        public void HandleReplyEvent (long opponentId, string opponentName)
        {
                Enable = false;
                HNDebug.Log ("HandleReplyEvent >> " + opponentId + ", " + opponentName);

                TelegramComposeScene.OpenScene (HNSceneManager.SCENE_TRANSITION.PUSH, opponentId, opponentName);
        }

        public void HandleUrlNavEvent (string url)
        {
                // The link text arrives percent-encoded and is unescaped before it is passed on
                // with this scene's name.
                GenericUrlHandler.HandleUrl (Uri.UnescapeDataString (url), "TelegramListScene");
        }

        public bool OnGetPlayerResponseMessage (GetPlayerResponseMessage msg)
        {
                // Opens the opponent detail screen from the player in the server response and
                // copies the shitlisted state onto it.
                OpponentDetailScene scene = OpponentDetailScene.Open (new HNPlayer (msg.Player));
                scene.shitlisted = msg.Is_in_shitlist;

                return true;
        }

        // PUBLIC METHODS

        public static void OpenScene (HNSceneManager.SCENE_TRANSITION transition, bool hasNewSendFromMe)
        {
                // The prefab must hold a TelegramListScene on its root, because GetComponent below
                // is used without a null check.
                UnityEngine.GameObject go = GameObject.Instantiate (Resources.Load (TELEGRAM_LIST_PREFAB_PATH)) as GameObject;
                go.name = "TelegramListScene";

                TelegramListScene scene = go.GetComponent<TelegramListScene> ();
                // The flag must be set before PushScene so that SceneWillAppear can see it.
                scene.hasNewSendFromMe = hasNewSendFromMe;

                HNSceneManager.instance.PushScene (scene, transition);
        }

        // MOCK METHODS
        private static void MockSomeChatLog ()
        {
                // Replaces the shared log with three sample chats whose ids restart at 0; the
                // first two are read, the third unread.
                UserContext.instance.chatLog.Clear ();

                chatId = 0;
                AddChatLogToUserContext (true, "POSTMASTER", @"<a href=""abcdefgh"">bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb</a>");
                AddChatLogToUserContext (true, "POSTMASTER", @"bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb");
                AddChatLogToUserContext (false, "POSTMASTER", @"aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
        }

        private static void AddChatLogToUserContext (bool isRead, string oppName, string content)
        {
                TChat a = new TChat ();
                // Post-increment gives this chat the current counter value and moves the counter
                // on, so ids in one mock run are 0, 1 and 2.
                a.Chat_id = chatId++;
                a.Opponent_name = oppName;
                a.Timestamp = 100;
                a.Content = content;
                a.Is_send_from_me = false;
                a.Is_read = isRead;
                a.Rgba = "{0.5f, 0.5f, 0.5f, 0.5f}";

                UserContext.instance.chatLog.Add (a);
        }
}
