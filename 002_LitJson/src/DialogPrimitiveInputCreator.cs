/*
 * Creates the text input element, routes its events to the composer object so the dialog receives
 * them, and shows the localized content as its label.
 */
using UnityEngine;

public class DialogPrimitiveInputCreator : DialogPrimitiveBaseCreator
{
	override protected string prefabPath
	{
		get
		{
			return "NGUI/AlertDialog/InputPrefab";
		}
	}

	override protected string gameObjectName
	{
		get
		{
			return "Input";
		}
	}

	override protected void PopulateValues(GameObject primitiveObject)
	{
		UIInput uiInput = primitiveObject.GetComponent<UIInput>();
		uiInput.eventReceiver = composerTransform.gameObject;
		HNLocalizationUtils.SetUILabelText(uiInput.label, elementContent as string);
	}
}
