/*
 * Adds an outline to every renderer under an object except those beneath excluded transforms, and
 * reverts the outlines later. Highlighted parts are returned keyed by GameObject name, reusing an
 * existing HighlightUtils component or adding one.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighlightManager {
	public static Dictionary<string, HighlightUtils> HighlightObject( GameObject go, List<Transform> excludedTransforms ){
		if( go == null ) return null;
		
		Dictionary<string, HighlightUtils> dict = new Dictionary<string, HighlightUtils>();
		
		Renderer[] rendererArray = go.GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in rendererArray ){
			bool isInValid = false;
			// The list must not be null, though it may be empty; IsChildOf is also true for the
			// excluded transform itself.
			foreach( Transform excludedTrans in excludedTransforms ){	//some transforms are excluded from highlight
				if( renderer.transform.IsChildOf(excludedTrans) ){
					isInValid = true;
					break;
				}
			}
			if( isInValid ) continue;
			
			GameObject gameObject = renderer.gameObject;
			// When names repeat, only the first renderer with that name gets an outline.
			if( dict.ContainsKey(gameObject.name) ){	//some meshes have the same name
				HNDebug.LogWarning("Duplicated gameObject for highlight ?? " + gameObject.name);
				continue;
			}
			
			HighlightUtils highlightExtension = gameObject.GetComponent<HighlightUtils>();
			if( highlightExtension == null )	highlightExtension = gameObject.AddComponent<HighlightUtils>();
			
			highlightExtension.SetupOutline();
			dict.Add(gameObject.name, highlightExtension);
		}
		
		return dict;
	}
	
	public static void UnhighlightObject( GameObject go ){
		if( go == null ) return;
		
		// Reverting visits every renderer that has HighlightUtils, including excluded ones.
		Renderer[] rendererArray = go.GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in rendererArray ){
			GameObject gameObject = renderer.gameObject;
		
			HighlightUtils highlightExtension = gameObject.GetComponent<HighlightUtils>();
			if( highlightExtension == null ) continue;
			
			highlightExtension.RevertOutline();
		}
	}
}
