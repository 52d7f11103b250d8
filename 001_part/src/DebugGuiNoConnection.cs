/*
 * Offline debug panel that lets the tester pick a start scene and copies the choice to
 * Settings.startScene at finalize.
 */
using UnityEngine;


public class DebugGuiNoConnection : HNNGUIiHud
{
    private DebugGuiNoConnectionViewController noConnectionController;
    private string selectedScene;

    public override void Awake()
    {
        viewController = gameObject.GetComponent<HNViewController>();
        noConnectionController = (viewController as DebugGuiNoConnectionViewController);
    }

    public void FinalizeDebug()
    {
        // With no choice made, Settings.startScene stays as it was.
        if (selectedScene != null)
            Settings.startScene = selectedScene; 
    }

    public void OnSelectionChange(string item)
	{
		if (UIPopupList.current ==  noConnectionController.startSceneOptions && Enable)
		{
			// Only these two names are accepted; any other item leaves the earlier choice in
			// place.
			if (item == "DuelScene")
			{
				selectedScene = "DuelScene";
			} 
			else if (item == "SaloonScene")
			{
				selectedScene = "SaloonScene";
			}
				
		}
	}
}
