/*
 * Resizes a renderer as a fraction of its first-seen scale and sets the texture tiling to the same
 * fraction, so a size of (0.5, 1) halves the width and shows half the texture. The width and
 * height setters both go through size, which clamps negatives to zero.
 */
using UnityEngine;

public class CroppedImage : MonoBehaviour {
    Vector2 _size = Vector2.one;
    public bool flipX = false;
    public bool flipY = false;
    /// <summary>
    /// Zero means not yet captured; the size setter captures the scale on first use rather than in
    /// a Unity hook.
    /// </summary>
    Vector3 originalScale = Vector3.zero;
    public Vector2 size
    {
        set
        {
            Vector2 newSize;
            newSize.x = value.x > 0? value.x: 0;
            newSize.y = value.y > 0? value.y: 0;
            _size = newSize;

            // A near-zero squared length is read as not yet captured.
            if(originalScale.sqrMagnitude < 0.01f)
                originalScale = renderer.transform.localScale;
            
            renderer.transform.localScale = new Vector3(newSize.x * originalScale.x, newSize.y * originalScale.y, originalScale.z);
            
            // Flipping negates only the texture tiling; the transform scale stays positive.
            if(flipX)
                newSize.x *= -1;
            if(flipY)
                newSize.y *= -1;

            renderer.material.mainTextureScale = newSize;
        }

        get
        {
            return _size;
        }
    }

    public float width
    {
        set
        {
            size = new Vector2(value, _size.y);
        }
        get
        {
            return _size.x;
        }
    }
    public float height
    {
        set
        {
            size = new Vector2(_size.x, value);
        }

        get
        {
            return _size.y;
        }
    }
}
