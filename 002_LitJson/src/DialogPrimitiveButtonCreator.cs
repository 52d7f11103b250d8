/*
 * Creates a localized standard button whose object name carries its content, e.g. content "OK"
 * gives "Button_OK", and shifts it by -5 on z after parenting.
 */
using UnityEngine;

public class DialogPrimitiveButtonCreator : DialogPrimitiveBaseCreator
{
	protected object _elementContent;
	protected string _gameObjectName = "Button_";
	protected override object elementContent
	{
		get 
		{
			return _elementContent;
		}
		set 
		{
			_elementContent = value;
			// The name is built here because SetName runs before PopulateValues, so building it
			// only in PopulateValues would come too late.
			_gameObjectName = "Button_" + _elementContent;
		}
	}

	private const float Z_OFFSET = -5f;

	override protected string prefabPath
	{
		get 
		{
			return "NGUI/StandardButtonPrefab";
		}
	}

	override protected string gameObjectName
	{
		get 
		{
			return _gameObjectName;
		}
	}

	override protected void PopulateValues(GameObject primitiveObject)
	{
		UILabel uiLabel = primitiveObject.GetComponentInChildren<UILabel>();
		HNLocalizationUtils.SetUILabelText(uiLabel, elementContent as string);
		_gameObjectName = "Button_" + elementContent;
	}

	override protected void PostProcess(GameObject primitiveObject)
	{
		base.PostProcess(primitiveObject);
		primitiveObject.transform.localPosition += new Vector3(0f, 0f, Z_OFFSET);
	}
}
