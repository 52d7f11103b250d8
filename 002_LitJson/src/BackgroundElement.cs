/*
 * A Unity component whose width setter passes the same width to every BackgroundElement below it
 * and then records it in actualWidth. Subclasses override width to resize their own visuals and
 * call this base setter first, so one assignment on a root element spreads through the whole
 * hierarchy.
 */
using UnityEngine;

public class BackgroundElement : MonoBehaviour
{
	#region Public Virutal Properties

    public virtual float width
    {
        set
        {
			BackgroundElement[] children = GetComponentsInChildren<BackgroundElement>();
			foreach (BackgroundElement child in children)
			{
				// GetComponentsInChildren also returns this object, so it is skipped to stop the
				// setter from calling itself without end.
				if (child == this)
					continue;
				child.width = value;
			}
			
			actualWidth = value;
        }
        get
        {
            return actualWidth;
        }
    }
	
	#endregion
	
	#region Public Properties
	
	public float actualWidth
	{
		get;
		protected set;
	}
	
	#endregion
}
