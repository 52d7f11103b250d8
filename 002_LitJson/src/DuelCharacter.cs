/*
 * Base for duel characters exposing read-only HP; ChangeHp does nothing unless overridden.
 */
using UnityEngine;

public abstract class DuelCharacter : MonoBehaviour {
	protected float currentHp;

	public float CurrentHp {
		get {
			return this.currentHp;
		}
	}

	public virtual void ChangeHp(float val) {}
}
