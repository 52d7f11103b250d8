/*
 * Sets up the stage at start. It loads two toon cube maps, scans the characters folder into an XML
 * index, creates a StageAvatarController for each avatar found, and adds a MainView that is given
 * the avatar names. One avatar is current, and the GUI and playback calls are forwarded to it.
 * SetScene places the current avatar and the camera from StageSettings and puts the other avatar 8
 * units away on x. Controllers read the cube maps through the static instance, so Start assigns
 * instance and loads both maps before any PushData call.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;

public class StageScript : MonoBehaviour { //A STAGE THAT CONTROLS THE STATE OF CURRENT AVATARS
	public static StageScript instance = null;

	
	//Cube map of default cube map
	public Cubemap defaultCubeMap{ get; private set; }
	
	//Cube map of skin cube map
	public Cubemap skinCubeMap{ get; private set; }
	
	//Default path of cubemap
	private const string DEFAULT_CUBMAP_PATH = "Toon Shading/Sources/Textures/toony_lighting_skin";


	//Skin Cube map path
	private const string SKIN_CUBMAP_PATH = "Toon Shading/Sources/Textures/ToonmapWhite";
	
	/// <summary>
	/// Keyed by the lowercased avatar folder name, which is also the XML element name passed to
	/// PushData.
	/// </summary>
	private Dictionary<string, StageAvatarController> avatarControllerDict;			//the instances of avatar

	private StageAvatarController currentAvatar; 	// male avatar and female avatar both exist in the stage
	/// <summary>
	/// StageAvatarController reads this flag to play its additionalAnimation alongside each clip.
	/// </summary>
	public static bool additionalAnim = false;
	
	// Use this for initialization
	public void Start () {
		instance = this;
		
		// Resources.Load returns null for a missing asset, and casting null gives a null cube map
		// rather than an exception.
		defaultCubeMap = (Cubemap)(Resources.Load( DEFAULT_CUBMAP_PATH , typeof(Cubemap)));
		skinCubeMap = (Cubemap)(Resources.Load( SKIN_CUBMAP_PATH , typeof(Cubemap)));
		
		XmlDocument doc = ConstructIndex();
		XmlNode avatarsNode = doc.SelectSingleNode("avatars"); //the index of all the avatars
		
		avatarControllerDict = new Dictionary<string, StageAvatarController>(); 
		
		MainView view = gameObject.AddComponent<MainView>(); // add a component of MainView to current StageScript 
		
		List<string> avatarList = new List<string>();
		
		// Runs once per avatar folder that passed ConstructIndex's FBX check. Each controller
		// builds its avatar immediately inside PushData.
		foreach(XmlNode node in avatarsNode.ChildNodes){	//models at character folder "male" "female" etc
			avatarList.Add(node.Name);
		
			GameObject avatarControllerObj = new GameObject();
			StageAvatarController avatarController = avatarControllerObj.AddComponent<StageAvatarController>();
			avatarController.PushData(node);
			 
			avatarControllerDict.Add(node.Name, avatarController);
		}
		
		view.avatarArr = avatarList.ToArray();

		// Needs a female avatar, or the dictionary indexer throws. The empty scene name falls to
		// the default layout, which also needs a male avatar.
		SetCurrentAvatar("female"); // remember the adavatr and calls it to control
		SetScene(string.Empty);

	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	/// <summary>
	/// The male gets the default setting and every other avatar gets it shifted 8 along x; with the
	/// shown default x of -5, that is 3.
	/// </summary>
	private void SetAvatarDefaultPosition(){
		
		foreach(KeyValuePair<string, StageAvatarController> pair in avatarControllerDict){
			if(pair.Key == "male"){
				pair.Value.SetAvatarWith(StageSettings.defaultAvatarSetting);
			}else{
				// Clone keeps the shared static settings array unchanged.
				float[] femaleSetting = (float[]) StageSettings.defaultAvatarSetting.Clone();
				femaleSetting[0] += 8;
				pair.Value.SetAvatarWith(femaleSetting);
			}
		}
	}
	
	
	
	/* GUI FUNCTION HELPER */
	public string[] GetCatArr(){ // get the categories of current avatar e.g. hair, head, etc. they are actually the name of gameobjcet in unity
		string[] catArr = currentAvatar.GetCatArr();
		return catArr; 
	}
	
	
	public List<string> GetAnimArr(){
		return currentAvatar.GetAnimArr();
	}

	public List<string> GetItemArr(string categoryName){
		return currentAvatar.GetItemArr(categoryName);
	}

	public string GetCurrentItemIn(string category){
		return currentAvatar.GetCurrentItemIn(category);
	}
	
	public void SetAnimLoop(bool loop){
		currentAvatar.SetAnimLoop(loop);
	}

	/// <summary>
	/// Throws KeyNotFoundException if no avatar of that name was built.
	/// </summary>
	public void SetCurrentAvatar(string avatarName){ // switch current running avatar. PushData() should has been called
		currentAvatar = avatarControllerDict[avatarName];
	}

	public void UpdateAvatar(string categoryName, string itemName){ // the bone name (name of gameobject attached in the skeleton of avarar)
		currentAvatar.UpdateAvatar(categoryName, itemName);
	}
	
	public void PlayAnimation(int animIndex){ // transfer that commmand to its child controller currentAvatar 
		currentAvatar.PlayAnimation(animIndex);
	}
	
	/// <summary>
	/// An unknown name gives index -1, which PlayAnimation passes to the list indexer.
	/// </summary>
	public void PlayAnimationByName(string animName){ // transfer that commmand to its child controller currentAvatar 
		int index = currentAvatar.GetAnimationIndex(animName);
		currentAvatar.PlayAnimation(index);
	}

	public void PlayExpressionAnimation(string animName){ // transfer that commmand to its child controller currentAvatar 
		currentAvatar.PlayExpressionAnimation(animName);
	}
	
	public void PlayAnimationsInLoop(string animName){
		currentAvatar.PlayAnimationsInLoop(animName);
	}
	
	public void CancelLoop(){
		currentAvatar.StopAnimationsInLoop();
	}
	
	/// <summary>
	/// The current avatar gets the scene's setting, and the other avatar gets a clone shifted 8 on
	/// x. In Saloon, Challenge and the default layout the female sits at +8 from the male; in Duel
	/// the side is reversed. For example, Saloon with the female current puts her at x -5 and the
	/// male at -13. Any other scene name, including empty, uses the default settings.
	/// </summary>
	public void SetScene(string scene){
		switch(scene){
		case "Saloon":
			currentAvatar.SetAvatarWith(StageSettings.saloonAvatarSetting);	
			SetCameraWith(StageSettings.saloonCameraSetting);			
			float[] maleSaloon = (float[]) StageSettings.saloonAvatarSetting.Clone();
			if(currentAvatar.avatarName == "male"){
				StageAvatarController femaleController = avatarControllerDict["female"];
				maleSaloon[0] += 8;
				femaleController.SetAvatarWith(maleSaloon);
			}else{
				StageAvatarController maleController = avatarControllerDict["male"];
				maleSaloon[0] -= 8;
				maleController.SetAvatarWith(maleSaloon);
			}
			
			break;
		case "Duel":
			currentAvatar.SetAvatarWith(StageSettings.duelAvatarSetting);	
			SetCameraWith(StageSettings.duelCameraSetting);			
			float[] maleDuel = (float[]) StageSettings.duelAvatarSetting.Clone();
			if(currentAvatar.avatarName == "male"){
				StageAvatarController femaleController = avatarControllerDict["female"];
				maleDuel[0] -= 8;
				femaleController.SetAvatarWith(maleDuel);
			}else{
				StageAvatarController maleController = avatarControllerDict["male"];
				maleDuel[0] += 8;
				maleController.SetAvatarWith(maleDuel);
			}
			break;
		case "Challenge":
			currentAvatar.SetAvatarWith(StageSettings.challegeAvatarSetting);	
			SetCameraWith(StageSettings.challengeCameraSetting);			
			float[] maleChallenge = (float[]) StageSettings.challegeAvatarSetting.Clone();
			if(currentAvatar.avatarName == "male"){
				StageAvatarController femaleController = avatarControllerDict["female"];
				maleChallenge[0] += 8;
				femaleController.SetAvatarWith(maleChallenge);
			}else{
				StageAvatarController maleController = avatarControllerDict["male"];
				maleChallenge[0] -= 8;
				maleController.SetAvatarWith(maleChallenge);
			}
			break;
		default:
			currentAvatar.SetAvatarWith(StageSettings.defaultAvatarSetting);	
			SetCameraWith(StageSettings.defaultCameraSetting);
			float[] maleDefault = (float[]) StageSettings.defaultAvatarSetting.Clone();
			if(currentAvatar.avatarName == "male"){
				StageAvatarController femaleController = avatarControllerDict["female"];
				maleDefault[0] += 8;
				femaleController.SetAvatarWith(maleDefault);
			}else{
				StageAvatarController maleController = avatarControllerDict["male"];
				maleDefault[0] -= 8;
				maleController.SetAvatarWith(maleDefault);
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Moves only the camera. An unknown name leaves it where it is, unlike SetScene, which falls
	/// back to the default layout.
	/// </summary>
	public void SetCamera(string scene){
		switch(scene){
		case "Saloon":
			SetCameraWith(StageSettings.saloonCameraSetting);			
			break;
		case "Duel":
			SetCameraWith(StageSettings.duelCameraSetting);			
			break;
		case "Challenge":
			SetCameraWith(StageSettings.challengeCameraSetting);			
			break;
		}
	}
	
	/// <summary>
	/// Moves this script's own transform, so the object carrying StageScript acts as the camera.
	/// setting holds position x, y, z and then Euler angles x, y, z.
	/// </summary>
	private void SetCameraWith(float[] setting){
		Transform camTransform = transform;
		camTransform.position = new Vector3(setting[0], setting[1], setting[2]);
		camTransform.eulerAngles = new Vector3(setting[3], setting[4], setting[5]);
	}
	
	/// <summary>
	/// Builds the avatars tree from Application.dataPath/characters. The subfolder named like the
	/// avatar folder becomes an animation element with one child per clip. Every other subfolder
	/// becomes a category whose children are item folders holding itemname.fbx, each with one child
	/// per matching texture file. CreateElement throws for names that are not valid XML names, such
	/// as ones starting with a digit.
	/// </summary>
	private XmlDocument ConstructIndex (){
		
		string characterFolder = Path.Combine(Application.dataPath, "characters");
		
		XmlDocument doc = new XmlDocument();
		XmlNode avatarsNode = doc.CreateElement("avatars");
		
		string[] avatarDirectories = Directory.GetDirectories(characterFolder);
		
		foreach(string avatarDirectory in avatarDirectories){ //male female
			
			string avatarFolderName = avatarDirectory.Substring(avatarDirectory.LastIndexOf(Path.DirectorySeparatorChar)+1);
			string avatarName = avatarFolderName.ToLower();
			
			// A folder counts as an avatar only if it holds Name/Name/Name.fbx; other folders are
			// skipped.
			if(!File.Exists(Path.Combine(Path.Combine(avatarDirectory, avatarFolderName), avatarFolderName+".fbx"))){
				continue;
			}
			
			XmlNode avatarNode = doc.CreateElement(avatarName);
			avatarsNode.AppendChild(avatarNode);
			
			string[] childDirectories = Directory.GetDirectories(avatarDirectory);
			
			foreach(string childDirectory in childDirectories){ // each meshes of current avatar root/Cysavan/assets/characters/male/base/base.fbx
				string childName = childDirectory.Substring(childDirectory.LastIndexOf(Path.DirectorySeparatorChar)+1);
				
				if(childName == avatarFolderName){ /* male / male */
					XmlNode animationNode = doc.CreateElement("animation");
					avatarNode.AppendChild(animationNode);
					
					string[] animationPaths = Directory.GetFiles(childDirectory);
					
					foreach(string animationPath in animationPaths){
						// Unity's .meta files sit beside each asset and are not clips.
						if(animationPath.EndsWith("meta")){
							continue;
						}
						
						string animName = animationPath.Substring(animationPath.LastIndexOf(Path.DirectorySeparatorChar)+1).Split(new char[]{'.'})[0];
						
						if( animName != avatarFolderName  && animName.Contains("@")){	//anims
							string animItemName = animName.Split(new char[]{'@'})[1];
							XmlNode animItemNode = doc.CreateElement(animItemName);
							animationNode.AppendChild(animItemNode);
						}
					}
					
				}else{ /* male / meshes */					
					XmlNode smNode = doc.CreateElement(childName);
					avatarNode.AppendChild(smNode);
					string[] subDirectories = Directory.GetDirectories(childDirectory);
					
					foreach(string subDirectory in subDirectories){ /* male/hair/male_hair_hrc0xx and other stuffs */
						string subName = subDirectory.Substring(subDirectory.LastIndexOf(Path.DirectorySeparatorChar)+1);
						
						if(File.Exists(Path.Combine(subDirectory, subName+".fbx"))){	//only deal with fbx fold
							XmlNode itemNode = doc.CreateElement(subName);
							smNode.AppendChild(itemNode);
						
							string texturePath = Path.Combine(subDirectory, "textures");
							
							if(Directory.Exists(texturePath)){
								string[] textures = Directory.GetFiles(texturePath);
								
								foreach(string texture in textures){
									// Unity .meta files and Photoshop sources are skipped.
									if(texture.EndsWith("meta") || texture.EndsWith("psd")){
										continue;
									}
									string textureName = texture.Substring(texture.LastIndexOf(Path.DirectorySeparatorChar)+1);
									
									// Only textures whose file name starts with the item folder
									// name are listed. The full file name, extension included,
									// becomes the element name that SetUpAvatar later splits into
									// the item name.
									if(!textureName.StartsWith(subName)){
										continue;
									}
									
									XmlNode textureNode = doc.CreateElement(textureName);
									itemNode.AppendChild(textureNode);
								}
							}
						}
					}
				}
			}
		}
		// The root is attached once the tree is complete; an XmlDocument holds a single root
		// element.
		doc.AppendChild(avatarsNode);
		return doc;
	}
}
