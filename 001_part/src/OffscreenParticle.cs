using UnityEngine;

public class OffscreenParticle : MonoBehaviour {
	// add self to Managet.
	public void Start() {
		RenderOffscreenParticles.offscreenParticles.Add(this);
	}
	
	// return shader for particle emitter and check "Offscreen" tag
	public Shader GetShader() {
		gameObject.layer = LayerMask.NameToLayer("Particle");
		Shader shader = gameObject.renderer.material.shader;
		string name = shader.name;
		string[] strArray = name.Split(new char[] {'/'});
		if(strArray[0] != "Offscreen"){
			HNDebug.LogWarning("Please use Offscreen Shader");
		}
		
		return shader;
	}
	
	// remove self from Manager
	public void OnDestroy() {
		RenderOffscreenParticles.offscreenParticles.Remove(this);
	}
}
