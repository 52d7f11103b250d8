using UnityEngine;

/// <summary>
/// A camera component that guarantee input events will be 
/// processed on this camera only.
/// </summary>
public class StageCamera : HNBaseBehaviour
{
    /// <summary>
    /// Frustum planes.
    /// </summary>
    private Plane[] planes;

    /// <summary>
    /// Finalized singleton instance reference.
    /// </summary>
    private static StageCamera instance = null;

    /// <summary>
    /// Returns the singleton stage camera instance.
    /// </summary>
    public static StageCamera Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Called is a message comming from inside of the 
    /// mono behaviour.
    /// </summary>
    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called is a message comming from inside of the 
    /// mono behaviour.
    /// </summary>
    public void Start()
    {
        CacheReferences();
    }

    /// <summary>
    /// Called is a message comming from inside of the 
    /// mono behaviour.
    /// </summary>
    public void Update()
    {
        planes = GeometryUtility.CalculateFrustumPlanes(cameraRef);
    }

    /// <summary>
    /// Called is a message comming from inside of the 
    /// mono behaviour.
    /// </summary>
    public void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 50, 20), "Rotate"))
        {
            this.transformRef.RotateAroundLocal(Vector3.up, 90 * Mathf.Deg2Rad);
        }
    }

    /// <summary>
    /// Determines if the renderer is on the view of this camera or not.
    /// </summary>
    /// <param name="renderer">Renderer to test.</param>
    /// <returns>Returns true if it's on the camera view frustrum or false.</returns>
    public bool TestVisiblityOfRendererOnThisCamera(Renderer renderer)
    {
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
