/*
 * Coroutine-driven coffin sequence for the opponent. PlayAnimation resets the opponent's
 * animation, starts the open sound and times the laugh, fall and close sounds with Invoke. After
 * 1.2 s it starts the shrug clip and snaps the opponent to a fixed male or female pose, then plays
 * the hole animation. The sound timings run on their own and don't wait for the coroutine's steps.
 */
using UnityEngine;
using System.Collections;

public class CoffinScript : HNBaseBehaviour
{
    public GameObject hole;
    public GameObject[] woods;

    public AudioClip openSound;
    public AudioClip fallSound;
    public AudioClip closeSound;

    public AudioClip femaleLaugh;
    public AudioClip maleLaugh;

    public static Vector3 OPPONENT_POSITION_MALE = new Vector3(4.572387f, -1.657047f, -73.15363f);
    public static Vector3 OPPONENT_POSITION_FEMALE = new Vector3(4.593573f, -1.851726f, -72.68136f);

    public static Vector3 OPPONENT_ROTATION_MALE = new Vector3(359.737f, 153.607f, 0.14517f);
    public static Vector3 OPPONENT_ROTATION_FEMALE = new Vector3(2.058212f, 153.1592f, 358.9928f);

    public const float HOLE_DELAY = 1.0f;
    public const float OPPONENT_DELAY = 1.2f;

    public void Start()
    {
        CacheReferences();
    }

    public void OnDestroy()
    {
        hole = null;
        woods = null;
    }

    public IEnumerator PlayAnimation()
    {
        OpponentController opponent = DuelManager.duelScene.opponent;
        opponent.ResetAnimation();

        yield return new WaitForSeconds(0.01f);

        bool isFemale = DuelContext.instance.opponent.Is_female;
        playOpenSound();
        // With a 2 s open clip, the laugh starts at 3.5 s; playLaughSound then schedules the fall
        // sound to follow after the laugh clip's length. The close sound plays at 5.76 s
        // regardless.
        Invoke("playLaughSound", openSound.length + 1.5f);
        Invoke("playCloseSound", 5.76f);

        yield return new WaitForSeconds(OPPONENT_DELAY);

        opponent.avatarAnim.CrossFade("Duel_WinShrugShoulders");
        // Skipping the clip's first 1.2 s keeps it in step with the time already waited.
        opponent.avatarAnim.animation["Duel_WinShrugShoulders"].time = OPPONENT_DELAY;
        yield return new WaitForSeconds(0.01f);

        // Position and rotation are world-space constants chosen by the gender read at the start
        // of the coroutine.
        opponent.TransformRef.position = isFemale ? OPPONENT_POSITION_FEMALE : OPPONENT_POSITION_MALE;
        opponent.TransformRef.eulerAngles = isFemale ? OPPONENT_ROTATION_FEMALE : OPPONENT_ROTATION_MALE;

        yield return new WaitForSeconds(HOLE_DELAY - OPPONENT_DELAY);
        hole.animation.Play();
    }

    public void playOpenSound()
    {
        AudioController.PlaySoundClip(openSound, AppController.instance.gameObject, true);
    }

    public void playLaughSound()
    {
        if (DuelContext.instance.opponent.Is_female)
        {
            AudioController.PlaySoundClip(femaleLaugh, AppController.instance.gameObject, true);
            Invoke("playFallSound", femaleLaugh.length);
        }
        else
        {
            AudioController.PlaySoundClip(maleLaugh, AppController.instance.gameObject, true);
            Invoke("playFallSound", maleLaugh.length);
        }
    }

    public void playFallSound()
    {
        AudioController.PlaySoundClip(fallSound, AppController.instance.gameObject, true);
    }

    public void playCloseSound()
    {
        AudioController.PlaySoundClip(closeSound, AppController.instance.gameObject, true);
    }
}
