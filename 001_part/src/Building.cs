/*
 * Creates, lays out and drives one city building. AddBuilding instantiates the prefab under the
 * city and assigns the server state. It then loads the base, roof and floor textures, tints them
 * from the building id, and places the building to the left of the others on its layer. Start
 * builds the box collider from the loaded sizes, applies the layer fade, and starts a one-second
 * timer that counts Time_left down and asks the server for fresh state at zero. A new state whose
 * slug differs or whose floor list grew schedules Rebuild, which swaps this object for a new
 * instance. Taps dispatch on the current state to collect, build, upgrade, take over or speed up;
 * each sends a socket message and records which dialog id the city should reopen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Building : MonoBehaviour {

	/// <summary>
	/// Set just before SpeedUp is called, from the state that led to it ("building", "taking",
	/// "upgrading" or "producing").
	/// </summary>
	string speedUpName = string.Empty;
	
	/// <summary>
	/// Horizontal gap added after each existing building's width when AddBuilding packs buildings
	/// along a layer.
	/// </summary>
	public static float BUILDING_OFFSET = 0.05f;
	/// <summary>
	/// Local z step per layer: a building on layer n sits at z = n * -6, so layer 2 is at z -12.
	/// </summary>
	public static float BUILDING_LAYER_OFFSET = -6f;
	
	// Everything should be visually lighter when above the camera level and
	public static Color BUILDING_WHITE_FADE = new Color(0.02f, 0.02f, 0.06f);
	
	// everything should be visually darker when below the camera level
	public static Color BUILDING_BLACK_FADE = Color.black;
	
	// Tints of the highlight colors:
	public static Color BUILDING_CREDS_COLOR = new Color(167f/256f, 29f/256f, 255f/256f, 0.5f);
	public static Color BUILDING_PRODUCTS_COLOR = new Color(248f/256f, 255f/256f, 12f/256f, 0.5f);
	public static Color BUILDING_FOLLOWERS_COLOR = new Color(214f/256f, 19f/256f, 0f/256f, 0.5f);
	
	// Time delay for pulsing of the highlight color
	const float updateTime = 0.1f;	
	
	// Buildings can have tints
	public Color Tint = Color.white;
	public Color TintSecondary = Color.white;

	/// <summary>
	/// Not set or read anywhere in this class.
	/// </summary>
	CollectionReportController collectReportDialog = null;
	/// <summary>
	/// These two report fields are copied onto the replacement instance in Rebuild, so they survive
	/// a rebuild.
	/// </summary>
	public bool 	bShowInExpansionReport = false;
	public CITYBUILDING_STATE bStateShowInExpansionReport = CITYBUILDING_STATE.NONE; // default
	/// <summary>
	/// Assigned only by AddBuilding, before the state setter runs; the setter, UpdateLayerVisual
	/// and every action method dereference it.
	/// </summary>
	CityScene city;
	/// <summary>
	/// Filled once by InitTints on the first AddBuilding call (while the list is still empty);
	/// GetRandomTint indexes into it.
	/// </summary>
	static List<Color> tints = new List<Color>();
	private static void InitTints() {
		tints.Add(new Color(1f,1f,1f));
		tints.Add(new Color(0.5f,0.5f,0.5f));
		tints.Add(new Color(196f/256f, 97f/256f, 94f/256f));
		tints.Add(new Color(255f/256f, 182f/256f, 117f/256f));
		tints.Add(new Color(180f/256f, 199f/256f, 255f/256f));
		tints.Add(new Color(215f/256f, 140f/256f, 216f/256f));
		tints.Add(new Color(255f/256f, 201f/256f, 130f/256f));
		tints.Add(new Color(255f/256f, 176f/256f, 103f/256f));
		tints.Add(new Color(168f/256f, 217f/256f, 255f/256f));
	}
	
	/// <summary>
	/// Values are single bits so that groups can be OR-ed into a mask and tested with &amp; in
	/// GetRequirementGroup; UNKNOWN is handled as a separate case there.
	/// </summary>
	public enum CityRequirementGroup {
		CITYREQUIREMENTGROUP_01 = 1,
		CITYREQUIREMENTGROUP_02 = 2,
		CITYREQUIREMENTGROUP_03 = 4,
		CITYREQUIREMENTGROUP_UNKNOWN = 8
	};
	
	static Dictionary<string, CityRequirementGroup> RequirementToGroupDict = null;
	/// <summary>
	/// Reseeds Unity's global generator with the id, so the same id always yields the same tint.
	/// Any later Random call continues from that seed: in AddBuilding, the roof-script choice after
	/// the second call is therefore fixed per building too. Ids outside int range keep only their
	/// low 32 bits in the cast.
	/// </summary>
	static Color GetRandomTint(long building_id) {
		UnityEngine.Random.seed = (int)building_id;
		return tints[UnityEngine.Random.Range(0,tints.Count)];
	}
	string rebuildSlug;
	CityBuildingState _state;
	/// <summary>
	/// Every assignment restarts the one-second BuildingTimer. The first assignment (when _state is
	/// still null) only stores the value. Later ones compare against the old state: a new slug or a
	/// longer floor list plays the ping, schedules Rebuild one second later, clears the reopen id
	/// and closes any open dialog. A null value is only tolerated on the first assignment.
	/// </summary>
	public CityBuildingState state {
		get {
			return this._state;
		}
		set {
			this.StartTimer();
			if(this._state != null) {
				if(this._state.Slug != value.Slug) {
					rebuildSlug = value.Slug;
					this.VisualPing();
					this.CancelInvoke("Rebuild");
					this.Invoke("Rebuild", 1f);
					city.ReopenDialogId = -1;
					if(AlertDialogModule.CurrentDialog != null) {
						AlertDialogModule.CurrentDialog.PopOff();
					}
				}
				if(this._state.Floors_slugs.Count < value.Floors_slugs.Count) {
					rebuildSlug = value.Slug;
					this.VisualPing();
					this.CancelInvoke("Rebuild");
					this.Invoke("Rebuild", 1f);
					city.ReopenDialogId = -1;
					if(AlertDialogModule.CurrentDialog != null) {
						AlertDialogModule.CurrentDialog.PopOff();
					}
				}
			}
			// Stored after the comparisons, so the checks above still see the old state, while
			// Rebuild, when it runs one second later, sees the new one.
			this._state = value;
		}
	} 
	
	/// <summary>
	/// -1 means "not computed yet". The first read of Width calls CalculateBuildingWidth and caches
	/// the result, so later texture changes do not change it. AddBuilding reads Width after
	/// InitTextures, so the cached value reflects the base texture.
	/// </summary>
	float _Width = -1f;
	public float Width {
		get {
			if(_Width == -1f) {
				_Width = CalculateBuildingWidth();
			}
			return _Width;
		}
	}
	
	/// <summary>
	/// Replaces any existing collider with a box sized to the visible building. Height defaults to
	/// 5. It becomes the base texture height / 100 when there is one, and spans from the base's y
	/// to the top of the roof texture when the roof is textured. For example, base at y 0 and roof
	/// at y 3 with a 200-pixel roof gives height 5 and center y 2.5. Width comes from _Width, which
	/// the Width getter already filled in AddBuilding.
	/// </summary>
	void InitCollider() {
		if(this.collider != null) {
			GameObject.Destroy(this.collider);
		}
		BoxCollider boxcol = gameObject.AddComponent<BoxCollider>();
		float height = 5f;
		
		if(BuildingBase != null) {
			if(BuildingBase.renderer.material.mainTexture != null) {
				height = BuildingBase.renderer.material.mainTexture.height/100f;
			}
		} 
		if(BuildingRoof != null && BuildingBase.renderer != null &&
		   BuildingRoof.renderer.material != null && BuildingRoof.renderer.material.mainTexture != null) {
			height = BuildingRoof.transform.position.y - BuildingBase.transform.position.y + 
				BuildingRoof.renderer.material.mainTexture.height/100f;
		}
		boxcol.size = new Vector3(_Width, height, 1);
		// The center is measured from this object's origin, so the box's bottom edge lines up with
		// BuildingBase's y position.
		boxcol.center = new Vector3(0f, (BuildingBase.transform.position.y - transform.position.y) 
			+ height/2f, 0f);
	}

	public GameObject BuildingRoof;
	public GameObject BuildingBase;
	public GameObject Highlight;
	/// <summary>
	/// Loads textures from Resources by slug and sizes each quad at one world unit per 100 texels.
	/// The highlight only gets the base width. A missing texture leaves that quad at unit scale
	/// instead of failing.
	/// </summary>
	void InitTextures() {
		// Slugs starting with "unique_" use a single whole-building texture: the roof is hidden
		// and the method returns before any base_/roof_ lookup.
		if(state.Slug.StartsWith("unique_")) {
			BuildingRoof.SetActive(false);
			Texture2D texture = Resources.Load("City/Buildings/"+state.Slug) as Texture2D;
			if(texture != null) {
				BuildingBase.renderer.material.mainTexture = texture;
				BuildingBase.renderer.material.SetTexture("_Mask", Resources.Load("City/Buildings/"+state.Slug+"_mask") as Texture2D);
				BuildingBase.transform.localScale = new Vector3(texture.width/100f, texture.height/100f, 1);
				Highlight.transform.localScale = new Vector3(texture.width/100f, 1, 1);
			}
			else {
				BuildingBase.transform.localScale = new Vector3(1f,1f,1f);
			}
			return;
		}
		Texture2D tex2 = Resources.Load("City/Buildings/base_"+state.Slug) as Texture2D;
		if(tex2 != null) {
			BuildingBase.renderer.material.mainTexture = tex2;
			BuildingBase.renderer.material.SetTexture("_Mask", Resources.Load("City/Buildings/base_"+state.Slug+"_mask") as Texture2D);
			BuildingBase.transform.localScale = new Vector3(tex2.width/100f, tex2.height/100f, 1);
			Highlight.transform.localScale = new Vector3(tex2.width/100f, 1, 1);
		}
		else {
			BuildingBase.transform.localScale = new Vector3(1f,1f,1f);
		}
		
		Texture2D tex3 = Resources.Load("City/Buildings/roof_"+state.Slug) as Texture2D;
		if(tex3 != null) {
			BuildingRoof.renderer.material.mainTexture = tex3;
			BuildingRoof.renderer.material.SetTexture("_Mask", Resources.Load("City/Buildings/roof_"+state.Slug+"_mask") as Texture2D);
			BuildingRoof.transform.localScale = new Vector3(tex3.width/100f, tex3.height/100f, 1);
			// The roof is stacked on top of the base only when a base texture exists. AddFloor
			// later pushes it up further by each floor's height.
			if(tex2 != null) {
				BuildingRoof.transform.localPosition = BuildingBase.transform.localPosition + 
					Vector3.up*(tex2.height/100f);
			}
		}
		else {
			BuildingRoof.transform.localScale = new Vector3(1f,1f,1f);
		}
		
	}
	
	// Use this for initialization
	void Start () {
		// Runs after AddBuilding has set state and textures, so the collider and layer fade see
		// the final sizes. The zero time makes the fade apply at once.
		this.InitCollider();
		this.UpdateLayerVisual(0);
		// StartTimer cancels the invoke already started by the state setter, so the timer never
		// runs twice.
		this.StartTimer();
	}
	
	void StartTimer() {
		this.CancelInvoke("BuildingTimer");
		this.InvokeRepeating("BuildingTimer", 1f,1f);
	}
	public int Layer {
		get {
			return state.Layer;
		}
	}
	float currentRatio;
	
	float DefaultBlendRatio {
		get {
			return 0;
		}
	}
	
	/// <summary>
	/// Only buildings on the camera's current layer keep an enabled collider and can be tapped. The
	/// fade ratio is |offset| / 4 for layers above and |offset| / 0.5 for layers below, capped at
	/// 0.83. For example, two layers up gives 0.5, one layer down gives 2, clamped to 0.83, and the
	/// same layer gives 0. The tween starts only when the target differs from currentRatio. The
	/// highlight is refreshed in every case.
	/// </summary>
	public void UpdateLayerVisual(float time) {
		int relativeOffset = Layer - city.Layer;

		this.gameObject.collider.enabled = (relativeOffset == 0);
		
		float blendRatio = Mathf.Min(DefaultBlendRatio + Mathf.Clamp(Mathf.Abs(relativeOffset)/(relativeOffset >= 0 ? 4f : 0.5f),0,0.83f),1);
		if(blendRatio != currentRatio) {
			SetBlendColor();
			// Stops any running tween on this object before starting a new one, so two fades never
			// fight over the blend value.
			iTween.Stop(this.gameObject);
			transform.localScale = Vector3.one;
			iTween.ValueTo(this.gameObject, iTween.Hash("from", currentRatio, "to", blendRatio, "time", time, 
		                                       "easetype", iTween.EaseType.easeOutQuint,
		                                       "onupdate","ChangeBlendRatio"));
		}
		ResetHighlightColor();
	}
	
	/// <summary>
	/// Same layer keeps white, layers above fade toward BUILDING_WHITE_FADE and layers below toward
	/// black. The highlight renderer is skipped so its resource color stays as set.
	/// </summary>
	void SetBlendColor() {
		int relativeOffset = Layer - city.Layer;
		
		Color blendColor = Color.white;
		if (relativeOffset != 0) {
			if (relativeOffset > 0) {
				blendColor = BUILDING_WHITE_FADE;
			}
			else {
				blendColor = BUILDING_BLACK_FADE;
			}
		}
		
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			if(r.gameObject != Highlight) {
				r.material.SetColor("_BlendColor", blendColor);
			}
		}
	}

	/// <summary>
	/// Called by iTween on every update of the ValueTo. Storing currentRatio lets the next fade
	/// start from wherever this one stopped.
	/// </summary>
	void ChangeBlendRatio(float ratio) {
		currentRatio = ratio;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			if(r.gameObject != Highlight) {
				r.material.SetFloat("_Blend", ratio);
			}
		}
	}
	
	
	/// <summary>
	/// Falls back to 1 when the base has no renderer, material or texture, matching InitTextures'
	/// unit scale for a missing base texture.
	/// </summary>
	float CalculateBuildingWidth() {
		if(this.BuildingBase.renderer == null) { 
			return 1f;
		}
		if(this.BuildingBase.renderer.material == null) { 
			return 1f;
		}
		if(this.BuildingBase.renderer.material.mainTexture == null) { 
			return 1f;
		}
		return this.BuildingBase.renderer.material.mainTexture.width / 100f;		
		
	}
	/// <summary>
	/// The order of steps matters. InitTextures runs before reading Width, because the width comes
	/// from the base texture. AddFloor runs after InitTextures, because it reads the roof position.
	/// The building joins city.buildings only after the packing loop, so its own width is not
	/// subtracted twice.
	/// </summary>
	public static void AddBuilding(CityScene city, CityBuildingState cbs) {
		if(tints.Count == 0) {
			InitTints();
		}
		GameObject inst = GameObject.Instantiate(Resources.Load("City/buildingPrefab")) as GameObject;
		inst.name = cbs.Slug;
		inst.transform.parent = city.buildingBase;
		// Sets the world x rotation to the negative of the parent's x rotation and keeps the y and
		// z angles.
		inst.transform.eulerAngles = new Vector3(-inst.transform.parent.eulerAngles.x, inst.transform.eulerAngles.y, inst.transform.eulerAngles.z);
		float xpos = city.GetXLayerOffset(cbs.Layer);

		// Buildings are packed right to left from the layer's start offset. With offset 0 and
		// existing widths 2 and 3, xpos becomes -(2 + 0.05) - (3 + 0.05) = -5.1. Subtracting half
		// of a new width of 4 then puts its center at -7.1.
		foreach (Building b in city.buildings) {
			if(b.Layer == cbs.Layer) {
				xpos -= b.Width + BUILDING_OFFSET;
			}
		}
		
		Building inst_building = inst.GetComponent<Building>();
		inst_building.city = city;
		inst_building.state = cbs;
		inst_building.InitTextures();
		
		city.buildings.Add(inst_building);
		
		xpos -= inst_building.Width / 2f;
		inst.transform.localPosition = new Vector3(xpos, 0, cbs.Layer * BUILDING_LAYER_OFFSET);
		foreach (string floorSlug in cbs.Floors_slugs) {
			inst_building.AddFloor(floorSlug);
		}
		// The two tints use the ids n and 2n. For id 0 both calls seed the same value and give the
		// same color.
		inst_building.Tint = GetRandomTint(cbs.Building_id);
		inst_building.TintSecondary = GetRandomTint(cbs.Building_id*2);
		// Overwrites the tint on every child except objects named "roof" and the highlight. This
		// also covers the floors, which got the default white tint when AddFloor ran earlier.
		foreach (Renderer r in inst.GetComponentsInChildren<Renderer>()) {
			if(r.gameObject.name != "roof" && r.gameObject != inst_building.Highlight) {
				r.material.SetColor("_TintColor", inst_building.Tint);
				r.material.SetColor("_TintColorOther", inst_building.TintSecondary);
			}
		}
		if(UnityEngine.Random.Range(0,100) < 50) {
			inst_building.BuildingRoof.AddComponent<BuildingColorRotateRoofScript>();
		}
		else {
			inst_building.BuildingRoof.AddComponent<BuildingFlickingRoofScript>();
		}
		inst_building.BuildingBase.AddComponent<BuildingWindowScript>();
		
		inst_building.ResetHighlightColor();
	}
	
	/// <summary>
	/// Each floor takes the roof's current local y, and the roof is then raised by the floor's
	/// height, so repeated calls stack floors upward in list order. The floor texture must exist:
	/// its size is read with no fallback.
	/// </summary>
	public void AddFloor(string slug) {
		GameObject floor = GameObject.Instantiate(Resources.Load("City/floor_prefab")) as GameObject;
		floor.transform.parent = this.transform;
		Texture2D tex = Resources.Load("City/Buildings/"+slug) as Texture2D;
		float ypos = this.BuildingRoof.transform.localPosition.y;
		floor.transform.localPosition = new Vector3(0, ypos, 0);
		floor.transform.localScale = new Vector3(tex.width/100f, tex.height/100f, 1);
		this.BuildingRoof.transform.localPosition = new Vector3(this.BuildingRoof.transform.localPosition.x, 
		                                                        ypos + tex.height/100f,
		                                                        this.BuildingRoof.transform.localPosition.z);
		floor.renderer.material.mainTexture = tex;
		floor.renderer.material.SetTexture("_Mask", Resources.Load("City/Buildings/"+slug+"_mask") as Texture2D);
		floor.renderer.material.SetColor("_TintColor", Tint);
		floor.renderer.material.SetColor("_TintColorOther", TintSecondary);
		
		floor.AddComponent<BuildingWindowScript>();
	}
	
	/// <summary>
	/// Stops any pulse and then scans the product JSON strings. Each of creds, products or
	/// followers with a value above 0 sets the highlight tint. Later checks and later strings
	/// override earlier ones, so a product with creds 5 and followers 2 shows the followers color.
	/// USURPED or TAKING buildings, or a null product list, leave the highlight hidden. The values
	/// are cast to double, so each present field must decode as a number.
	/// </summary>
	void ResetHighlightColor() {
		bool foundResource = false;
		this.StopCoroutine("PulseHighlight");
		
		// If we have the resource, set the highlight color accordingly
		if(state.State != CITYBUILDING_STATE.USURPED && state.State != CITYBUILDING_STATE.TAKING && state.Json_products != null) {
			foreach(string s in state.Json_products) {
				if((MiniJSON.JsonDecode(s) as Hashtable).ContainsKey("creds") && 
					(double)((MiniJSON.JsonDecode(s) as Hashtable)["creds"]) > 0) {
					Highlight.renderer.material.SetColor("_TintColor", BUILDING_CREDS_COLOR);
					foundResource = true;
				}
				if((MiniJSON.JsonDecode(s) as Hashtable).ContainsKey("products") && 
					(double)((MiniJSON.JsonDecode(s) as Hashtable)["products"]) > 0) {
					Highlight.renderer.material.SetColor("_TintColor", BUILDING_PRODUCTS_COLOR);
					foundResource = true;
				}
				if((MiniJSON.JsonDecode(s) as Hashtable).ContainsKey("followers") && 
					(double)((MiniJSON.JsonDecode(s) as Hashtable)["followers"]) > 0) {
					Highlight.renderer.material.SetColor("_TintColor", BUILDING_FOLLOWERS_COLOR);
					foundResource = true;
				}
			}
		}
		Highlight.SetActive(foundResource);
		if(foundResource && state.State == CITYBUILDING_STATE.TAKEN) {
			// Starting by name lets the StopCoroutine("PulseHighlight") call above stop it.
			this.StartCoroutine("PulseHighlight");
		}
	}
	
	/// <summary>
	/// Every 0.1 s, sets alpha to PingPong(time, 1) * 0.25 + 0.25, so it swings between 0.25 and
	/// 0.5. The loop ends by itself as soon as the state leaves TAKEN.
	/// </summary>
	IEnumerator PulseHighlight() {
		Color origColor = Highlight.renderer.material.GetColor("_TintColor");
		
		while(state.State == CITYBUILDING_STATE.TAKEN) {
			origColor.a = Mathf.PingPong(Time.time, 1) * 0.25f + 0.25f;
			Highlight.renderer.material.SetColor("_TintColor", origColor);
			yield return new WaitForSeconds(updateTime);
		}
	}
	
	/// <summary>
	/// Invoked one second after the state setter detects a new slug or more floors. AddBuilding
	/// builds a new instance from the current state and appends it. The new instance inherits the
	/// report flags and this object's world position, replaces this building at its index in
	/// city.buildings, and then this object is destroyed.
	/// </summary>
	public void Rebuild() {
		city.ReopenDialogId = -1;
		if(AlertDialogModule.CurrentDialog != null) {
			AlertDialogModule.CurrentDialog.PopOff();
		}
		Building.AddBuilding(this.city, this.state);
		HNDebug.Log("CNT CNT CNT "+this.city.buildings.Count);
		Building b = this.city.buildings[this.city.buildings.Count-1];
		this.city.buildings.RemoveAt(this.city.buildings.Count-1);
		Vector3 pos = this.transform.position;
		b.bShowInExpansionReport 	= this.bShowInExpansionReport;
		b.bStateShowInExpansionReport 	= this.bStateShowInExpansionReport;
		int idx = this.city.buildings.IndexOf(this);
		HNDebug.Log("CNT CNT CNT IDX "+idx);
		this.city.buildings[idx] = b;
		b.transform.position = pos;
		Destroy(this.gameObject);
	}
	
	public void VisualPing() {
	}
	
	/// <summary>
	/// True for states that wait on the player or the server, or whenever a countdown is still
	/// running.
	/// </summary>
	bool WaitingForChange() {
		if(state.State == CITYBUILDING_STATE.TAKEN 
			|| state.State == CITYBUILDING_STATE.UPGRADING_REQUESTING
			|| state.State == CITYBUILDING_STATE.UPGRADING_APPROVING
			|| state.State == CITYBUILDING_STATE.USURPED
			|| state.State == CITYBUILDING_STATE.BUILDING_REQUESTING
			|| state.Time_left > 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// When the building is waiting, the action follows the current state. Otherwise the tap only
	/// requests the building's current state and marks its dialog for reopening. The UPGRADE_READY
	/// branch and the three speed-up branches pass the WaitingForChange check only while Time_left
	/// &gt; 0.
	/// </summary>
	public void OnTap() {
		this.VisualPing();
		if(this.WaitingForChange()) {
			if(state.State == CITYBUILDING_STATE.USURPED) {
				TakeOver();
			}
			if(state.State == CITYBUILDING_STATE.BUILDING_REQUESTING) {
				Build();
			}
			if(state.State == CITYBUILDING_STATE.UPGRADE_READY) {
				// Delayed by the particle play time before the upgrade popup opens.
				this.Invoke("Upgrade", CityScene.ParticlesPlayingTime);
			}
			if(state.State == CITYBUILDING_STATE.TAKEN) {
				Collect();
			}
			if(state.State == CITYBUILDING_STATE.UPGRADING_REQUESTING 
				|| state.State == CITYBUILDING_STATE.UPGRADING_APPROVING) {
				Boost();
			}
			if(state.State == CITYBUILDING_STATE.BUILDING) {
				speedUpName = "building";
				SpeedUp();
			}
			if(state.State == CITYBUILDING_STATE.TAKING) {
				speedUpName = "taking";
				SpeedUp();
			}
			if(state.State == CITYBUILDING_STATE.UPGRADING) {
				speedUpName = "upgrading";
				SpeedUp();
			}
			return;
		}
		CityBuildingStateMessage mess = new CityBuildingStateMessage();
		mess.Building_id = state.Building_id;
		SocketsManager.instance.Send(mess);
		this.city.ReopenDialogId = this.state.Building_id;
	}
	
	string timerMask;
	/// <summary>
	/// Does nothing without a format mask, and clamps a negative time to 0. It splits Time_left
	/// into hours, minutes and seconds, so 3725 becomes 1, 2 and 5 for placeholders {0}, {1} and
	/// {2}. It cancels its own repeat once no dialog is open.
	/// </summary>
	private void TimerTick() {
		if(String.IsNullOrEmpty(timerMask)) {
			return;
		}
		if(state.Time_left < 0) {
			state.Time_left = 0;
		}
		HNDebug.Log("TM TM TM:"+state.Time_left);
		if(AlertDialogModule.CurrentDialog != null) {
			int hours = (int)(state.Time_left / 3600);
			int minutes = (int)((state.Time_left % 3600) / 60);
			int seconds = (int)((state.Time_left) % 60);
			AlertDialogModule.CurrentDialog.SetLabel("Title", String.Format(timerMask, hours, minutes, seconds));
		} else {
			this.CancelInvoke("TimerTick");
		}
	}
	
	/// <summary>
	/// Runs once a second. The early returns skip the five states that wait on the player or the
	/// server, so in the remaining states the decrement happens only while Time_left &gt; 0.
	/// </summary>
	void BuildingTimer() {
		if(state.State == CITYBUILDING_STATE.TAKEN) {
			return;
		}
		if(state.State == CITYBUILDING_STATE.UPGRADING_REQUESTING) {
			return;
		}
		if(state.State == CITYBUILDING_STATE.UPGRADING_APPROVING) {
			return;
		}
		if(state.State == CITYBUILDING_STATE.USURPED) {
			return;
		}
		if(state.State == CITYBUILDING_STATE.BUILDING_REQUESTING) {
			return;
		}
		
		// decrement time
		if(this.WaitingForChange()) {
			state.Time_left--;
			if(state.Time_left <= 0) {
				CancelInvoke("TimerTick");
				// At zero the building asks the server for its new state. It reopens the dialog
				// only if one is open and it belongs to this building.
				this.RefreshBuildingFromServer(AlertDialogModule.CurrentDialog != null && city.OpenDialogId == state.Building_id);
			}
		}
	}
	
	/// <summary>
	/// The state message carries only the building id. The server's reply is expected to arrive as
	/// a new state assignment, which may trigger a Rebuild.
	/// </summary>
	public void RefreshBuildingFromServer(bool reopen) {
		this.VisualPing();
		CityBuildingStateMessage mess = new CityBuildingStateMessage();
		mess.Building_id = state.Building_id;
		SocketsManager.instance.Send(mess);
		if(reopen) {
			this.city.ReopenDialogId = this.state.Building_id;
		}
	}
	
	/// <summary>
	/// Concatenates the requirement strings and checks each entry's "match?" flag. Each requirement
	/// must decode to a Hashtable with a boolean "match?". The popup itself comes from CityScene,
	/// with this building recorded as the open dialog.
	/// </summary>
	public void TakeOver() {
		string requirement = "Requirements:\n";
		bool canTakeOver = true;
		if(state.Json_requirements != null) {
			foreach (string s in state.Json_requirements) {
				requirement += s+"\n";
				if(!((bool)(MiniJSON.JsonDecode(s) as Hashtable)["match?"])) {
					canTakeOver = false;
				}
			}
		}
		
		this.city.ReopenDialogId = -1;
		this.city.OpenDialogId = this.state.Building_id;
		CityScene.instance.PopupTaking(this.state);
	}
	
	/// <summary>
	/// Sends TAKE only for the "Take!" button; any other button just closes.
	/// </summary>
	public void OnTakeOver(string buttonIdentifier, string inputText, object context) {
		if(buttonIdentifier == "Take!") {
			this.VisualPing();
			CityBuildingActionMessage mess = new CityBuildingActionMessage();
			mess.Building_id = state.Building_id;
			mess.Action = CITYBUILDING_ACTION.TAKE;
			SocketsManager.instance.Send(mess);
			this.city.ReopenDialogId = this.state.Building_id;
		} 
	}
	
	public void Upgrade() {
		CityScene.instance.PopupUpgrading(state);
		city.ReopenDialogId = -1;
		city.OpenDialogId = this.state.Building_id;
	}
	
	/// <summary>
	/// Every button cancels the dialog countdown. "Upgrade!" sends UPGRADE, and "Speed Up!" opens
	/// the speed-up panel under the name "producing".
	/// </summary>
	public void OnUpgrade(string buttonIdentifier, string inputText, object context) {
		this.CancelInvoke("TimerTick");
		if(buttonIdentifier == "Upgrade!") {
			VisualPing();
			CityBuildingActionMessage mess = new CityBuildingActionMessage();
			mess.Building_id = state.Building_id;
			mess.Action = CITYBUILDING_ACTION.UPGRADE;
			this.city.ReopenDialogId = mess.Building_id;
			SocketsManager.instance.Send(mess);
		}
		if(buttonIdentifier == "Speed Up!") {
			speedUpName = "producing";
			SpeedUp();
		}
	}
	
	/// <summary>
	/// Rather than showing a dialog here, this sends a state request flagged "BoostPopup" for this
	/// building.
	/// </summary>
	public void Boost() {
		string buildCostsString = "Produced:\n";
		if(state.Json_requirements != null) {
			foreach (string s in state.Json_requirements) {
				buildCostsString += s+"\n";
			}
		}
		
		this.city.ReopenDialogId = -1;
		this.city.OpenDialogId = this.state.Building_id;
		Debug.Log("requirement:"+buildCostsString);
			
			CityBuildingStateMessage mess = new CityBuildingStateMessage();
			mess.Building_id = state.Building_id;
			mess.Flag = "BoostPopup";
			SocketsManager.instance.Send(mess);
	}
	
	/// <summary>
	/// There is no confirmation step: after logging, this calls OnCollect with the "Collect!"
	/// identifier directly.
	/// </summary>
	public void Collect() {
		string buildCostsString = "Produced:\n";
		if(state.Json_products != null) {
			foreach (string s in state.Json_products) {
				buildCostsString += s+"<<<\n";
			}
		}
		
		this.city.ReopenDialogId = -1;
		this.city.OpenDialogId = this.state.Building_id;
		Debug.Log("COLLECT requirement:"+buildCostsString);
		
			HNDebug.Log (">>>Collect resource Animation will be here in future zpk");
			OnCollect("Collect!", null, null);
	}
	
	public void OnCollect(string buttonIdentifier, string inputText, object context) {
		if(buttonIdentifier == "Collect!") {
			this.VisualPing();
			CityBuildingActionMessage mess = new CityBuildingActionMessage();
			mess.Building_id = state.Building_id;
			mess.Action = CITYBUILDING_ACTION.COLLECT;
			SocketsManager.instance.Send(mess);
			this.city.ReopenDialogId = mess.Building_id;
		}
	}
	
	/// <summary>
	/// Offers one extra button per product entry, labelled with its "buildOption" value. OnBuild
	/// later matches that label against the requirement slugs.
	/// </summary>
	public void Build() {
		AlertDialogData ad=new AlertDialogData(null,new AlertDialogModule.ClickButtonDelegate(OnBuild));
		ad.confirmButtonTitle=null;
		ad.cancelButtonTitle="Close";
		ad.title="Build?";
		ad.buttonLayout=TDIALOG_STYLE.THREE_LINES_IN_COLUMN;
		string buildCostsString = "Build cost:\n";
		if(state.Json_products != null) {
			foreach (string s in state.Json_products) {
				ad.additionalButtons.Add((string)(MiniJSON.JsonDecode(s) as Hashtable)["buildOption"]);
			}
		}
		
		this.city.ReopenDialogId = -1;
		this.city.OpenDialogId = this.state.Building_id;
		AlertDialogModule.Alert(ad);
	}
	/// <summary>
	/// Set by OnBuild and sent as Param by OnBuildBuild. With several matching slugs the last index
	/// wins, and with none it keeps its previous value (0 at first).
	/// </summary>
	int buildIndex;
	
	/// <summary>
	/// Any button other than "Close" is treated as a chosen build option. The matching requirement
	/// is appended to the confirmation text and its index is remembered before the second "Build!"
	/// dialog opens.
	/// </summary>
	public void OnBuild(string buttonIdentifier, string inputText, object context) {
		if(buttonIdentifier != "Close") {
			string buildCostsString = "Requirement:\n";
			if(state.Json_requirements != null) {
				int i = 0;
				foreach (string s in state.Json_requirements) {
					Hashtable ht = MiniJSON.JsonDecode(s) as Hashtable;
					if(((string)ht["slug"]) == buttonIdentifier) {
						buildCostsString +=s;
						buildIndex = i;
					}
					i++;
				}
			}
			
			this.city.ReopenDialogId = -1;
			this.city.OpenDialogId = this.state.Building_id;
			AlertDialogModule.Alert("Build "+buttonIdentifier+"?", buildCostsString, "Close", "Build!",
				new AlertDialogModule.ClickButtonDelegate(OnBuildBuild), null);
		}
	}
	
	public void OnBuildBuild(string buttonIdentifier, string inputText, object context) {
		if(buttonIdentifier == "Build!") {
			this.VisualPing();
			CityBuildingActionMessage mess = new CityBuildingActionMessage();
			mess.Building_id = state.Building_id;
			mess.Param = buildIndex;
			mess.Action = CITYBUILDING_ACTION.BUILD;
			SocketsManager.instance.Send(mess);
			this.city.ReopenDialogId = mess.Building_id;
		}
	}
	
	/// <summary>
	/// Gang buildings get the gang takeover panel, and all others get the bar panel. Both receive
	/// the current state under the key "cbs". The city's hover dialog name is cleared afterwards.
	/// </summary>
	public void SpeedUp() {
		string buildCostsString = "Requirements:\n10 Wampum (not really)";
		
		this.city.ReopenDialogId = -1;
		this.city.OpenDialogId = this.state.Building_id;
		
		if (!state.Is_gang){
			GameObject speedUpObject = GameObject.Instantiate(Resources.Load("NGUI/MyCity/Bar")) as GameObject;
		
			BarController barController = speedUpObject.GetComponent<BarController>();
			if ( barController != null && speedUpObject != null )
			{
				Hashtable hash = new Hashtable();
				hash["cbs"] = this.state;
				barController.LoadData( hash );
			}
		}
		else{
			//load gang speedup panel
			GameObject speedUpObject = GameObject.Instantiate(Resources.Load("NGUI/MyCity/TakingGangBuilding_Ongoing")) as GameObject;
			
			TakingGangBuilding_OngoingController barController = speedUpObject.GetComponent<TakingGangBuilding_OngoingController>();
			if ( barController != null && speedUpObject != null )
			{
				Hashtable hash = new Hashtable();
				hash["cbs"] = this.state;
				barController.LoadData( hash );
			}
		}

		
		
		CityScene.instance.hoverDialogName = string.Empty;
	}
	
	/// <summary>
	/// Sends the speed-up request only for "Speed Up!", but cancels the countdown for any button.
	/// </summary>
	public void OnSpeedUp(string buttonIdentifier, string inputText, object context) {
		if(buttonIdentifier == "Speed Up!") {
			CityBuildingSpeedUpMessage mess = new CityBuildingSpeedUpMessage();
			mess.Building_id = state.Building_id;
			SocketsManager.instance.Send(mess);
			this.city.ReopenDialogId = mess.Building_id;
		}
		this.CancelInvoke("TimerTick");
	}
	
	/// <summary>
	/// Produces a display-only copy scaled to fit inside bounds. The collider's bounds are read
	/// first, then the collider, the Building script and its highlight are removed. The larger of
	/// the two size ratios decides the scale: a 4x6 building into 2x2 bounds gives ratios 2 and 3,
	/// so it shrinks by 3 to about 1.33x2. Only the root and its direct children move to the
	/// parent's layer, and each direct child loses its first MonoBehaviour.
	/// </summary>
	public GameObject CreateVisualClone(Transform newParent, Bounds bounds) {
		GameObject newBuilding = GameObject.Instantiate(this.gameObject) as GameObject;
		newBuilding.transform.parent = newParent;
		Bounds buildingBounds = newBuilding.collider.bounds;
		Destroy(newBuilding.collider);
		Building b=newBuilding.GetComponent<Building>();
		GameObject.Destroy(b.Highlight);
		GameObject.Destroy(b);
		newBuilding.transform.localPosition = new Vector3(0,0, -10);
		float widthRatio = buildingBounds.size.x / bounds.size.x;
		float heightRatio = buildingBounds.size.y / bounds.size.y;
		float newRatio = Mathf.Max(widthRatio, heightRatio);
		newBuilding.transform.localScale /= newRatio;
		newBuilding.transform.eulerAngles = new Vector3(0,180,0);
		newBuilding.layer = newParent.gameObject.layer;
		for(int i=0;i<newBuilding.transform.GetChildCount();i++) {
			newBuilding.transform.GetChild(i).gameObject.layer = newParent.gameObject.layer;
			MonoBehaviour mono = newBuilding.transform.GetChild(i).gameObject.GetComponent<MonoBehaviour>();
			if(mono != null) {
				Destroy(mono);
			}
		}
		return newBuilding;
	}
	
	/// <summary>
	/// Moves only the camera's x to this building, keeping its y and z. This happens only when the
	/// building is on the camera's layer.
	/// </summary>
	public void CenterViewToBuilding(float time) {
		// we can't jump to this building if it is not visible already
		if(city.Layer != Layer) { 
			return;
		}
		
		iTween.MoveTo(city.mainCamera.gameObject, iTween.Hash("time", time, "position", 
		                                                      new Vector3(transform.position.x,
		            city.mainCamera.transform.position.y, city.mainCamera.transform.position.z), 
		                                                              "easeType", iTween.EaseType.easeInOutSine));
	}
	
	// Just selects parts of the requirement list that fall within the CityRequirementGroup group bitmask
	public static List<string> GetRequirementGroup(CityBuildingState cbs, CityRequirementGroup crg) {
		return GetRequirementGroup(cbs.Json_requirements, crg);
	}
	
	public static List<string> GetRequirementGroup(GangBuildingReselectRequirementsMessageResponseMessage mess, CityRequirementGroup crg) {
		return GetRequirementGroup(mess.Json_requirements, crg);
	}
	
	/// <summary>
	/// The type-to-group table is built once, on first use. With a single group, or with bits OR-ed
	/// together such as 01|02, an entry is kept when its "type" maps to any of those bits: 01|02
	/// keeps creds, products, followers, diamonds, building, gang and worker entries. UNKNOWN
	/// instead returns the entries whose type is not in the table. Each entry must decode to a
	/// Hashtable with a string "type". Order follows the input list.
	/// </summary>
	public static List<string> GetRequirementGroup(List<string> json_req, CityRequirementGroup crg) {
		if(RequirementToGroupDict == null) {
			RequirementToGroupDict = new Dictionary<string, CityRequirementGroup>();
		
			RequirementToGroupDict.Add("creds", CityRequirementGroup.CITYREQUIREMENTGROUP_01);
			RequirementToGroupDict.Add("products", CityRequirementGroup.CITYREQUIREMENTGROUP_01);
			RequirementToGroupDict.Add("followers", CityRequirementGroup.CITYREQUIREMENTGROUP_01);
			RequirementToGroupDict.Add("diamonds", CityRequirementGroup.CITYREQUIREMENTGROUP_01);
			RequirementToGroupDict.Add("building", CityRequirementGroup.CITYREQUIREMENTGROUP_01);
			RequirementToGroupDict.Add("gang", CityRequirementGroup.CITYREQUIREMENTGROUP_01);
			
			RequirementToGroupDict.Add("worker", CityRequirementGroup.CITYREQUIREMENTGROUP_02);
			
			RequirementToGroupDict.Add("max_level", CityRequirementGroup.CITYREQUIREMENTGROUP_03);
		
		}
		if(crg == CityRequirementGroup.CITYREQUIREMENTGROUP_UNKNOWN) {
			List<string> unknownResult = new List<string>();
			foreach (string s in json_req) {
				if(!RequirementToGroupDict.ContainsKey((MiniJSON.JsonDecode(s) as Hashtable)["type"] as string)) {
					unknownResult.Add(s);
				}
			}
			return unknownResult;
		}
		List<string> result = new List<string>();
		foreach (string s in json_req) {
			string sType = (MiniJSON.JsonDecode(s) as Hashtable)["type"] as string;
			if(RequirementToGroupDict.ContainsKey(sType) && 
				((RequirementToGroupDict[sType] & crg) != 0)) {
				result.Add(s);
			}
		}
		return result;
	}
}
