/*
 * Creates the title element, filling the UILabel that must sit on the prefab root with the
 * localized content.
 */
using UnityEngine;

public class DialogPrimitiveTitleCreator : DialogPrimitiveBaseCreator
{
	override protected string prefabPath
	{
		get
		{
			return "NGUI/AlertDialog/TitlePrefab";
		}
	}

	override protected string gameObjectName
	{
		get
		{
			return "Title";
		}
	}

	override protected void PopulateValues(GameObject primitiveObject)
	{
		UILabel uiLabel= primitiveObject.GetComponent<UILabel>();
		HNLocalizationUtils.SetUILabelText(uiLabel, elementContent as string);
	}
}
