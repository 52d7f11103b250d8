/*
 * Feeds one HP bar, player or opponent, every frame. Open instantiates the prefab for the type,
 * Begin loads maximum and granted HP into the HpBarController, and Update copies current HP from
 * the duel scene. The opponent bar also follows the opponent in the world and turns toward the
 * player.
 */
using UnityEngine;

public class HpBar : HNBaseBehaviour
{
    [HideInInspector]
    public HpBarType hpBarType;

    public HpBarController viewController;

    public void Awake()
    {
        CacheReferences();
        viewController = (HpBarController)gameObject.GetComponent<HNViewController>();
    }

    /// <summary>
    /// Open sets hpBarType after Instantiate, when Awake has already run, so the type is read in
    /// Start instead.
    /// </summary>
    public void Start()
    {
        if (this.hpBarType == HpBarType.opponent)
        {
            SyncOppHpBarTransform();
        }
    }

    public override void Begin()
    {
        base.Begin();
        SetUpHpBar();
    }

    public void Update()
    {
        if(!Running)
        {
            return;
        }
        DuelScene gameContext = DuelManager.duelScene;

        // The enum's zero value takes the player's HP. The other value takes the opponent's,
        // floored at 1, so -5 displays as 1.
        if(hpBarType == 0)
        {
            viewController.currentHp = gameContext.player.currentHp;
        }
        else
        {
            viewController.currentHp = Mathf.Max(gameContext.opponent.currentHp, 1);
            SyncOppHpBarTransform();
        }
    }

    private void SyncOppHpBarTransform()
    {
        DuelScene gameContext = DuelManager.duelScene;

        //Move the hpbar to the position of the opp's head
        if(gameContext.opponent.lassoMark)   //Lasso mark determines the position of the opp's head temporarily
        {
            // With the lasso mark set, the bar sits 5 up and 3 left of hpBarParentTrans; otherwise
            // it sits 9 up and 3 left of the opponent's root.
            this.transform.position = gameContext.opponent.hpBarParentTrans.position + new Vector3(-3, 5, 0);
        }
        else
        {
            this.transform.position = gameContext.opponent.TransformRef.position + new Vector3(-3, 9, 0);
        }
        Transform thisTransform = this.transform;
        //Turn to the player camera
        thisTransform.LookAt(gameContext.player.TransformRef);
        // LookAt aims the forward axis at the player, and the added 180 degrees of yaw turns it
        // the other way round.
        thisTransform.localRotation = Quaternion.Euler(thisTransform.localRotation.eulerAngles.x,
                                            thisTransform.localRotation.eulerAngles.y + 180,
                                            thisTransform.localRotation.eulerAngles.z);

        //Make it the same "up" direction as the player camera
        this.transform.rotation = thisTransform.rotation;
    }

    //Init the view
    private void SetUpHpBar()
    {
        HpBarController viewController = this.viewController;
        if(hpBarType == 0)
        {
            this.transformRef.localScale = Vector3.one;

            viewController.LoadData((float)DuelContext.instance.myData.Max_hp, (float)DuelContext.instance.myGrantHp);
        }
        else
        {
            // The opponent bar is shrunk to 0.05 scale; the player bar keeps scale one.
            this.transformRef.localScale = Vector3.one * 0.05f;

            viewController.LoadData((float)DuelContext.instance.opponentData.Max_hp, (float)DuelContext.instance.opponentGrantHp);
        }
    }

    public static HpBar Open(HpBarType type)
    {
        GameObject go = Instantiate(Resources.Load("NGUI/DuelScene/" + (type == HpBarType.player ? "PlayerHpBar" : "OppoHpBar"))) as GameObject;
        HpBar controller = go.GetComponent<HpBar>();
        controller.hpBarType = type;
        return controller;
    }
}
