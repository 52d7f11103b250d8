/*
 * Fills the sign-up record labels from the current account address and the user's HN id and name,
 * formatting each through a localized template.
 */
using System.Collections;
using UnityEngine;

public class SSOSignUpRecordSceneViewController : HNViewController
{
	public UILabel AccountLabel;
	public UILabel HNIDLabel;
	public UILabel UserNameLabel;
	public CustomUIButton ContinueButton;
	
	public override void LoadData(Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(AccountLabel,string.Format(HNStrings.Get("SSO_RECORD_ACCOUNT"), AccountUtils.GetCurrentAddress()));
		// The name line is set only when a name exists. Otherwise the label keeps its prefab text.
		if(!string.IsNullOrEmpty(UserContext.instance.me.Name))
		{
			HNLocalizationUtils.SetUILabelText(UserNameLabel,string.Format(HNStrings.Get("SSO_RECORD_NAME"), UserContext.instance.me.Name));
		}
		
		HNLocalizationUtils.SetUILabelText(HNIDLabel, string.Format(HNStrings.Get("SSO_RECORD_HNID"), UserContext.instance.me.Hn_id));

	}
}
