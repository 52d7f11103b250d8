using UnityEngine;
using System.Collections;

public class FaqContentViewController : HNViewController {

	public UILabel titleLabel;
	public UILabel contentLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void LoadData(Hashtable data){
		if(data["type"].ToString() != "content") return;
		HNLocalizationUtils.SetUILabelText(titleLabel,data["title"].ToString());
		HNLocalizationUtils.SetUILabelText(contentLabel,data["content"].ToString());
		 
	}
}
