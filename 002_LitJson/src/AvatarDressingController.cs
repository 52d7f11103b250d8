/*
 * Dresses a skinned avatar from named elements, each made of a texture and, unless it is makeup, a
 * mesh. ToggleElement and Reset register elements with AvatarAssetManager and add them to two
 * queues. Update drains the mesh queue first and only touches textures once that queue is empty,
 * so textures land on renderers that already exist. Applied renderers and elements are kept per
 * category in currentRenderers and currentElements. Applying or destroying a category raises or
 * lowers reference counts in the asset manager. Hats and hair interact: a hat makes hair use its
 * secondary "_cut" mesh, and removing the hat switches it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;


/// <summary>
/// The GameObject's own name acts as a gender key. GenerateMesh indexes HairTransformPaths and
/// HeadTransformPaths with it, and TryDefaultElementForCategory treats only the name "female" as
/// female.
/// </summary>
public class AvatarDressingController : HNBaseBehaviour
{
		// Hat shares stuff with head /hair
		public static Dictionary<string, string> HeadTransformPaths {get;private set;}
		/// <summary>
		/// Both path tables are static and are filled by the first InitStaticData call that finds
		/// them null. GenerateMesh resolves them with transformRef.Find, which yields null when a
		/// path does not exist under the avatar.
		/// </summary>
		public static Dictionary<string, string> HairTransformPaths {get;private set;}
		private const string MALE_RIGHT_HAND_TRANSFORM_NAME = "g_Wrist_R";
		private const string FEMALE_RIGHT_HAND_TRANSFORM_NAME = "g_Wrist_R";
		public static Hashtable HEAD_BONE_NAMES = new Hashtable() 
		{
			{"male" , "g_Head_M"},
			{"female" , "g_Head"}
		};
		
		#region delegate events
		/// <summary>
		/// Raised from ApplyTexture with the category, the element name and the renderer's
		/// GameObject. It fires only when currentRenderers also holds a renderer under the
		/// texture's own category name.
		/// </summary>
		public event Action<string,string,GameObject> onCategoryGenerated;
		#endregion
		
		Cubemap cubeMap;
		Color mainColor = Color.gray; // mesh main color
		
		/// <summary>
		/// Both queues are HashSets, so queueing the same instance twice keeps one entry.
		/// HandleMeshs and HandleTextures remove an entry only when it is applied or has failed.
		/// </summary>
		HashSet<AvatarMesh> meshsQueue = new HashSet<AvatarMesh>();
		HashSet<AvatarElement> texturesQueue = new HashSet<AvatarElement>();
		
		/// <summary>
		/// A category can appear in one map and not the other. For example, a makeup texture has no
		/// mesh of its own, so it sits in currentElements only.
		/// </summary>
		Dictionary<string,Renderer> currentRenderers = new Dictionary<string,Renderer>(); // category_name to mesh renderer
		Dictionary<string,AvatarElement> currentElements = new Dictionary<string,AvatarElement>(); // category_name to element
		// bones can be changed by meshes   
		public Dictionary<string,Transform> bones {get;private set;} // bone name to bone instance
		
		#region mono logic
		/// <summary>
		/// CacheReferences fills bones, which GenerateMesh needs to bind skinned meshes.
		/// ToggleElement calls made before this only queue work, and Update consumes that work.
		/// </summary>
		public void Start()
		{
			CacheReferences();
			
			InitStaticData();
		}
		
		public void Update()
		{
			// Meshes take priority over textures. ApplyTexture can only write into renderers
			// already in currentRenderers and silently skips categories that have none.
			if(meshsQueue.Count > 0)
			{
				HandleMeshs(meshsQueue);
			}
			else if(texturesQueue.Count > 0)
			{
				HandleTextures(texturesQueue);
			}
		}
		#endregion
		
		
		public void OnDestroy()
		{
			// Notify the CharacterController that the dressing controller has been destroyed
			if (transformRef.parent != null)
			{
				CharacterBaseController cbc = transformRef.parent.gameObject.GetComponent<CharacterBaseController>();
				if (cbc != null)
				{
					cbc.OnAvatarDestroyed();
				}
			}
			
			foreach(Renderer r in currentRenderers.Values)
			{
				if(r != null)
				{
					// Renderer names are mesh names, set in GenerateMesh, so r.name is the same
					// key ApplyMesh counted with AddAssetReference.
					AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Mesh, r.name);
				}
			}
			foreach(AvatarElement element in currentElements.Values)
			{
				if(element != null)
				{
					AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Element, element.texture.name);
				}
			}
		}
	
		#region public methods
		/// <summary>
		/// Makes the avatar match newDressing, a table of category to element name. Categories
		/// missing from the table are destroyed first, then every listed element is toggled.
		/// Toggling re-queues an element even if it is already worn; ApplyMesh then returns early
		/// when the same mesh name is already shown in that category.
		/// </summary>
		public void Reset(Hashtable newDressing,Color newMainColor, Cubemap newCubeMap)
		{
			if(newDressing!=null)
			{
				// ToList snapshots the keys, because DestroyCategory removes entries from the
				// dictionary being walked.
				foreach(string renderName in currentRenderers.Keys.ToList())
				{
					if(!newDressing.ContainsKey(renderName))
					{
						DestroyCategory(renderName);
						// hat to be handled
						if( "hat" == renderName && currentRenderers.ContainsKey("hair") && HairIsUsingCutMesh(categoryRenderers["hair"]))
						{
							SwitchHairMeshForAvatar(false);
						}
					}
				}
				foreach(string elementCategory in currentElements.Keys.ToList())
				{
					if(!newDressing.ContainsKey(elementCategory))
					{
						DestroyCategory(elementCategory);
					}
				}

				foreach(string category in newDressing.Keys)
				{
					// Values are cast to string, so a non-string value throws
					// InvalidCastException. The category key itself is not passed on:
					// ToggleElement derives the category from the element's texture.
					string elementName = (string)newDressing[category];
					ToggleElement(elementName);
				}
			}
			
			// Only the first material slot of each renderer is tinted. Renderer.material gives
			// that renderer its own instance of the first material.
			if(newMainColor != mainColor)
			{
				mainColor = newMainColor;
				if(currentRenderers!=null)
				{
					foreach(Renderer rd in currentRenderers.Values)
					{
						rd.material.color = mainColor;
					}
				}
			}
			
			// A null cube map keeps the current one, and passing the cube map already in use skips
			// the walk over all materials.
			if(null!=newCubeMap && newCubeMap != cubeMap)
			{
				cubeMap = newCubeMap;
				ReplaceCubeMap();
			}
		}
		public void Reset(Hashtable newDressing,Color newMainColor)
		{
		    Reset(newDressing,newMainColor, null);	
		}
		
		/// <summary>
		/// The element is registered immediately, and nothing is queued if registration returns
		/// null. Otherwise its texture is queued, plus a mesh unless the texture is makeup. A
		/// makeup texture is only painted onto existing renderers listed in textureApplyInfo.
		/// </summary>
		public void ToggleElement(string newElementName)
		{
			
			AvatarElement element = AvatarAssetManager.Instance.RegisterElement(newElementName);
			if(null == element)
			{
				return ;
			}

			texturesQueue.Add(element);

			if(!element.texture.isMakeup)
			{
				AvatarMesh mesh = AvatarAssetManager.Instance.FetchAvatarMesh(element.texture.meshName);
				// The mesh is looked up by the texture's meshName. HandleMeshs re-registers a
				// queued mesh that the manager no longer reports as registered.
				meshsQueue.Add(mesh);
			}
		}
		#endregion
		
		// This logic used in both meshs and textures handling
		private enum ElementResult
		{
			/// <summary>
			/// READY and FAILED both end an item's time in its queue, and LOADING keeps it for the
			/// next frame. RELEASED makes HandleMeshs reset the mesh while leaving it queued.
			/// CheckTexture never returns RELEASED.
			/// </summary>
			READY,
			LOADING,
			FAILED,
			RELEASED // This state for the element pass in is not correct
		}
		
		/// <summary>
		/// The tables are built only when null, so the first controller to start fills them for all
		/// instances. Their keys must match the GameObject names used as the gender key.
		/// </summary>
		private void InitStaticData()
		{
			if(null == HairTransformPaths)
			{
				HairTransformPaths = new Dictionary<string, string>();
				HairTransformPaths["male"] = "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Neck_M/g_Head_M/g_Hair_M";
				HairTransformPaths["female"] = "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Neck/g_Head/g_Hair";
			}
			
			if(null == HeadTransformPaths)
			{
				HeadTransformPaths = new Dictionary<string, string>();
				HeadTransformPaths["male"] = "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Neck_M/g_Head_M";
				HeadTransformPaths["female"] = "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Neck/g_Head";
			}
			
		}
		
		/// <summary>
		/// Iterates over an array copy because re-registration swaps entries in the set during the
		/// loop. Finished entries are removed afterwards with ExceptWith. Example: mesh A is loaded
		/// and mesh B is still downloading; A is applied and removed, and B stays queued for the
		/// next Update.
		/// </summary>
		private void HandleMeshs(HashSet<AvatarMesh> meshs)
		{
			HashSet<AvatarMesh> handledMeshs = new HashSet<AvatarMesh>();
			AvatarMesh[] meshArr = new AvatarMesh[meshs.Count];
			meshs.CopyTo(meshArr);

			foreach(AvatarMesh mesh in meshArr)
			{
				if(!AvatarAssetManager.Instance.IsRegistered(mesh))
				{
					meshs.Remove(mesh);
					// The new registration goes into the set, but the rest of this pass still
					// checks the instance held in mesh. The new entry is checked on a later frame.
					meshs.Add(AvatarAssetManager.Instance.RegisterMesh(mesh.name, false));
				}
				mesh.Update();
				ElementResult meshCheckResult = CheckMesh(mesh);
				switch(meshCheckResult)
				{
				case ElementResult.READY:
					handledMeshs.Add(mesh);
					ApplyMesh(mesh);
					break;
				case ElementResult.FAILED:
					handledMeshs.Add(mesh);
					break;
				case ElementResult.RELEASED:
					// A RELEASED mesh is not added to handledMeshs, so after Reset it stays queued
					// and is checked again next frame.
					mesh.Reset();
					break;
				default:
					
					break;
				}
			}
			meshs.ExceptWith(handledMeshs);

		}
		
		/// <summary>
		/// Follows the same snapshot and ExceptWith pattern as HandleMeshs. A failed texture is
		/// dropped, and the default element for its category is toggled in its place, which queues
		/// fresh work.
		/// </summary>
		private void HandleTextures(HashSet<AvatarElement> elements)
		{
			HashSet<AvatarElement> handledElements = new HashSet<AvatarElement>();
			AvatarElement[] elementArr = new AvatarElement[elements.Count];
			elements.CopyTo(elementArr);

			
			foreach(AvatarElement element in elementArr)
			{
				if(!AvatarAssetManager.Instance.IsRegistered(element.texture))
				{
					elements.Remove(element);
					// The re-registered element joins the set being drained, while the original
					// element continues through this pass.
					AvatarElement reRegistered = AvatarAssetManager.Instance.RegisterElement(element.name);
					if(null != reRegistered)
					{
						elements.Add(reRegistered);
					}
				}
				if(null != element.texture)
				{
					element.texture.Update();

				}
				ElementResult textureCheckResult = CheckTexture(element.texture);
				switch(textureCheckResult)
				{
				case ElementResult.READY:
					handledElements.Add(element);
					ApplyTexture(element);
					break;
				case ElementResult.FAILED:
					// The category is read before the element is dropped. A null texture gives a
					// null category, and TryDefaultElementForCategory then does nothing.
					string failedCategoryName = null != element.texture ? element.texture.categoryName : null;
					handledElements.Add(element);
					TryDefaultElementForCategory(failedCategoryName);
					break;
				default:

					break;
				}
			}
			elements.ExceptWith(handledElements);
		}

		/// <summary>
		/// Returns quietly when either the category or its default name is null or empty. Otherwise
		/// the default goes through the normal ToggleElement path.
		/// </summary>
		void TryDefaultElementForCategory(string categoryName)
		{
			if(string.IsNullOrEmpty(categoryName))
			{
				return ;
			}
			string defaultName = GameUtils.GetDefaultElementNameForCategory(categoryName, base.gameObject.name == "female");
			if(string.IsNullOrEmpty(defaultName))
			{
				return ;
			}

			ToggleElement(defaultName);
		}
		
		/// <summary>
		/// Maps asset status to a result: BUNDLE_LOADED gives READY, WWW_FAILED gives FAILED,
		/// BUNLDE_RELEASED gives RELEASED, and any other status counts as still LOADING.
		/// </summary>
		private ElementResult CheckMesh(AvatarMesh model)
		{
			// Result checks
			if(model == null)
			{
				HNDebug.LogError("Error : mesh is released in advance! Shouldn't happen!");
				return ElementResult.FAILED;
			}
			if(model.status == BaseAsset.Status.BUNDLE_LOADED)
			{
				return ElementResult.READY;
			}
			else if(model.status == BaseAsset.Status.WWW_FAILED)
			{
				
				return ElementResult.FAILED;
			}
			else if(model.status == BaseAsset.Status.BUNLDE_RELEASED)
			{
				return ElementResult.RELEASED;
			}
			return ElementResult.LOADING;
		}
		
		/// <summary>
		/// Unlike CheckMesh, a released texture bundle falls through to LOADING, so the element
		/// simply stays queued.
		/// </summary>
		private ElementResult CheckTexture(AvatarTexture texture)
		{
			if(texture == null)
			{
				return ElementResult.FAILED;
			}
			if(texture.status == BaseAsset.Status.WWW_FAILED)
			{
				HNDebug.Log("Error: WWW failed for element: " + texture.name);
				return ElementResult.FAILED;
			}
			else if(texture.status == BaseAsset.Status.BUNDLE_LOADED)
			{
				return ElementResult.READY;
			}
			
			return ElementResult.LOADING;
		}
		
		/// <summary>
		/// Generates a renderer for a ready mesh and records it under the mesh's category. If the
		/// category already has a renderer, the new one inherits the old materials so existing
		/// textures survive, and the old renderer is then destroyed. Otherwise, a new top, bottom
		/// or dress mesh gets its second, skin, material shared from the other body mesh or built
		/// from the head texture.
		/// </summary>
		private void ApplyMesh(AvatarMesh mesh)
		{
			// The same mesh name is already shown in this category, so there is nothing to do.
			if(currentRenderers.ContainsKey(mesh.categoryName) && categoryRenderers[mesh.categoryName].name == mesh.name)
			{
				return;
			}
			
			Renderer rd = null;

			// Hair that arrives while a hat is worn is generated directly as its secondary mesh
			// when the hat asks for cut hair.
			if(mesh.categoryName == "hair" && currentRenderers.ContainsKey("hat"))
			{
				bool needCutHairByHat = HatElementNeedsCutHair(currentRenderers["hat"].name);
				rd = GenerateMesh(mesh, needCutHairByHat);
			}
			else
			{
				rd = GenerateMesh(mesh, false);
			}
			
			
			
			if(mesh.categoryName == "hat" && currentRenderers.ContainsKey("hair"))
			{
				Renderer hairRd = currentRenderers["hair"];
	
				bool hatNeedCutHair = HatElementNeedsCutHair(mesh.name);
				bool hairIsUsingCutMesh =	HairIsUsingCutMesh(hairRd);

				// XOR switches only when the hat's need and the hair's current state differ. For
				// example, need true and uncut hair gives true, so the hair is regenerated as the
				// cut mesh; equal values leave it alone.
				if( hatNeedCutHair ^ hairIsUsingCutMesh)
				{
					SwitchHairMeshForAvatar(hatNeedCutHair);
					
				}
			}
			
			if(currentRenderers.ContainsKey(mesh.categoryName))
			{
				Material[] newMats = rd.materials;
				Material[] originalMats = currentRenderers[mesh.categoryName].materials;
				HNDebug.Log(string.Format( "new mesh materials num : {0}\told mesh materials num : {1}",newMats.Length,originalMats.Length ));
				// Materials are carried over by comparing counts, and equal counts reuse the whole
				// old array. Example: old has 2 materials and new has 1, so new[0] takes old[1]
				// and old[0] is destroyed. Old has 1 and new has 2, so new[0] takes old[0] and
				// new[1] gets the head texture.
				if(newMats.Length == originalMats.Length)
				{
					rd.materials = originalMats;
				}
				else if(newMats.Length < originalMats.Length)
				{
					// preset limit category item will not have multi materials
					if(newMats.Length!=1)
					{
						HNDebug.LogError(string.Format("{0}  has wrong materials nubmer : {1}",mesh.name,newMats.Length));
					}
					else
					{
						newMats[0] = originalMats[1];
						rd.materials = newMats;
						// old[0] is no longer used by any renderer, while old[1] lives on in the
						// new renderer.
						GameObject.Destroy(originalMats[0]);
					}
				}
				else
				{
					// preset limit body item will not have more than 2 materials
					if(originalMats.Length!= 1)
					{
						HNDebug.LogError(string.Format("{0}  has wrong materials nubmer : {1}",currentRenderers[mesh.categoryName].name,originalMats.Length));
					}
					else 
					{
						newMats[0] = originalMats[0];
						
						

						if(currentElements.ContainsKey("head"))
						{
							// ConfigMaterial returns null when the slot's shader already suits the
							// head texture. In that case the existing material is kept and only
							// its texture is set.
							Material new_headMat = ConfigMaterial(newMats[1].shader.name,"head");
							if(null!=new_headMat)
							{
								newMats[1] = new_headMat;
							}
							newMats[1].SetTexture(AvatarTextureConfig.textureRefName["head"],currentElements["head"].texture.texture);
						}
						
						rd.materials = newMats;
					}
				}

				// switchHair is false because the category is being replaced, not removed, and the
				// hat/hair state was settled above. This also drops the category's element and its
				// reference; the texture queued with the new element re-adds them in ApplyTexture.
				DestroyCategory(mesh.categoryName,false);
				
			}
			else if(currentElements.ContainsKey("head"))
			{
				if("bottom" == mesh.categoryName || "top" == mesh.categoryName)
				{
					
					// Only meshes with a second material slot get skin handling. Sharing the other
					// body mesh's slot-1 material makes both meshes use one material instance.
					if(rd.materials.Length > 1)
					{
						if(categoryRenderers.ContainsKey("dress") && categoryRenderers["dress"].materials.Length>1 )
						{
							// Reuse the material of the other body mesh for consistent skin color
							Material[] mats = rd.materials;
							mats[1] = categoryRenderers["dress"].materials[1];
							rd.materials = mats;
						}
						else
						{
							Material[] mats = rd.materials;
							Material new_headMat = ConfigMaterial(mats[1].shader.name,"head");
							if(null!=new_headMat)
							{
								mats[1] = new_headMat;
							}
							mats[1].SetTexture(AvatarTextureConfig.textureRefName["head"],currentElements["head"].texture.texture);
							rd.materials = mats;
						}
					}
				}
				
				else if("dress" == mesh.categoryName)
				{
					
					if(rd.materials.Length > 1)
					{
						if(categoryRenderers.ContainsKey("top") && categoryRenderers["top"].materials.Length>1 )
						{
							// Reuse the material of the other body mesh for consistent skin color
							Material[] mats = rd.materials;
							mats[1] = categoryRenderers["top"].materials[1];
							rd.materials = mats;
						}
						else
						{
							Material[] mats = rd.materials;
							Material new_headMat = ConfigMaterial(mats[1].shader.name,"head");
							if(null!=new_headMat)
							{
								mats[1] = new_headMat;
							}
							mats[1].SetTexture(AvatarTextureConfig.textureRefName["head"],currentElements["head"].texture.texture);
							rd.materials = mats;
						}
					}
				}
			}
			
			// Dictionary.Add throws on an existing key. In the replacement branch, the
			// DestroyCategory call above has already removed it.
			currentRenderers.Add(mesh.categoryName,rd);
			AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.Mesh, rd.name);
			
		}
		
		/// <summary>
		/// textureApplyInfo maps a texture category to the mesh categories it paints, each with a
		/// 1-based material slot. A slot number of 2 writes into materials[1].
		/// </summary>
		private void ApplyTexture(AvatarElement element)
		{
			string categoryName = element.texture.categoryName;
			
			if(!AvatarTextureConfig.textureApplyInfo.ContainsKey(categoryName))
			{
				HNDebug.LogError(element.texture.name + " apply error :  No textureApplyInfo exsits");
				return ;
			}
			
			Dictionary<string, int> partApplied = AvatarTextureConfig.textureApplyInfo[categoryName];
			foreach(string meshCategory in partApplied.Keys)
			{
				
				if(currentRenderers.ContainsKey(meshCategory))
				{
					int partNumber = partApplied[meshCategory];
					
					Renderer currentRenderer = currentRenderers[meshCategory];
					// Because slots are 1-based, a renderer with 1 material accepts slot 1 but is
					// skipped for slot 2.
					if(currentRenderer.materials.Length < partNumber)
					{
						continue;
					}
					Material[] newMats = currentRenderer.materials;
					Material original_mat = ConfigMaterial(newMats[partNumber-1].shader.name,categoryName);
					if(null!=original_mat)
					{
						newMats[partNumber-1]= original_mat;
					}
					newMats[partNumber-1].SetTexture(AvatarTextureConfig.textureRefName[categoryName],element.texture.texture);
					// Only _MainTex textures get tints and the cube map reset. Tints are set only
					// when the element has a colorPreset and come from the store entry for the
					// element name, with grey and pure red, green and blue as the fallback.
					if("_MainTex" == AvatarTextureConfig.textureRefName[categoryName])
					{
						if(null!=element.colorPreset)
						{
                            StoreClothsColor clothesColor = UserContext.storeInfo.getClothColor(element.name);
                            if (clothesColor != null)
                            {
                                newMats[partNumber - 1].SetColor("_Color", clothesColor.mainColor);
                                newMats[partNumber - 1].SetColor("_MaskedTintR", clothesColor.MaskR);
                                newMats[partNumber - 1].SetColor("_MaskedTintG", clothesColor.MaskG);
                                newMats[partNumber - 1].SetColor("_MaskedTintB", clothesColor.MaskB);
                            }
                            else
                            {
                                HNDebug.Log(string.Format("{0} no color infomation founded", element.name));
                                newMats[partNumber - 1].SetColor("_Color", Color.grey);
                                newMats[partNumber - 1].SetColor("_MaskedTintR", Color.red);
                                newMats[partNumber - 1].SetColor("_MaskedTintG", Color.green);
                                newMats[partNumber - 1].SetColor("_MaskedTintB", Color.blue);
                            }
						}
						// Passing null applies the manager's default cube map, not this
						// controller's cubeMap field.
						ModifyCubeMap(newMats[partNumber - 1],null);
					}
					// A two-material glasses renderer ends with slot 1 pointing at the same
					// material as slot 0.
					if("glasses" == categoryName && currentRenderer.materials.Length==2)
					{
						newMats[1] = newMats[0];
					}
					// Renderer.materials returns a copy of the array, so the edits above only take
					// effect when it is assigned back.
					currentRenderer.materials = newMats;
				}
				
			}
			
			// Switching the category to a new element drops the old element's reference before
			// adding the new one. Re-applying the same element nets to zero.
			if(currentElements.ContainsKey(categoryName))
			{
				AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Element, currentElements[categoryName].texture.name);
				currentElements[categoryName] = element;
			}
			else
			{
				currentElements.Add(categoryName,element);
			}
			AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.Element, element.texture.name);

			if(null!=onCategoryGenerated && currentRenderers.ContainsKey(categoryName))
			{
				onCategoryGenerated(categoryName,element.name,currentRenderers[categoryName].gameObject);
			}
			
		}
		
		/// <summary>
		/// Sets the cube map only on materials whose shader is in the _ToonShade shader set. With
		/// no cube map set, it first stores the manager's default in the field.
		/// </summary>
		private void ReplaceCubeMap()
		{
			if(null == categoryRenderers)
			{
				return ;
			}
			
			if(null == cubeMap)
			{
				cubeMap = AvatarAssetManager.Instance.defaultCubeMap;
			}
			
			foreach(Renderer rd in currentRenderers.Values)
			{
				foreach(Material material in rd.materials)
				{
					if(AvatarTextureConfig.availableShaders["_ToonShade"].Contains(material.shader.name))
					{
						ModifyCubeMap(material, cubeMap);
					}
				}
			
			}
		}
		
		private void ModifyCubeMap(Material material,Cubemap cm = null)
		{
			if(material == null)
			{
				return ;
			}
			if(cm==null)
			{
				material.SetTexture("_ToonShade",AvatarAssetManager.Instance.defaultCubeMap);
			}
			else
			{
				material.SetTexture("_ToonShade",cm);
			}
			
		}
		
		/// <summary>
		/// Returns a new material only when the current shader is not in the set allowed for the
		/// category's texture property. It uses the first shader the set enumerates and the current
		/// mainColor. A null result tells callers to keep the current material.
		/// </summary>
		private Material ConfigMaterial(string currentShader, string category)
		{
			string refName = AvatarTextureConfig.textureRefName[category];
			HashSet<string> avaliableShaders = AvatarTextureConfig.availableShaders[refName];
			Material newMaterial = null;
			if(!avaliableShaders.Contains(currentShader))
			{
				newMaterial = new Material(Shader.Find(avaliableShaders.First()));
				newMaterial.color = mainColor;
			}
			return newMaterial;
		}
		
		
		/// <summary>
		/// Takes a renderer from the mesh: the secondary one when asked for and available, else the
		/// primary. It names the renderer after the mesh and puts it on the avatar's layer. Skinned
		/// renderers are parented here with an identity local transform and rebound to this
		/// avatar's bones by name. Other renderers keep their local pose but move under the hair or
		/// head bone.
		/// </summary>
		private Renderer GenerateMesh(AvatarMesh mesh, bool needSecondary)
		{
			Renderer rd;
			bool secondary = false;
			if(needSecondary && mesh.hasSecondaryMesh)
			{
				rd = mesh.fetchSecondaryRenderer();
				secondary = true;
				Mesh _mesh = null;
				if(rd.GetType() == typeof(SkinnedMeshRenderer))
				{
					_mesh = ((SkinnedMeshRenderer)rd).sharedMesh;
				}
				else
				{
					_mesh = rd.gameObject.GetComponent<MeshFilter>().sharedMesh;
				}
				// HairIsUsingCutMesh tests this same _cut ending, and checking it first keeps the
				// shared mesh's name from being extended twice.
				if(null != _mesh && !_mesh.name.EndsWith("_cut"))
				{
					_mesh.name = Misc.Join("_", new string[] {_mesh.name,"cut"});
				}
							
			}
			else
			{
				rd = mesh.fetchRenderer();
			}
			
			rd.gameObject.name = mesh.name;
			rd.gameObject.layer = objectRef.layer;
			Transform rdTransform = rd.transform;
	
			Vector3 source_position = rdTransform.localPosition;
			Quaternion source_rotation = rdTransform.localRotation;
			Vector3 source_localScale = rdTransform.localScale;
			if(rd.GetType() == typeof(SkinnedMeshRenderer))
			{
				rdTransform.parent = transformRef;	// Set the parent to AvatarDressing
				
				// Cancel out the transforms (local space becomes object space)
				rdTransform.localPosition = Vector3.zero;
				rdTransform.localRotation = Quaternion.identity;
				rdTransform.localScale = Vector3.one;
				
				List<Transform> bonesTransformsList = new List<Transform>();
				string[] boneNames = secondary ? mesh.SecondaryBoneNames : mesh.BoneNames;
				
				// Bone names missing from the cache are skipped, so the bound array can be shorter
				// than the mesh's list.
				foreach(string boneName in boneNames)
				{
					if(bones.ContainsKey(boneName))
					{
						bonesTransformsList.Add(bones[boneName]);
					}
				}
				
				((SkinnedMeshRenderer)rd).bones = bonesTransformsList.ToArray();
				
				Bounds localBounds = ((SkinnedMeshRenderer)rd).localBounds;
				// The bounds are replaced with the shared avatar values, so culling uses the same
				// box for every skinned piece.
				localBounds.center = GameUtils.AVATAR_LOCALBOUNDS_CENTER;
				localBounds.size = GameUtils.AVATAR_LOCALBOUNDS_SIZE;
				((SkinnedMeshRenderer)rd).localBounds = localBounds;
				foreach(Transform childT in rd.gameObject.transform)
				{
					GameObject.Destroy(childT.gameObject);
				}
			}
			else
			{
				// Set the parent to the hair
				if(mesh.name.Contains("hat"))
				{
					// name here is this GameObject's name, the gender key. A hat mesh goes under
					// the hair bone, glasses or hair go under the head bone, and any other rigid
					// mesh keeps its current parent.
					rdTransform.parent = transformRef.Find(HairTransformPaths[name]);
				}
				// Set the parent to the head
				else if(mesh.name.Contains("glasses") || mesh.name.Contains("hair"))
				{
					rdTransform.parent = transformRef.Find(HeadTransformPaths[name]);
				}
				rdTransform.localPosition = source_position;
				rdTransform.localScale = source_localScale;
				rdTransform.localRotation = source_rotation;
				
			}
			
			return rd;
		}

		/// <summary>
		/// Indexes every transform under the avatar by name. When names repeat, the first one
		/// returned by GetComponentsInChildren wins.
		/// </summary>
		protected override void CacheReferences()
		{
			base.CacheReferences();
  
			bones = new Dictionary<string, Transform>();
			Transform[] possibleBones = objectRef.GetComponentsInChildren<Transform>();

			foreach(Transform t in possibleBones)
			{
				if(!bones.ContainsKey(t.name))
				{
					bones.Add(t.name, t);
				}
			}
		}
		
		/// <summary>
		/// Returns the category's renderer to its pool and drops one mesh reference, then removes
		/// its element and that reference. Removing a hat restores uncut hair unless switchHair is
		/// false, as ApplyMesh passes when it is only replacing.
		/// </summary>
		public void DestroyCategory(string categoryName, bool switchHair = true)
		{
			if(currentRenderers.ContainsKey(categoryName))
			{
				Renderer rd = currentRenderers[categoryName];
				string meshName = rd.name;
				currentRenderers.Remove(categoryName);
				AvatarMesh avatarMesh = AvatarAssetManager.Instance.FetchAvatarMesh(meshName);
	
				UnspawnAvatarMesh(avatarMesh,rd);
				AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Mesh, meshName);
				
				
			}
			if(currentElements.ContainsKey(categoryName))
			{
				string elementName = currentElements[categoryName].texture.name;
				currentElements.Remove(categoryName);
				AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Element, elementName);
			}

			if(switchHair && categoryName == "hat" &&  categoryRenderers.ContainsKey("hair") && HairIsUsingCutMesh(categoryRenderers["hair"]))
			{
					SwitchHairMeshForAvatar(false);
			}
			
		}
		
		/// <summary>
		/// A renderer that is not in the main pool's set is unspawned into the secondary pool.
		/// </summary>
		private static void UnspawnAvatarMesh(AvatarMesh avatarMesh, Renderer rd)
		{
			if(avatarMesh!=null)
			{
				if(avatarMesh.meshPool.all.Contains(rd.gameObject))
				{
					avatarMesh.meshPool.Unspawn(rd.gameObject);
				}
				else
				{
					avatarMesh.secondaryMeshPool.Unspawn(rd.gameObject);
				}
			}

		}
		

		/// <summary>
		/// Regenerates the hair from the same AvatarMesh in the other variant, keeps its material
		/// and retints it with mainColor.
		/// </summary>
		private void SwitchHairMeshForAvatar(bool toSecondary)
		{
			if(!currentRenderers.ContainsKey("hair"))
			{
				return ;
			}
			Renderer hairRd = currentRenderers["hair"];

			Renderer newRenderer = SwitchRealMesh(hairRd ,toSecondary);
			newRenderer.material.color = mainColor;
			
			currentRenderers["hair"] = newRenderer;
		}
	
		/// <summary>
		/// Finds the AvatarMesh by the renderer's name, which GenerateMesh set to the mesh name.
		/// The old renderer is unspawned only after its material has been handed to the new one.
		/// </summary>
		public Renderer SwitchRealMesh(Renderer rd , bool toSecondary)
		{
			AvatarMesh avatarMesh = AvatarAssetManager.Instance.FetchAvatarMesh(rd.name);
			
			Renderer newRenderer = GenerateMesh(avatarMesh,toSecondary);

			newRenderer.material = rd.material;
			UnspawnAvatarMesh(avatarMesh,rd);

			return newRenderer;
		}
		
		/// <summary>
		/// Cut state is read from the shared mesh's name, which GenerateMesh marks when it takes a
		/// secondary renderer.
		/// </summary>
		public static bool HairIsUsingCutMesh(Renderer hairRd)
		{

			Mesh hairMesh;
			if(hairRd is SkinnedMeshRenderer)
			{
				hairMesh = ((SkinnedMeshRenderer)hairRd).sharedMesh;
			}
			else
			{
				hairMesh = hairRd.gameObject.GetComponent<MeshFilter>().sharedMesh;
			}

			return  hairMesh.name.EndsWith("_cut");
		}

		/// <summary>
		/// Returns true for any name, so every hat asks for cut hair, and the cut mesh is used when
		/// the hair mesh has a secondary one.
		/// </summary>
		private static bool HatElementNeedsCutHair(string meshName)
		{
			return true;
		}

		#region public getters
		/// <summary>
		/// True while either queue holds work, including items whose loading has not finished.
		/// </summary>
		public bool IsGenerating
		{
			get
			{
				return meshsQueue.Count > 0 || texturesQueue.Count > 0;
			}
		}
		
		/// <summary>
		/// Exposes the live dictionary itself, not a copy, and the private setter ignores its
		/// value.
		/// </summary>
		public Dictionary<string,Renderer> categoryRenderers
		{
			get
			{
				return currentRenderers;
			}
			private set
			{
				
			}
		}
		
		/// <summary>
		/// Builds a category-to-element-name table in the same shape Reset accepts, so passing it
		/// back restores this dressing.
		/// </summary>
		public Hashtable CurrentDressingTable()
		{
			Hashtable resultTable = new Hashtable();
			foreach(KeyValuePair<string, AvatarElement> avatarElementInfo in currentElements)
			{
				resultTable.Add(avatarElementInfo.Key,avatarElementInfo.Value.name);
			}
			return resultTable;
		}
		#endregion
}
