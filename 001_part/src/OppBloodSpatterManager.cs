/*
 * Forwards a ShowBloodSpatter message to every component on this object.
 */
using UnityEngine;

public class OppBloodSpatterManager : MonoBehaviour
{
	private void ShowBloodSpatters()
	{
		this.gameObject.SendMessage( "ShowBloodSpatter" );
	}
}
