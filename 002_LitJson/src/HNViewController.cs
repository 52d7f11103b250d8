/*
 * Base of the NGUI view controllers: the view under a scene. On Awake it puts an NGUI
 * UIEventListener on every box collider below it but those of a view nested in it (a HUD
 * laid under the scene, which listens on its own), so that a click reaches OnClickEvent and a
 * press OnPressEvent (the default routing, which RunButton's press needs; subclasses route clicks
 * to OnClickWithObject instead). These pass the event on to the scene through the Messenger
 * (UI_EVENT with the object's name, which the scene turns into a call of On<name>;
 * UI_EVENT_WITH_OBJECT; UI_PRESS_EVENT) and remember the clicked object as activeButton.
 * Nothing is passed on while ShouldResponse is off or from a button that LockButton greyed out
 * and switched off, until UnlockButton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HNViewController : HNBaseBehaviour
{
	protected bool shouldResponse = true;

	// Button the last click came from; the scene greys it while it is covered (HNNGUIScene).
	public GameObject activeButton;
	public BetterList<Color> oldBtnColors;
	public bool isEnable = true;

	Dictionary<GameObject, BetterList<Color>> lockedButtons = new Dictionary<GameObject, BetterList<Color>>();

	public bool ShouldResponse
	{
		get { return shouldResponse; }
		set { shouldResponse = value; }
	}

	public virtual void Awake()
	{
		CacheReferences();
		AddUIEventListeners();
	}

	public virtual void Start()
	{
	}

	public virtual void LoadData(Hashtable data)
	{
	}

	public virtual IEnumerator LoadDataCo(Hashtable data)
	{
		LoadData(data);
		yield break;
	}

	protected virtual void AddUIEventListeners()
	{
		List<BoxCollider> nestedViewsColliders = new List<BoxCollider>();
		foreach (HNViewController view in gameObject.GetComponentsInChildren<HNViewController>(true))
		{
			if (view.gameObject != gameObject)
			{
				nestedViewsColliders.AddRange(view.GetComponentsInChildren<BoxCollider>(true));
			}
		}
		foreach (BoxCollider collider in gameObject.GetComponentsInChildren<BoxCollider>(true))
		{
			if (!nestedViewsColliders.Contains(collider))
			{
				AddUIEventListenerForCollider(collider);
			}
		}
		shouldResponse = true;
	}

	protected virtual void AddUIEventListenerForCollider(BoxCollider collider)
	{
		UIEventListener.Get(collider.gameObject).onClick = OnClickEvent;
		UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
	}

	public virtual void OnClickEvent(GameObject go)
	{
		if (Accepts(go))
		{
			activeButton = go;
			Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, go.name);
		}
	}

	public virtual void OnClickWithObject(GameObject go)
	{
		if (Accepts(go))
		{
			activeButton = go;
			Messenger.Broadcast<string, GameObject>(MessengerEventType.UI_EVENT_WITH_OBJECT, go.name, go);
		}
	}

	public virtual void OnPressEvent(GameObject go, bool isPressed)
	{
		if (Accepts(go))
		{
			Messenger.Broadcast<string, bool>(MessengerEventType.UI_PRESS_EVENT, go.name, isPressed);
		}
	}

	bool Accepts(GameObject go)
	{
		return shouldResponse && !lockedButtons.ContainsKey(go);
	}

	public void LockButton(MonoBehaviour button)
	{
		if (button != null && !lockedButtons.ContainsKey(button.gameObject))
		{
			lockedButtons[button.gameObject] = HNSceneManager.DisableButton(button.gameObject);
		}
	}

	public void UnlockButton(MonoBehaviour button)
	{
		BetterList<Color> colors;
		if (button != null && lockedButtons.TryGetValue(button.gameObject, out colors))
		{
			lockedButtons.Remove(button.gameObject);
			HNSceneManager.EnableButton(button.gameObject, colors);
		}
	}
}
