/*
 * Checks each frame for release of the Escape key, which is also the Android back key, and sends
 * it first to any open alert dialog, then to the current scene. The scene's public OnBack, or else
 * OnBackBtn, is found by reflection and called with no argument or with the back button's
 * GameObject.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Listening hardware input if they are not from any scene.
/// </summary>
public class HardwareInputHandler : UnityEngine.MonoBehaviour {
	private void Update(){
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			HandleBackButton();		// Handle back button
		}
	}

	private void HandleBackButton(){
		if( AlertDialogModule.OnCancelButton() ) return; //to dismiss AlertDialogModule's dialog
			
			HNScene currentScene = HNSceneManager.instance.currentScene;
			if( !CanGoBack(currentScene) ) return;	//back button is valid, and userCanGoBack
			
			// GetMethod finds only public methods and throws if the name is overloaded.
			MethodInfo onBackMethod = currentScene.GetType().GetMethod("OnBack");
			if( onBackMethod == null )	onBackMethod = currentScene.GetType().GetMethod("OnBackBtn");	//alternative name for OnBack
			if( onBackMethod == null )	return;	//no method to handle
			
			switch( onBackMethod.GetParameters().Length ){
			case 0:
				onBackMethod.Invoke(currentScene, null);
				break;
			case 1:
				onBackMethod.Invoke(currentScene, new GameObject[] {currentScene.backButton.gameObject});
				break;
			default:
				HNDebug.LogError(string.Format("[HardwareInputHandler HandleBackButton] Unconsidered situation: Method {0} contains more than 1 param", onBackMethod.Name));
				break;
			}
	}

	private bool CanGoBack(HNScene currentScene){
		if( currentScene == null || currentScene.backButton == null ) return false;	//invalid scene and back button
		
		BoxCollider backButtonCollider = currentScene.backButton.GetComponent<BoxCollider>();
		if( backButtonCollider == null ) return false;	//back button has no collider
			
		// canGoBack skips the enabled checks below but not the null and collider checks above.
		if( currentScene.canGoBack )	return true;	//user actively let back button works
			
		if( !currentScene.Enable || !backButtonCollider.enabled )	return false; //scene is disabled or back button is disabled
			
		return true;
	}
}
