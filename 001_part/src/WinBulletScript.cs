/*
 * Plays the winning bullet-hole animation and times the opponent's death to it. PlayAnimation is a
 * coroutine that starts the hole clip and asks the opponent how long BeforeDie takes. It calls
 * OnDie at the clip length minus that time plus 0.5 s, then waits the death time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinBulletScript : HNBaseBehaviour
{
    public const float HOLE_DELAY = 1f;
    public const float OPPONENT_DELAY = 1.2f;

    public GameObject hole;
    public string animationBulletFly;

    public static Vector3 OPPONENT_POSITION = new Vector3(2.740896f, 3.16671f, -71.03647f);
    public static Vector3 OPPONENT_ROTATION = new Vector3(358.2948f, 104.2942f, 6.627881f);

    public void Start()
    {
        CacheReferences();
    }

    public void OnDestroy()
    {
    }

    public IEnumerator PlayAnimation()
    {
        hole.animation.Play();

        OpponentController opponent = DuelManager.duelScene.opponent;
        float aniTime = hole.animation.clip.length;
        float dieTime = opponent.BeforeDie();

        // Example: a 2 s clip with a 0.8 s die time waits 1.7 s before OnDie, then a further 0.8
        // s.
        yield return new WaitForSeconds(aniTime - dieTime + 0.5f);
        opponent.OnDie();

        yield return new WaitForSeconds(dieTime);
    }
}
