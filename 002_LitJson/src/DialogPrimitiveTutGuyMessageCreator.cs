/*
 * Creates the tutorial-guy message element. Its label is searched among children, so it may sit
 * anywhere in the prefab, and it receives the localized content.
 */
using UnityEngine;

public class DialogPrimitiveTutGuyMessageCreator : DialogPrimitiveBaseCreator
{
	override protected string prefabPath
	{
		get
		{
			return "NGUI/AlertDialog/TutorialGuyMessagePrefab";
		}
	}

	override protected string gameObjectName
	{
		get
		{
			return "TutorialGuyMessage";
		}
	}

	override protected void PopulateValues(GameObject primitiveObject)
	{
		UILabel uiLabel = primitiveObject.GetComponentInChildren<UILabel>();
		HNLocalizationUtils.SetUILabelText(uiLabel, elementContent as string);
	}
}
