/*
 * Creates the message element, filling the UILabel that must sit on the prefab root with the
 * localized content.
 */
using UnityEngine;

public class DialogPrimitiveMessageCreator : DialogPrimitiveBaseCreator
{
	override protected string prefabPath
	{
		get
		{
			return "NGUI/AlertDialog/MessagePrefab";
		}
	}

	override protected string gameObjectName
	{
		get
		{
			return "Message";
		}
	}

	override protected void PopulateValues(GameObject primitiveObject)
	{
		UILabel uiLabel= primitiveObject.GetComponent<UILabel>();
		HNLocalizationUtils.SetUILabelText(uiLabel, elementContent as string);
	}
}
