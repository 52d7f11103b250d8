/*
 * Shows how many players on the list are online, and asks the server for that count only when the
 * board comes into view. Awake sets the lock widgets from the tutorial unlock state and registers
 * with SocketsManager. Update uses camera-frustum visibility and sends a request only when the
 * board changes from hidden to visible. The response handler writes the returned count into the
 * label, and OnDestroy unregisters. While the board is locked, Update returns at once, so no
 * request is ever sent.
 */
using System;
using UnityEngine;

/// <summary>
/// Controls the behavior of the shitlist board.
/// Syncing messages with NGUI widgets.
/// </summary>
public class ShitlistBoard : MonoBehaviour {

    public UILabel shitlistNumberLabel;
    public CustomUIButton inviteFriendButton;
    private bool inviteFriendButtonPressed = false;
    public GameObject shitlistLockObj;
    public GameObject viewNearbyLockObj;
    public GameObject inviteFirendLockObj;
    public GameObject shitlistLabels;
    public GameObject viewNearbyButton;
    public BoxCollider boardCollider;
    public Transform boardTransform;


    private bool wasVisible = false;
    private bool isShitlistLocked = false;

    public void Awake() {
        NGUITools.SetActive(viewNearbyButton, false);
        // shitlist lock
        isShitlistLocked = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.LOCKED_BUTTON_MISSION_BOARD_SHITLIST);
        // When the board is locked, the lock overlays are shown and the count labels are hidden;
        // when it is unlocked, the reverse happens.
        NGUITools.SetActive(shitlistLockObj, isShitlistLocked);
        NGUITools.SetActive(shitlistLabels, !isShitlistLocked);
        NGUITools.SetActive(inviteFirendLockObj, isShitlistLocked);
        // This registration with SocketsManager has to be balanced by the unregister call in
        // OnDestroy.
        SocketsManager.instance.RegisterMessageHandler(this);
    }

    public void Update()
    {
        if (isShitlistLocked)
            return;

        // This is edge detection. If the board is hidden on one frame and visible on the next, one
        // request is sent. Later visible frames send nothing until the board has been hidden and
        // seen again.
        bool isVisible = IsVisible();
        if (isVisible == wasVisible)
        {
            return;
        }
        if (isVisible)
        {
            GetOnlineShitlistCount();
        }
        wasVisible = isVisible;
    }

    public void OnDestroy()
    {
        SocketsManager.instance.UnregisterMessageHandler(this);
    }

    public void OnPressAddFriendButton()
    {
        // The flag makes sure ResetAddFriendButton only resets a button that this class pressed
        // through the simulated "OnPress" message.
        inviteFriendButtonPressed = true;
        inviteFriendButton.SendMessage("OnPress", true);
    }

    public void ResetAddFriendButton()
    {
        if (inviteFriendButtonPressed)
        {
            inviteFriendButton.Reset();
            inviteFriendButtonPressed = false;
        }
    }

    public void GetOnlineShitlistCount()//sent this messages
    {
        ShitlistGetOnlinePlayersCountMessage msg = new ShitlistGetOnlinePlayersCountMessage();
        SocketsManager.instance.Send(msg);
    }

    public bool OnShitlistGetOnlinePlayersCountResponseMessage(ShitlistGetOnlinePlayersCountResponseMessage msg)//get the messages back
    {
        int count = msg.Players_count;
        HNLocalizationUtils.SetUILabelText(shitlistNumberLabel, System.Convert.ToString(count));
        return true;
    }

    private bool IsVisible()
    {
        // The scene type is compared exactly, so a subclass of SaloonScene counts as not visible.
        // When visible, the collider's bounds are tested against the camera's frustum planes.
        if (HNSceneManager.instance.currentScene == null 
            || SaloonCameraController.instance == null 
            || SaloonCameraController.instance.planes == null
            || HNSceneManager.instance.currentScene.GetType() != typeof(SaloonScene))
        {
            return false;
        }
        Plane[] planes = SaloonCameraController.instance.planes;

        if (GeometryUtility.TestPlanesAABB(planes, boardCollider.bounds))
        {
            return true;
        }
        return false;
    }
}
