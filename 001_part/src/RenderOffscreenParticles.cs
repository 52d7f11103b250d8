/*
 * Draws particles that sit on the "Particle" layer off screen and shows them again through the
 * GUI. It runs as long as any OffscreenParticle is in the static list. On the first post-render
 * with entries, it builds a hidden camera that renders that layer into a smaller temporary
 * RenderTexture. It also builds a render camera just under the GUI camera, with a plane in front
 * of it that shows that texture through the first entry's shader. When the list empties, the stop
 * coroutine removes the cameras, the texture and the plane's material. isParticleRendering keeps
 * setup from running twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderOffscreenParticles : MonoBehaviour
{
	/// <summary>
	/// Static and emptied in Awake; entries come from outside this class.
	/// </summary>
	public static List<OffscreenParticle> offscreenParticles = new List<OffscreenParticle>();
	
	/// <summary>
	/// The texture size is the camera's pixel size divided by this, using integer division; for
	/// example, 1920×1080 with factor 2 gives 960×540.
	/// </summary>
	public int downsampleFactor = 2;
	
	private GameObject particleCamera;
	private Camera renderCamera;
	private GameObject particlePlane;
	private RenderTexture particleTexture;
	private bool isParticleRendering;
	
	/// <summary>
	/// A Unity plane primitive is 10 units wide, and the scaling below uses this value to size it.
	/// </summary>
	private int particlePlaneOriginalSize = 10;
	private float particlePlaneDistance = 5.4f;
	private Vector3 particleEulerAngles = new Vector3(-90f, 180f, 0f);
	
	public void Awake()
	{
		offscreenParticles.Clear();
	}
	
	public void OnDestroy()
	{
		if (particleCamera) {
			Destroy(particleCamera);
			particleCamera = null;
		}
		if (particleTexture) {
			RenderTexture.ReleaseTemporary(particleTexture);
			particleTexture = null;
		}
		if (particlePlane) {
			Destroy(particlePlane.renderer.material);
			particlePlane = null;
		}
		if (renderCamera) {
			Destroy(renderCamera.gameObject);
			renderCamera = null;
		}
		isParticleRendering = false;
	}
	
	public void OnPostRender()
	{
		if (offscreenParticles.Count != 0) {
			StartRenderOffscreenParticles();
		} else {
            StartCoroutine(StopRenderOffscreenParticles());
		}
	}

    public void StartRenderOffscreenParticles()
	{
		// Setup is skipped while rendering is active. After a stop it runs again from scratch.
		if (isParticleRendering) return;
		
		if (!particleTexture) {
			particleTexture = RenderTexture.GetTemporary(camera.pixelWidth / downsampleFactor, camera.pixelHeight / downsampleFactor);
		}

		// Only the first entry's shader is used. It sets the background colour and the plane's
		// material, and both are fixed when those objects are created.
		OffscreenParticle offscreenParticle = offscreenParticles[0];
		Shader shader = offscreenParticle.GetShader();
		
		if (!particleCamera) {
			this.particleCamera = new GameObject("ParticleCamera", typeof(Camera));
			Camera particleCamera = this.particleCamera.camera;
			particleCamera.CopyFrom(camera);
			particleCamera.clearFlags = CameraClearFlags.SolidColor;
			particleCamera.targetTexture = particleTexture;
			// The particle camera copies the main camera's view but draws only the "Particle"
			// layer.
			particleCamera.cullingMask = 1 << LayerMask.NameToLayer("Particle");
			this.particleCamera.transform.parent = transform;

            // A white background leaves a multiply blend unchanged where nothing is drawn; other
            // shaders get a transparent background.
            if (shader.name == "Offscreen/Multiply")
            {
                particleCamera.backgroundColor = Color.white;
            }
            else
            {
                particleCamera.backgroundColor = Color.clear;
            }
		}
		
		if (!renderCamera) {
			Camera guiCamera = DuelManager.duelScene.guiCamera;
			GameObject renderCameraGO = new GameObject("RenderCamera", typeof(Camera));
			renderCamera = renderCameraGO.camera;
			renderCamera.CopyFrom(guiCamera);
			renderCamera.orthographic = false;
			renderCamera.fieldOfView = 60f;
			renderCamera.cullingMask = 1 << LayerMask.NameToLayer("RenderTexture");
			// Its depth is one below the GUI camera, so the GUI still draws on top of the particle
			// plane.
			renderCamera.depth = guiCamera.depth - 1;
			
			// Needs an object tagged "LeftBottomZero" in the scene; the render camera is placed at
			// its origin.
			GameObject cameraLand = GameObject.FindGameObjectWithTag("LeftBottomZero");
			renderCamera.transform.parent = cameraLand.transform;
			renderCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		
		if (!particlePlane) {
			particlePlane = GameObject.CreatePrimitive(PrimitiveType.Plane);
			Destroy(particlePlane.collider);
			particlePlane.transform.parent = renderCamera.transform;
			particlePlane.layer = LayerMask.NameToLayer("RenderTexture");
			particlePlane.transform.localPosition = new Vector3(0f, 0f, particlePlaneDistance);
			particlePlane.transform.localEulerAngles = particleEulerAngles;

            // Finds the screen's top-right corner at the plane's distance, in the plane's local
            // space. Multiplying by −2/10 turns that corner into a scale that stretches the
            // 10-unit plane over the whole view.
            Vector3 v = renderCamera.ScreenToWorldPoint(new Vector3(renderCamera.pixelWidth, renderCamera.pixelHeight, particlePlaneDistance));
            Vector3 v2 = particlePlane.transform.InverseTransformPoint(v);
            particlePlane.transform.localScale = v2 * (-2f / particlePlaneOriginalSize);
			
			particlePlane.renderer.material = new Material(shader);
			particlePlane.renderer.material.mainTexture = particleTexture;
		}
		
		isParticleRendering = true;
	}

    public System.Collections.IEnumerator StopRenderOffscreenParticles()
	{
		// A stop while nothing is rendering does nothing.
		if (!isParticleRendering) yield break;
		
		if (particleCamera) {
			Destroy(particleCamera);
            particleCamera = null;
        }

		if (particleTexture) {
            RenderTexture.ReleaseTemporary(particleTexture);
			particleTexture = null;
		}

		if (renderCamera) {
			// The plane is a child of the render camera, so destroying the camera object a frame
			// later also removes the plane; only its material is destroyed separately.
			Destroy(particlePlane.renderer.material);
            yield return 0;
			Destroy(renderCamera.gameObject);
			particlePlane = null;
			renderCamera = null;
		}
		
		isParticleRendering = false;
	}
}
