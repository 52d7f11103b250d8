/*
 * Throwable duel item that lands a timed particle effect either on the opponent or in front of the
 * player's camera. Each apply method decrements times, plays its throw animation and uses Invoke
 * to run the matching hit method near the clip's end. A hit spawns the prefab at a fixed offset in
 * the target's local space and parents it there. It then passes the "time" attribute to both the
 * blind sound and every BlindParticle in the effect.
 */
using UnityEngine;

public class BlindItem : BaseDuelItem
{
    public GameObject hitOppParticle;
    public GameObject hitPlayerPaticle;
    public AudioClip wooshSound;

    // 飞针插在对手身上的坐标
    private static Vector3 PARTICLE_POS_REF_TO_OPP = new Vector3(0f, 4.759182f, 0f);
    // 飞针插在玩家眼睛上的坐标
    private static Vector3 PARTICLE_POS_REF_TO_PLAYER = new Vector3(0, 0.271f, 2.677f);

    public override void ApplyToPlayer()
    {
        // Removes BlindParticle objects left from an earlier hit before throwing again, so a
        // second hit replaces the effect rather than stacking on it.
        ClearScreen();

        --times;
        SetGameObjectVisible(true);
        animation.Play("throwToPlayerAnimation");
        Invoke("OnHitPlayer", animation["throwToPlayerAnimation"].length);
    }

    protected override void ClearScreen()
    {
        var gui = transform.parent.parent;
        var blindParticleArray = gui.GetComponentsInChildren<BlindParticle>();
        foreach (var particle in blindParticleArray)
        {
            Destroy(particle.gameObject);
        }
    }

    public override void ApplyToOpponent()
    {
        --times;
        parent.parent = null;
        animation.Play("throwToOpponentAnimation");
        
        SendApplyItemMessage();
        // Runs 0.1 s before the clip ends; OnHitOpponent then destroys this item.
        Invoke("OnHitOpponent", animation["throwToOpponentAnimation"].length - 0.1f);
    }

    public void OnHitOpponent()
    {
        // Unity defers Destroy to the end of the frame, so the code below can still read this
        // item's fields.
        Destroy(gameObject);

        Vector3 particlePos = oppController.TransformRef.TransformPoint(PARTICLE_POS_REF_TO_OPP);
        GameObject particleInstance = Instantiate(hitOppParticle, particlePos,
            hitOppParticle.transform.rotation) as GameObject;
        particleInstance.transform.parent = oppController.TransformRef;

        float effectDuration = System.Convert.ToSingle(description.Attributes["time"]);
        DuelAudioController.instance.PlayBlindItemSound(effectDuration);

        BlindParticle[] particleArray = particleInstance.GetComponentsInChildren<BlindParticle>();
        foreach (BlindParticle particle in particleArray)
        {
            particle.emittingDuration = effectDuration;
        }        
    }

    public void OnHitPlayer()
    {
        Vector3 particlePos = cameraTransform.TransformPoint(PARTICLE_POS_REF_TO_PLAYER);
        GameObject particleInstance = Instantiate(hitPlayerPaticle, particlePos,
            hitPlayerPaticle.transform.rotation) as GameObject;
        particleInstance.transform.parent = cameraTransform;

        float effectDuration = System.Convert.ToSingle(description.Attributes["time"]);
        DuelAudioController.instance.PlayBlindItemSound(effectDuration);
        
        // The item is hidden here, not destroyed as it is on an opponent hit.
        SetGameObjectVisible(false);
        BlindParticle[] particleArray = particleInstance.GetComponentsInChildren<BlindParticle>();
        foreach (BlindParticle particle in particleArray)
        {
            particle.emittingDuration = effectDuration;
        }

    }
}
