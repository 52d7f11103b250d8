/*
 * Particle effect base that raises its material's render queue by renderQueueOffset above the
 * shader default. After duration seconds it stops the particle system and, if isRoot, destroys its
 * object.
 */
using UnityEngine;

public class DuelParticleBase : MonoBehaviour
{
    public bool isRoot;
    public float duration = 2;
    public int renderQueueOffset = 160;

    public virtual void Start()
    {
        if (renderQueueOffset > 0)
        {
            var psr = gameObject.GetComponent<ParticleSystemRenderer>();
            if (psr == null)
            {
                HNDebug.LogWarning("Can not get the particle system renderer! (name = " + this.name+")");
                psr = this.renderer as ParticleSystemRenderer;
            }
            if (psr != null)
            {
                var queue = psr.sharedMaterial.shader.renderQueue + renderQueueOffset;
                // The change is made on the shared material, so every renderer using it draws in
                // the new queue.
                psr.sharedMaterial.renderQueue = queue;
            }
        }

		Invoke("StopEffect", duration);
    }

	public void StopEffect()
	{
        particleSystem.Stop();

		if(isRoot)
			Destroy(this.gameObject);
	}
}
