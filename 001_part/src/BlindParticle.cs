/*
 * Stops emitting new particles emittingDuration seconds after Start when that value is positive;
 * BlindItem sets it after instantiation, before Start runs.
 */
using UnityEngine;

public class BlindParticle : DuelParticleBase
{
    public float emittingDuration;

    public override void Start()
    {
        if (emittingDuration > 0)
        {
            Invoke("StopEmitting", emittingDuration);
        }
        base.Start();
    }

    public void StopEmitting()
    {
        particleSystem.enableEmission = false;
    }
}
