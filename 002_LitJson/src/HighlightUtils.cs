/*
 * Makes this object's renderer show a pulsing outline while highlighted. SetupOutline puts one
 * shared outline material in front of the renderer's existing materials. Update then moves that
 * material's "_Outline" width back and forth between minOffset and maxOffset on every frame.
 * RevertOutline takes the material back out again. The highlighted flag guards all four methods,
 * so repeated setup or revert calls do nothing.
 */
using UnityEngine;

public class HighlightUtils : MonoBehaviour 
{
	private Material outlineMaterial;
	private bool highlighted = false;

	public float minOffset = 0.004f;
	public float maxOffset = 0.007f;	
	public float	deltaOffset = 0.00006f;
	public Color	outlineColor = new Color (1f, 1f, 1f, 1f);

	public void SetupOutline()
	{
		if (highlighted)
			return;
		
		highlighted = true;
		
		if (outlineMaterial == null)
		{
			outlineMaterial = new Material (Shader.Find ("Outline"));
		}
		
		Renderer targerRenderer = gameObject.GetComponent<Renderer>();
		int matNum = targerRenderer.sharedMaterials.Length;
		Material[] mats = new Material[matNum+1];
		for (int i = 0; i < matNum; i++)
		{
			// Each existing material moves up one slot, which leaves index 0 free for the outline
			// material; RevertOutline only checks index 0.
			mats[i+1] = targerRenderer.sharedMaterials[i];
		}
		mats[0] = outlineMaterial;
		targerRenderer.sharedMaterials = mats;


		ResetOutline ();
	}

	public void RevertOutline()
	{
		if (!highlighted)
			return;
		
		Renderer targerRenderer = gameObject.GetComponent<Renderer>();
		if (targerRenderer.sharedMaterials.Length <= 1)
			return;
		
		int matNum = targerRenderer.sharedMaterials.Length;
		// If something else now sits at index 0, nothing is removed and highlighted stays true.
		if (targerRenderer.sharedMaterials[0] != outlineMaterial)
			return;
		
		Material[] mats = new Material[matNum-1];
		for (int i = 1; i < matNum; i++)
		{
			mats[i-1] = targerRenderer.sharedMaterials[i];
		}		
		
		targerRenderer.sharedMaterials = mats;
		
		highlighted = false;
	}

	public void Update()
	{
		if (!highlighted)
			return;
		
		if (outlineMaterial == null)
			return;
		
		float ol = outlineMaterial.GetFloat ("_Outline");
		// The width moves by a fixed step each frame, not per unit of time. With the defaults, the
		// step is 0.00006 and the range is 0.004 to 0.007, so it takes about 50 frames to go one
		// way before the sign of deltaOffset flips.
		if (ol <= minOffset)
		{
			deltaOffset = Mathf.Abs(deltaOffset);
		} else if (ol >= maxOffset)
		{
			deltaOffset = -Mathf.Abs(deltaOffset);
		}
		ol += deltaOffset;
		outlineMaterial.SetFloat ("_Outline", ol);
		outlineMaterial.SetColor ("_OutlineColor", outlineColor);
	}

	public void ResetOutline()
	{
		if (!highlighted)
			return ;
		
		outlineMaterial.SetFloat ("_Outline", minOffset);
		outlineMaterial.SetColor ("_OutlineColor", outlineColor);
	}
}
