/*
 * Drives a bar from a position clamped to 0 through 1. The foreground's width becomes that
 * fraction of the background's x scale, and the head sits at the remaining fraction plus
 * headOffset.
 */
using UnityEngine;

public class Rip: MonoBehaviour {

    public GameObject background;
    public BackgroundElement2D foreground;
    public GameObject head;
    public float headOffset;

    private float _position;
    public float position
    {
        set
        {
            float val = Mathf.Clamp01(value);
            // The head is hidden near either end; with scale 10 and position 0.3 the foreground is
            // 3 wide and the head sits at headOffset + 7.
            head.renderer.enabled = (val > 0.01f && val < 0.99f);
            Vector3 pos = head.transform.localPosition;
            pos.x = headOffset + (1.0f - val) * background.transform.localScale.x;
            head.transform.localPosition = pos;
            foreground.width = val * background.transform.localScale.x;
            _position = val;
        }
        get
        {
            return _position;
        }
    }


    void Start()
    {
        foreground.width = 0.0f;
    }
}
