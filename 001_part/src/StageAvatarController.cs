/*
 * Builds one avatar from an XML index node, then swaps its clothing meshes, textures and
 * animations on request. PushData wraps the node in AvatarData, registers it with AvatarStageModel
 * and calls SetUpAvatar. SetUpAvatar instantiates the base FBX, records every bone by name, and
 * attaches a default item per category through AddMesh. AddMesh rebinds skinned meshes to the
 * avatar's own bones, builds a toon material, and records the renderer in smrInUse and the mesh
 * name in meshInUse. RemoveMeshOfCategory and UpdateTexture rely on those two dictionaries staying
 * in step. Public methods that read avatarData or avatarObject need PushData to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class StageAvatarController : MonoBehaviour {


	public string avatarName;
	public GameObject avatarObject; 
	public Animation additionalAnimation;	
	/// <summary>
	/// Null until PushData runs; SetUpAvatar returns without building anything while it is null.
	/// </summary>
	private AvatarData avatarData = null;
	private AvatarStageModel mainModel;
	private string currentScene;
	
	private Vector3 hatPosition;
	
	

	/// <summary>
	/// Captured from the hat or hair mesh placed by SetUpAvatar, and reapplied by UpdateAvatar to
	/// replacement hat, glasses or hair meshes.
	/// </summary>
	private Quaternion exceptionRotation;		//Rotation of Hats/Hair
	private Vector3 exceptionScale;		//Scale Of Hats/Hair

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Bones are stored before any item is added, because AddMesh looks them up in boneInUse to
	/// rebind skinned meshes.
	/// </summary>
	private void SetUpAvatar(){ //Plug a mesh of Base Body into the Avatar Skeleton

		if(avatarData == null){			
			return;
		}
		avatarObject = Instantiate(Resources.LoadAssetAtPath(avatarData.baseFBXPath, typeof(GameObject))) as GameObject;
		avatarObject.name = avatarName;
		// Autoplay is off and the default clip is cleared, so the avatar holds still until
		// PlayAnimation or an expression call starts a clip.
		avatarObject.animation.playAutomatically = false;
		avatarObject.animation.clip = null;
		Transform[] boneArr = avatarObject.GetComponentsInChildren<Transform>();
		//Store the bones (boneInUse) of the avatar
		foreach(Transform bone in boneArr){
			// Dictionary.Add throws on a repeated key, so transform names must be unique within
			// the base FBX hierarchy.
			avatarData.boneInUse.Add(bone.name, bone);
		}
		avatarData.avatarObject = avatarObject;


		//Load all meshes with default textures
		foreach (XmlNode category in avatarData.assetsData){ 
			// The category is the text after the first underscore of the node name, so a name with
			// no underscore makes the [1] index throw. The animation node lists clips, not meshes,
			// and is skipped.
			if(category.HasChildNodes && category.Name != "animation"){
				string catName = category.Name.Split(new char[]{'_'})[1];
				foreach (XmlNode item in category.ChildNodes){
					// Per category only the first item with texture children is loaded; the break
					// at the end stops the scan. Glasses and beards are never loaded here, so they
					// start unequipped. Items without textures are used only for the head.
					if(item.HasChildNodes && !item.Name.Contains("glasses") && !item.Name.Contains("beard")){
						//BASE ON ROLE'S RESTRICTION FOR TUXEDO
						if(catName == "top" || catName == "bottom"){
							// Top/bottom and dress exclude each other: whichever category comes
							// first in the index is loaded, and the later one is skipped by
							// breaking out of its item loop.
							if(avatarData.itemInUse.ContainsKey("dress")){
								break;
							}
						}
						else if(catName == "dress" ){
							if( (avatarData.itemInUse.ContainsKey("top") || avatarData.itemInUse.ContainsKey("bottom"))){
								break;
							}
						}
						
						string meshName = item.Name;
						string textureName = item.ChildNodes[0].Name;
						GameObject meshObj = AddMesh(catName, meshName, textureName);
						// Fields 2 and 3 of the texture name are joined. For example,
						// female_hair_h01_red.png splits into female, hair, h01 and red.png,
						// giving h01_red.png, so the file extension stays in the item name.
						string itemName = textureName.Split(new char[]{'_'})[2]+"_"+textureName.Split(new char[]{'_'})[3];		//item_color
						avatarData.itemInUse.Add(catName, itemName);
						
						// The hat or hair transform is remembered so UpdateAvatar can give a
						// swapped-in piece the same rotation and scale.
						if(catName == "hat" || catName == "hair" ){
							exceptionRotation = meshObj.transform.localRotation;
							exceptionScale = meshObj.transform.localScale;
						}
						break;
					}
					else if(catName == "head"){	
						string meshName = item.Name;
						AddMesh(catName, meshName);
						string itemName = meshName.Split(new char[]{'_'})[2];		//item
						avatarData.itemInUse.Add(catName, itemName);
						break;
					}
					
				}
			}
		}
		
		// Parenting under this controller lets SetAvatarWith move and turn the whole avatar
		// through avatarObject.transform.parent.
		avatarObject.transform.parent = this.transform; 
		
	}	


	/// <summary>
	/// Returns the object that was actually parented: the renderer's own object for hats, glasses
	/// and rigid hair, otherwise the instantiated root. meshInUse and smrInUse both use Add, so any
	/// earlier mesh in the category must be removed first or Add throws.
	/// </summary>
	private GameObject AddMesh(string categoryName, string meshName, string textureName = "null"){
		//Plug a mesh into the base body
		string meshPath = avatarData.GetMeshPath(categoryName, meshName);
	
		GameObject meshObj = Instantiate(Resources.LoadAssetAtPath(meshPath, typeof(GameObject))) as GameObject; //the hierachy of childObj as level1/level2/SkinnedMesh
		// The item's own Animation is destroyed so that only the base body's Animation drives the
		// bones.
		if(meshObj.animation != null){
			Destroy(meshObj.animation);
		}
		
		// Drops the "(Clone)" suffix Unity appends on Instantiate. RemoveMeshOfCategory finds the
		// object to destroy by matching this name against meshInUse.
		meshObj.name = meshObj.name.Substring(0, meshObj.name.IndexOf('('));
		avatarData.meshInUse.Add(categoryName, meshName);
		
		//Add Texture
		Renderer smr = meshObj.GetComponentsInChildren<Renderer>()[0];
		if(smr is SkinnedMeshRenderer){
			SkinnedMeshRenderer skinnedSMR = smr as SkinnedMeshRenderer;
			List<Transform> boneList = new List<Transform>();
			
			// Each bone of the item is replaced by the avatar's bone with the same name, so the
			// item deforms with the avatar's animated skeleton. Bones with no match are dropped,
			// which shortens the array.
			foreach(Transform bone in skinnedSMR.bones){
				if(avatarData.boneInUse.ContainsKey(bone.name)){
					boneList.Add(avatarData.boneInUse[bone.name]);
				}
			}
			
			skinnedSMR.bones = boneList.ToArray();
			smr = skinnedSMR;
		}
		
		// The head shares the body's material so the skin matches. If the body is added later, the
		// bodybase branch below copies its new material onto the head.
		if(categoryName == "head"){
			if(avatarData.smrInUse.ContainsKey("bodybase")){
				smr.sharedMaterial = avatarData.smrInUse["bodybase"].sharedMaterial;
			}
		}else{
			string texturePath = avatarData.GetTexturePath(categoryName, meshName, textureName);
			Texture2D texture = Resources.LoadAssetAtPath(texturePath, typeof(Texture2D)) as Texture2D;
			string shaderName = "Toon/Basic"; 
			
			// PVRTC RGBA4 textures get the transparent toon shader; every other format gets the
			// opaque one.
			if(texture.format == TextureFormat.PVRTC_RGBA4 ){
				shaderName = "Toon/Basic Transparent";
			}
			
			Material meshMat = new Material(Shader.Find(shaderName));
			meshMat.SetTexture("_MainTex", texture);
			if(categoryName == "bodybase"){
				meshMat.SetTexture("_ToonShade", StageScript.instance.skinCubeMap);
			}else{
				meshMat.SetTexture("_ToonShade", StageScript.instance.defaultCubeMap);
			}
			smr.sharedMaterial = meshMat;
	
			//Apply texture to head if body is available
			if(categoryName == "bodybase" && avatarData.smrInUse.ContainsKey("head")){ 	
				avatarData.smrInUse["head"].sharedMaterial = meshMat;
			}
		}
		
		avatarData.smrInUse.Add(categoryName, smr); 
		
		//Put a mesh into avatar skeleton
		if(categoryName == "hat" || categoryName == "glasses" || (categoryName == "hair" && smr is MeshRenderer)){	//need its parent
			GameObject meshObjTmp = meshObj; 
			meshObj = smr.gameObject;
			meshObj.name = meshObjTmp.name;
			Vector3 tmp1 = meshObj.transform.localPosition;
			Transform trans;
			if(categoryName == "hair" || categoryName == "glasses"){
				trans = FindBone(this.avatarObject.transform.Find("gameskeleton"), "g_Head");
		
			}else{
				trans = FindBone(this.avatarObject.transform.Find("gameskeleton"), "g_Hair");
			
			}
			meshObj.transform.parent = trans;
			meshObj.transform.localPosition = tmp1;
			
			Destroy(meshObjTmp);
		}else{
			 meshObj.transform.parent = avatarObject.transform;
			meshObj.transform.localPosition = new Vector3(0, 0, 0); //an offset of mesh to tune its position in x,y,z with respect to Avatar Skeleton
		}
		return meshObj;
	}

	/// <summary>
	/// Depth-first search for the first transform, starting with parent itself, whose name contains
	/// the given text; returns null if none matches. Because it matches substrings, g_Head also
	/// matches a name such as g_Head_M.
	/// </summary>
	private Transform FindBone(Transform parent, string name){
		if(parent.name.Contains(name)){
			return parent;
		}
		 
		foreach(Transform child in parent){
			Transform bone = FindBone(child, name);
			
			if(bone != null){
				
				return bone;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Used when only the colour changes and the mesh stays. It builds a material with the same
	/// shader and cube-map rules as AddMesh. The category must already be in smrInUse, or the
	/// indexer throws.
	/// </summary>
	private void UpdateTexture(string categoryName, string meshName, string textureName){
		Renderer smr =  avatarData.smrInUse[categoryName];
		string texturePath = avatarData.GetTexturePath(categoryName, meshName, textureName);
		Texture2D texture = Resources.LoadAssetAtPath(texturePath, typeof(Texture2D)) as Texture2D;
		string shaderName = "Toon/Basic";
		if(texture.format == TextureFormat.PVRTC_RGBA4){
			shaderName = "Toon/Basic Transparent";
		}
		
		Material meshMat = new Material(Shader.Find(shaderName));
		meshMat.SetTexture("_MainTex", texture);
		if(categoryName == "bodybase"){
			meshMat.SetTexture("_ToonShade", StageScript.instance.skinCubeMap);
		}else{
			meshMat.SetTexture("_ToonShade", StageScript.instance.defaultCubeMap);
		}
		smr.sharedMaterial = meshMat;

		//Apply texture to head if body is available
		if(categoryName == "bodybase" && avatarData.smrInUse.ContainsKey("head")){
			avatarData.smrInUse["head"].sharedMaterial = meshMat;
		}
		
		AddSMRInUse(categoryName, smr);
	}	
	
	/// <summary>
	/// Must run once, before the other public calls. It names this object after the avatar and
	/// registers the data with AvatarStageModel before building.
	/// </summary>
	public void PushData(XmlNode node){	//a model
		avatarName = node.Name;
		this.gameObject.name = avatarName+"Controller";
		avatarData = new AvatarData(node);
		mainModel = AvatarStageModel.Instance();
		mainModel.AddAvatar(avatarData.avatarName, avatarData); //avatarData.avatarName should be the same as avatarName 
		
		SetUpAvatar();
	}


	/// <summary>
	/// Adds or replaces, unlike the Add calls in AddMesh, which throw on an existing category.
	/// </summary>
	private void AddSMRInUse(string categoryName, Renderer smr){
		if(avatarData.smrInUse.ContainsKey(categoryName)){
			avatarData.smrInUse[categoryName] = smr;
		}else{
			avatarData.smrInUse.Add(categoryName, smr);
		}
	}


	/// <summary>
	/// Does nothing if the category has no renderer. Otherwise it climbs from the renderer to the
	/// ancestor named in meshInUse and destroys that ancestor. For reparented hats and glasses, the
	/// renderer's own object already carries that name. itemInUse is left for the caller to update.
	/// </summary>
	private void RemoveMeshOfCategory(string categoryName){ //destroy Gameobject in avatar skeleton 
		if(avatarData.smrInUse.ContainsKey(categoryName)){ //category name here means individual bone
			Renderer smr = avatarData.smrInUse[categoryName];
			avatarData.smrInUse.Remove(categoryName);
			
			Transform trans = smr.gameObject.transform;
			if(trans.name != avatarData.meshInUse[categoryName]){
				// eg for hat and hair
				while(trans.name != avatarData.meshInUse[categoryName]){//meshInUse saves name of the mesh attached in avatar skeleton 
					trans = trans.parent;
				}
			}

			Destroy(trans.gameObject);
			if(avatarData.meshInUse.ContainsKey(categoryName)){
				avatarData.meshInUse.Remove(categoryName);
			}
		}
	}
	
	//GUI Function Helper
	public string[] GetCatArr(){
		return avatarData.categories;	
	}
	
	public List<string> GetItemArr(string category){
		return avatarData.GetItemArr(category);
	}
	
	public List<string> GetAnimArr(){
		return avatarData.animations;
	}
	
	public int GetAnimationIndex(string animationName){
		return avatarData.animations.IndexOf(animationName);
	}
	
	/// <summary>
	/// "None" is the same marker UpdateAvatar treats as a request to remove the category.
	/// </summary>
	public string GetCurrentItemIn(string category){
		if(avatarData.itemInUse.ContainsKey(category)){
			return avatarData.itemInUse[category];
		}else{
			return "None";
		}
	}
	
	/// <summary>
	/// itemName has the form item_colour, for example h01_red.png. The part before the first
	/// underscore picks the mesh (avatar_category_h01) and the whole name picks the texture. A new
	/// mesh is loaded only when that part changes; otherwise only the texture is swapped.
	/// Re-selecting the current item returns at once.
	/// </summary>
	public void UpdateAvatar(string categoryName, string itemName){
		if(currentScene == null){
			currentScene = "Saloon";
		}
		if(avatarData.itemInUse.ContainsKey(categoryName) && avatarData.itemInUse[categoryName] == itemName){
			return;
		}

		if(itemName == "None"){
			RemoveMeshOfCategory(categoryName);
		}else{
			string meshName = avatarName+"_"+categoryName+"_"+itemName.Split(new char[]{'_'})[0];
			string textureName = avatarName+"_"+categoryName+"_"+itemName;
			
			if(!avatarData.meshInUse.ContainsKey(categoryName) || avatarData.meshInUse[categoryName]!=meshName){ //Mesh has not been plugged into skeleton yet
				RemoveMeshOfCategory(categoryName);	
				GameObject newMesh = AddMesh(categoryName, meshName, textureName);
				//Aplica localScale y localRotation guardados anteriormente
				if(categoryName == "hat" || categoryName == "glasses" || categoryName == "hair"){
					newMesh.transform.localScale = exceptionScale;
					newMesh.transform.localRotation = exceptionRotation;
				}
				
			}	
			else{ //Mesh already plugged in, only change texture
				UpdateTexture(categoryName, meshName, textureName);
			}

			//ONLY TOP OR DRESS CAN BE RETAINED AFTER THE PANTS ARE EQUIPED
			if(categoryName == "top"){
				RemoveMeshOfCategory("dress");
				avatarData.itemInUse.Remove("dress");
			}else if(categoryName == "dress"){
				RemoveMeshOfCategory("top"); //REMOVE ALL BOTTOM
				RemoveMeshOfCategory("bottom");
				avatarData.itemInUse.Remove("top");
				avatarData.itemInUse.Remove("bottom");
			}			
		}
		// The indexer adds or replaces, so after a removal the category records "None".
		avatarData.itemInUse[categoryName] = itemName;
	}
	
	/// <summary>
	/// animIndex indexes avatarData.animations. The -1 that GetAnimationIndex returns for an
	/// unknown name makes the list indexer throw.
	/// </summary>
	public void PlayAnimation(int animIndex){
		if(avatarObject.animation.enabled == false){
			avatarObject.animation.enabled = true;
		}
		avatarObject.animation.CrossFade(avatarData.animations[animIndex]);
		if(StageScript.additionalAnim && additionalAnimation != null){
			additionalAnimation.Play();
		}
	}
	
	
	public void PlayExpressionAnimation(string animName){ //RENDER A CIRCLE OF EXPRESSION AMINATION
		StopAnimationsInLoop();
		DoPlayExpressionAnimation(animName); 
	}
	
	public void DoPlayExpressionAnimation(string animName){
		if(avatarObject.animation.enabled == false){
			avatarObject.animation.enabled = true;
		}
		// The first time an expression clip plays, it is moved to layer 2 and limited to the head
		// bone, so it blends over the body clip instead of replacing it. The layer check stops the
		// mixing transform from being added twice. boneInUse must contain g_Head_M.
		if(avatarObject.animation[animName].layer != 2){
			Transform headBone = avatarData.boneInUse["g_Head_M"];
			avatarObject.animation[animName].layer = 2;
			avatarObject.animation[animName].AddMixingTransform(headBone); 
		}

		avatarObject.animation.CrossFade(animName);
		if(StageScript.additionalAnim && additionalAnimation != null){
			additionalAnimation.Play();
		}
		
	}
	
	
	/// <summary>
	/// Any running loop is stopped first. The coroutine is started by its string name, which is
	/// what lets StopCoroutine with the same name stop it.
	/// </summary>
	public void PlayAnimationsInLoop(string animName){ //RENDER A CIRCLE OF EXPRESSION AMINATION
		StopAnimationsInLoop();
		StartCoroutine("DoPlayAnimationsInLoop", animName);
	}
	
	public void StopAnimationsInLoop(){
		StopCoroutine("DoPlayAnimationsInLoop");	
	}
	
	/// <summary>
	/// Alternates the default expression with animName forever, waiting each clip's length plus 0.2
	/// s; a 1.5 s clip waits 1.7 s. WrapMode.Once makes each clip end rather than repeat.
	/// </summary>
	public IEnumerator DoPlayAnimationsInLoop(string animName){
		avatarObject.animation["Shared_AvatarUseExpressionDefault"].wrapMode = WrapMode.Once;
		avatarObject.animation[animName].wrapMode = WrapMode.Once;

		while(true){
			DoPlayExpressionAnimation("Shared_AvatarUseExpressionDefault");
			yield return new WaitForSeconds(avatarObject.animation["Shared_AvatarUseExpressionDefault"].length+0.2f);
			DoPlayExpressionAnimation(animName);
			yield return new WaitForSeconds(avatarObject.animation[animName].length+0.2f);		
		}
	}
	
	public void SetAnimLoop(bool loop){
		if(loop){
			avatarObject.animation.wrapMode = WrapMode.Loop;
		}else{
			avatarObject.animation.wrapMode = WrapMode.Default;
		}
	}
	
	/// <summary>
	/// setting holds position x, y, z, then Euler angles x, y, z, then one uniform scale, so it
	/// needs at least seven values. Position and rotation go to the controller parent, and scale
	/// goes to the avatar.
	/// </summary>
	public void SetAvatarWith(float[] setting){
		avatarObject.transform.parent.position = new Vector3(setting[0], setting[1], setting[2]);
		avatarObject.transform.parent.eulerAngles = new Vector3(setting[3], setting[4], setting[5]);
		avatarObject.transform.localScale = new Vector3(setting[6], setting[6], setting[6]);
	}
}
