/*
 * Shows average frames per second on a UILabel or GUIText, refreshed every half second; release
 * builds deactivate it.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
   UILabel label;
    
    float updateInterval = 0.5F;

    private float accum = 0.0f; 
    private float frames = 0.0f; 
    private float timeleft; 
   
    void Start()
    {
        
        if (Settings.Release)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }
        label = GetComponent<UILabel>();

        // Disables itself when neither display exists, so Update never runs without one.
        if (!guiText && !label)
        {
            print ("FramesPerSecond needs a GUIText or UILabel component!");
            enabled = false;
            return;
        }
        
        timeleft = updateInterval;
    }
    
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds timeScale/deltaTime per frame and averages over the interval. Example: 30 frames of
        // 1/60 s at timeScale 1 sum to 1800, giving 60.00.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        
        if( timeleft <= 0.0 )  
        {
            string strFps = "FPS: " + (accum/frames).ToString("f2");
            if (guiText)
            {
                guiText.text = strFps;
            }

            if (label)
            {
                label.text = strFps;
            }
            
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
