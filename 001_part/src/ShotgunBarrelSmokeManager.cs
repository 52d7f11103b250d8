/*
 * Spawns the barrel smoke effect at this object's position and rotation and plays its one-shot
 * effect with the value 4.
 */
using UnityEngine;

public class ShotgunBarrelSmokeManager : MonoBehaviour {

    public GameObject barrelSmoke;

    public void PlaySmoke()
    {
        GameObject smoke = Instantiate(barrelSmoke, transform.position, transform.rotation) as GameObject;
        BaseOneShotEffect effect = smoke.gameObject.GetComponent<BaseOneShotEffect>();
        effect.PlayEffect(4f);
    }
}
