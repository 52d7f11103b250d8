/*
 * Animates the shader float "_val" between 0 and 1 on every material of the child mesh renderers.
 * Start collects the materials and sets 0. StartTransition picks the starting end and the rate,
 * and Update steps the value by frame time until it reaches the other end.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignUpBGController : MonoBehaviour
{
    private bool direction;
    private bool transition = false;
    private float speed;
    private float currentVal;

    private List<Material> materials = new List<Material>();

    public void Start()
    {
		foreach(MeshRenderer mesh in gameObject.GetComponentsInChildren<MeshRenderer>() )
        {
			// These are shared materials, so any other renderer using the same material changes
			// too.
			materials.AddRange(mesh.sharedMaterials);
		}

		foreach(Material material in materials)
        {
            material.SetFloat("_val", 0f);
        }
    }

    public void StartTransition(bool _direction, float duration)
    {
        transition = true;
        direction = _direction;
        if (direction)
        {
            // Example: a duration of 2 gives 0.5 per second and reaches 1 after about 2 seconds. A
            // duration of 0 gives infinity, and the clamp hits the end in one frame.
            speed = 1 / duration;
            currentVal = 0;
        }
        else
        {
            speed = -1 / duration;
            currentVal = 1;
        }

        foreach (Material material in materials)
        {
            material.SetFloat("_val", currentVal);
        }

    }

    public void Update()
    {
        if (!this.transition) return;

        float delta = Time.deltaTime * speed;
        currentVal = Mathf.Clamp01(currentVal + delta);

        foreach (Material material in materials)
        {
            material.SetFloat("_val", currentVal);
        }

        if (currentVal == 0f || currentVal == 1f)
        {
            transition = false;
        }


    }
}
