/*
 * Manages the city detail bar that shows creds, products, followers, idle buildings and
 * expansions. Open creates one instance from a resource prefab and reuses it while the static go
 * is set. Each call to UpdateBarWithCredsProdFollowers compares the new totals with the last ones
 * and plays particle effects for each increase. It stores the longest effect time in
 * CityScene.ParticlesPlayingTime and delays the label update by 90% of that time. The delayed
 * coroutine applies only the newest data, then resets the shared time and closes any open
 * collection report.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MyCityDetailTab : HNNGUIiHud {

	//Creds particles
	public GameObject credsParticles;

	//Products particles
	public GameObject prodParticles;

	//Followers particles
	public GameObject follParticles;

	public GameObject allParticles;

	public GameObject MaskObject;

	/// <summary>
	/// The open bar; while set, Open returns its component instead of making another.
	/// </summary>
	public static GameObject go;

	/// <summary>
	/// False until the first update, so the first call only records baseline totals and plays no
	/// particles.
	/// </summary>
	private bool updated = false;

	private int currentCreds;
	private int currentProd;
	private int currentFoll;

	/// <summary>
	/// The newest bar data; a delayed UpdateBar applies its table only if it is still this same
	/// reference.
	/// </summary>
	private Hashtable pendingBarData;

	// Use this for initialization
	void Start () {
		Debug.Log("!!!! " + viewController);
	}
	
	public void RefreshAppearance()
	{
		MyCityDetailTabController controller = viewController as MyCityDetailTabController;
		if (controller != null)
		{
			controller.RefreshAppearance();
		}	
	}

    /// <summary>
    /// Returns null when the prefab cannot be loaded.
    /// </summary>
    public static MyCityDetailTab Open()
    {
        if ( go != null ) {
            return go.GetComponent<MyCityDetailTab>();
        }

        UnityEngine.Object prefab = Resources.Load("NGUI/MyCity/MyCityDetailTab");
        if ( prefab )
        {
            go = (GameObject) GameObject.Instantiate(prefab);
            MyCityDetailTab o   = go.GetComponent<MyCityDetailTab>();
            return o;
    	}

        return null;
    }

	public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll, string idleBuildings,string strExpansions)
	{
        // Longest particle duration of this call; it stays 0 when nothing increased, so the bar
        // updates without waiting.
        float extraTime = 0;

        if (updated)
        {
            if (CollectionReportController.instance == null)
            {
                // Only a strict increase plays an effect; equal or lower totals play nothing.
                if (nCreds > currentCreds)
                {
                    GameObject credsView = (GameObject)GameObject.Instantiate(credsParticles);
                    credsView.layer = gameObject.layer;
                    // With creds lasting 2 s and followers 3 s, extraTime ends at 3 and the labels
                    // change after 2.7 s.
                    extraTime = Mathf.Max(credsView.AddComponent<DestroyParticleSystemOnFinish>().GetDuration(), extraTime);

                    CityScene.ParticlesPlayingTime = extraTime;
                }

                if (nProd > currentProd)
                {
                    GameObject prodView = (GameObject)GameObject.Instantiate(prodParticles);
                    prodView.layer = gameObject.layer;
                    extraTime = Mathf.Max(prodView.AddComponent<DestroyParticleSystemOnFinish>().GetDuration(), extraTime);

                    CityScene.ParticlesPlayingTime = extraTime;
                }

                if (nFoll > currentFoll)
                {
                    GameObject follView = (GameObject)GameObject.Instantiate(follParticles);
                    follView.layer = gameObject.layer;
                    extraTime = Mathf.Max(follView.AddComponent<DestroyParticleSystemOnFinish>().GetDuration(), extraTime);

                    CityScene.ParticlesPlayingTime = extraTime;
                }
            }
            else
            {
                // With a collection report open, a single combined effect is parented to the
                // report instead of one per resource.
                if (nCreds > currentCreds || nProd > currentProd || nFoll > currentFoll)
                {
                    GameObject view = (GameObject)GameObject.Instantiate(allParticles);
                    view.transform.parent = CollectionReportController.instance.transform;
                    extraTime = Mathf.Max(view.AddComponent<DestroyParticleSystemOnFinish>().GetDuration(), extraTime);

                    CityScene.ParticlesPlayingTime = extraTime;
                }
            }
        }

		Hashtable data = new Hashtable()
		{
			{"nCreds", Misc.NumberToMoneyFormat(nCreds)},
			{"nProd", Misc.NumberToMoneyFormat(nProd)},
			{"nFoll", Misc.NumberToMoneyFormat(nFoll)},
			{"nIdle", idleBuildings},
			{"nExpand",strExpansions}
		};

		pendingBarData = data;
		// Labels change near the end of the particles rather than when they start.
		StartCoroutine(UpdateBar(data, extraTime * 0.9f));

		updated = true;

		// Stored after scheduling, so the next call compares against these totals.
		currentCreds = nCreds;
		currentProd = nProd;
		currentFoll = nFoll;
	}

	private IEnumerator UpdateBar(Hashtable data, float time)
	{
		yield return new WaitForSeconds(time);

		// A newer call has replaced the data, so this older update is dropped.
		if (data != pendingBarData)
		{
			yield break;
		}

		viewController.LoadData(data);
		// Clears the shared particle time once the bar shows the new values.
		CityScene.ParticlesPlayingTime = 0;
		if (CollectionReportController.instance != null)
		{
            CollectionReportController.instance.OnDestroy();
		}
	}

	public void SetCreds(int amount)
	{
	}

	public void SetProducts(int amount)
	{
	}

	public void SetFollowers(int amount)
	{
	}

    public void OnMyshitlist()
    {
    }

       
    /// <summary>
    /// Forwards the expansions button to the city scene.
    /// </summary>
    public void OnExpansions()
    {
        HNDebug.Log("MyCityDetailTab::OnExpansions OnExpansions OnArea OnArea OnArea OnArea OnArea OnArea OnArea OnArea ");
        CityScene.instance.Expansions();
    }

    public void OnCollect()
    {
        HNDebug.Log("MyCityDetailTab::OnCollect CLT ALL HERE? CLT ALL HERE? CLT ALL HERE?");
        CityScene.instance.CollectAll();
    }

    /// <summary>
    /// Shows or hides the bar's mask object; the report rows call this with false when they close
    /// the window.
    /// </summary>
    public void Mask( bool mask )
    {
        MaskObject.SetActive(mask);
    }

}
