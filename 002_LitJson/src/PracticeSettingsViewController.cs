/*
 * Resolves the flip button and its checkmark by child path, draws the checkmark from the data
 * PracticeSettings passes to it, answers raycast hit tests for the button, and routes collider
 * clicks and presses to the base controller's handlers.
 */
using System.Collections;
using UnityEngine;

public class PracticeSettingsViewController : HNViewController {

    public GameObject flipHorizontalCheckmark;
    public CustomUIButton flipHorizontalButton;

    #region Awake
    public void Awake() {
        // The paths must match the prefab's hierarchy, and both are resolved before base.Awake
        // runs.
        this.flipHorizontalCheckmark = this.transform.Find("Flip/FlipHorizontal/Checkmark").gameObject;
        this.flipHorizontalButton = this.transform.Find("Flip/FlipHorizontal").GetComponent<CustomUIButton>();
        base.Awake();
    }
    #endregion

    #region Implement virtual functions

    public override void LoadData(Hashtable data) {
        // A missing key counts as false, and only the horizontal value changes what is shown.
        bool flipVertical = data.ContainsKey("flipVertical") && (bool)data["flipVertical"];
        bool flipHoritical = data.ContainsKey("flipHorizontal") && (bool)data["flipHorizontal"];
        this.flipHorizontalCheckmark.SetActive(flipHoritical);
    }

    #endregion

    #region Public functions
    public bool IsTransformHit(Transform hit)
    {
        // Compares references, so a hit on any other transform, including a child of the button,
        // returns false.
        return hit == flipHorizontalButton.transform;
    }
    
    #endregion

    protected override void AddUIEventListenerForCollider(BoxCollider collider) {
        UIEventListener.Get(collider.gameObject).onClick = OnClickWithObject;
        UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
    }
}
