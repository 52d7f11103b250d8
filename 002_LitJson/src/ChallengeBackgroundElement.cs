/*
 * Shows a day or a night sky, chosen once in Awake from the local clock. Its width property
 * repeats BackgroundElement's cascade to every BackgroundElement below it.
 */
using UnityEngine;

public class ChallengeBackgroundElement : MonoBehaviour {
	
	public GameObject daySky;
	public GameObject nightSky;
	
	public void Awake()
	{
		System.DateTime time = System.DateTime.Now;
		// Both bounds are strict, so only hours 7 through 17 count as day; at 06:30 or 18:00 the
		// night sky shows.
		if(time.Hour > 6 && time.Hour < 18)
		{
			nightSky.SetActive(false);
		}
		else
		{
			daySky.SetActive(false);
		}
	}
	
	#region Public Virutal Properties

    public virtual float width
    {
        set
        {
			BackgroundElement[] children = GetComponentsInChildren<BackgroundElement>();
			foreach (BackgroundElement child in children)
			{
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
