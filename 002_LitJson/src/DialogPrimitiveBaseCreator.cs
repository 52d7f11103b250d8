/*
 * Builds one dialog element from a Resources prefab. The static Instantiate picks a subclass by
 * element type and sets its content and parents. CreatePrimitive then loads and instantiates the
 * prefab, names it, lets the subclass fill in values and finally reparents it. Subclasses supply
 * prefabPath, gameObjectName and PopulateValues. IMAGE and unknown types yield null, so callers
 * must check the creator before use.
 */
using UnityEngine;
using System;

public abstract class DialogPrimitiveBaseCreator
{
	private Transform elementParent;
	protected Transform composerTransform;
	
	public Transform CreatePrimitive()
	{
		GameObject prefab = GetPrefab();
		if (prefab == null)
		{
			// A subclass that leaves prefabPath null, or names a path with no prefab, fails here
			// instead of returning null.
			throw new UnityException(this.GetType() + " cannot find prefab at " + prefabPath);
		}
		GameObject primitiveObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		SetName(primitiveObject);
		PopulateValues(primitiveObject);
		PostProcess(primitiveObject);
		return primitiveObject.transform;
	}

	private GameObject GetPrefab()
	{
		return Resources.Load(prefabPath) as GameObject;
	}

	virtual protected void SetName(GameObject primitiveObject)
	{
		primitiveObject.name = gameObjectName;
	}

	virtual protected void PostProcess(GameObject primitiveObject)
	{
		// Uses the layer of the composer's parent so the element matches the dialog's layer;
		// composerTransform must therefore have a parent.
		NGUITools.SetLayer(primitiveObject, composerTransform.parent.gameObject.layer);

		// Setting transform.parent keeps world scale by rewriting localScale, so the prefab's own
		// local scale is saved and restored.
		Vector3 orgScale = primitiveObject.transform.localScale;
		primitiveObject.transform.parent = elementParent;
		primitiveObject.transform.localScale = orgScale;
	}

	abstract protected void PopulateValues(GameObject primitiveObject);

	virtual protected string prefabPath
	{
		get 
		{
			return null;
		}
	}

	virtual protected string gameObjectName
	{
		get 
		{
			return null;
		}
	}

	virtual protected object elementContent { get; set; }
	
	public static DialogPrimitiveBaseCreator Instantiate(
		ElementPrimitiveType type,
		object elementContent,
		Transform composerTransform,
		Transform elementParent)
	{
		DialogPrimitiveBaseCreator creator = null;
		switch (type)
		{
		case ElementPrimitiveType.INPUT:
			creator = new DialogPrimitiveInputCreator();
			break;
		case ElementPrimitiveType.BUTTON:
			creator = new DialogPrimitiveButtonCreator();
			break;
		case ElementPrimitiveType.IMAGE:
			break;
		case ElementPrimitiveType.MESSAGE:
			creator = new DialogPrimitiveMessageCreator();
			break;
		case ElementPrimitiveType.TITLE:
			creator = new DialogPrimitiveTitleCreator();
			break;
		case ElementPrimitiveType.TUTORIAL_GUY_MESSAGE:
			creator = new DialogPrimitiveTutGuyMessageCreator();
			break;
		default:
			break;
		}

		if (creator == null)
		{
			return null;
		}
		
		creator.composerTransform = composerTransform;
		creator.elementParent = elementParent;
		creator.elementContent = elementContent;
		return creator;
	}
}
