/*
 * A duel item that changes HP by the number in its description's "points" attribute, which counts
 * as 0 when the description, its attributes or that entry is null.
 */
using UnityEngine;

public class HealItem : BaseDuelItem
{
	private string ANIM_CLIP_NAME = "DuelitemHpjuice";

	public Animation animTarget;
	public AudioClip healSound_13_female;
	public AudioClip healSound_13_male;
	public AudioClip healSound_2;

    private float HpToIncrease {
      get {
        if (description == null || description.Attributes == null || description.Attributes["points"] == null) {
          return 0;
        }
        // Converts the stored value to float, so "30" gives 30.
        return System.Convert.ToSingle(description.Attributes["points"]);
      }
    }

	/// <summary>
	/// Uses one charge and heals playerController. Only this path plays the animation, picks a
	/// sound by slug and gender, and sends the apply message.
	/// </summary>
	public override void ApplyToOpponent ()
	{
        times--;
        playerController.ChangeHp(HpToIncrease);
		animTarget.Play (ANIM_CLIP_NAME);

		//Sound.
		if (description.Slug == "heal_1" || description.Slug == "heal_3") {
			if (playerController.isFemale){
				AudioController.PlaySoundClip (healSound_13_female, AppController.instance.gameObject, true);
			}
			else{
				AudioController.PlaySoundClip (healSound_13_male, AppController.instance.gameObject, true);
			}
		}
		else {
			AudioController.PlaySoundClip (healSound_2, AppController.instance.gameObject, true);
		}

		base.SendApplyItemMessage ();
	}

	/// <summary>
	/// Uses one charge and heals oppController, with no animation, sound or message.
	/// </summary>
	public override void ApplyToPlayer ()
	{
        times--;
        oppController.ChangeHp(HpToIncrease);
	}

}
