/*
 * Destroys its own GameObject life seconds after Start, so every instance removes itself.
 */
using UnityEngine;

public class BulletHoleAutoDestructor : MonoBehaviour
{
    public float life;

    private void Start()
    {
        Invoke("AutoDestruct", life);
    }

    private void AutoDestruct()
    {
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }
}
