/*
 * On click, activates every object in toActivate and then deactivates every object in
 * toDeactivate, skipping null arrays and null entries, so an object listed in both ends up
 * inactive.
 */
using UnityEngine;

/// <summary>
/// NGUI Modification. just in case you need more than one object to activate/deactivate
/// </summary>


	[AddComponentMenu("NGUI Custom/Button Activate")]
	public class CustomUIButtonActivate : MonoBehaviour
	{		
		public GameObject[] toActivate;
		public GameObject[] toDeactivate;
		
		void OnClick( )
		{
			if( toActivate != null )
			{
				foreach( GameObject target in toActivate )
					SetActive(target, true);
			}
			if( toDeactivate != null )
			{			
				foreach( GameObject target in toDeactivate )
					SetActive(target, false);
			}
		}
		
		static void SetActive(GameObject target, bool state)
		{
			if (target != null) NGUITools.SetActive(target, state);
		}
	}
