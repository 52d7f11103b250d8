/*
 * Practice target opponent whose death is shown by scaling it to zero. Each shot spawns a hit
 * effect. The first shot schedules OnHitFireEnd after 0.3 s, which tips the target 90° about X
 * over 0.3 s. OnDie runs 0.5 s after that to hide the target and report it to the
 * PracticeDuelScene.
 */
using UnityEngine;
using System.Collections;

public class CardboardOpponentController : OpponentController
{
    public GameObject hitFire;

    public bool isDead
    {
        get
        {
            return transformRef.localScale == Vector3.zero;
        }
        set
        {
            if (value)
            {
                transformRef.localScale = Vector3.zero;
            }
            else
            {
                transformRef.localScale = Vector3.one;
                // Reviving also clears the 90° tilt left by OnHitFireEnd.
                transformRef.localRotation = Quaternion.identity;
            }
        }
    }

    public override void Start()
    {
        this.CacheReferences();
        name = "CardboardOpponent";
    }

    public override void Begin() { }

    public override void End() { }

    public override IEnumerator OnShot(float damage, Vector3 shotLocalPosition, WEAPON_TYPE weaponType, PLAYER_PART_COLOR partColor, Vector3 hitNormal, Transform hitTransform)
    {   
        GameObject go = Instantiate(hitFire, shotLocalPosition,
            Quaternion.identity) as GameObject;
        // This overrides the instantiate position: shotLocalPosition is added, unrotated, to this
        // object's world position.
        go.transform.position = transform.position + shotLocalPosition;
       
        BaseOneShotEffect fireEffect = go.GetComponent<BaseOneShotEffect>();
        fireEffect.PlayEffect(1.0f);

        // Both checks stop extra shots from queueing more falls while one is pending or under way.
        if (!IsInvoking("OnHitFireEnd") && !IsInvoking("OnDie"))
            Invoke("OnHitFireEnd", 0.3f);
        yield break;
    }

    public void OnHitFireEnd()
    {
        Vector3 dieAmount = new Vector3(90.0f, 0f, 0f);
        iTween.RotateAdd(gameObject, iTween.Hash("amount", dieAmount, "time", 0.3f));
        Invoke("OnDie", 0.5f);
    }

    public override float OnDie()
    {
        isDead = true;
        (DuelManager.duelScene as PracticeDuelScene).OpponentDead(this);

        return 0.0f;
    }
}
