/*
 * Holds a CoffinScript reference and caches base-class references when it starts.
 */
using UnityEngine;

public class CoffinWoodScript : HNBaseBehaviour
{
    public CoffinScript coffinScript;

    private void Start()
    {
        CacheReferences();
    }
}
