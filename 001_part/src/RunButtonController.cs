/*
 * Exposes the Run button and toggles its enabled state when it is assigned.
 */
using UnityEngine;

public class RunButtonController : HNViewController 
{ 
	public UIButton btn;
	public void EnableBtn (bool enabled)
	{
		if (btn) btn.isEnabled = enabled;
	}	
}
