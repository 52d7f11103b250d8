/*
 * Holds the wampum label and the name and tag inputs. LoadData ignores its data.
 */
using UnityEngine;
using System.Collections;

public class CreateGangSceneViewController : HNViewController
{
	public UILabel wampumLabel ;
	public UIInput gangNameInput ;
	public UIInput gangTagInput ;

	public override void LoadData (Hashtable data)
	{
	
	}
}
