/*
 * Lays a segment's elements side by side at one fixed width, spread across the dialog's inner
 * width below the previous segment. Each added element has its collider and sprites stretched to
 * that width. Sort reports false when a button label is wider than its border. ConvertToVertical
 * then moves the elements, rescaled to the full inner width, into a vertical segment.
 */
using UnityEngine;

public class AlertDialogHorizontalSegment : AlertDialogSegment
{
    public float elementWidth { get; private set; }

    public AlertDialogHorizontalSegment(AlertDialogSegment _preSegment, float _elementWidth)
    {
        preSegment = _preSegment;
        elementWidth = _elementWidth;
    }

    public override void Add(Transform newElement)
    {
        base.Add(newElement);
        SetElementScale(newElement, elementWidth);
    }

    /// <summary>
    /// The widest sprite is set to the target width and every other sprite changes by the same
    /// amount. With sprites 300 and 280 wide and a target of 240, they become 240 and 220.
    /// </summary>
    private void SetElementScale(Transform element, float targetWidth)
    {
        //Reset all sprites and BoxCollider's scale
        //by the rule, bottonWidth of Title and Input is always larged than BoxCollider's size
        BoxCollider collider = element.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.size = new Vector3(targetWidth, collider.size.y, collider.size.z);
        }

        UISprite widestSprite = null;
        float oriWidth = 0;

        UISprite[] sprites = element.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            // When widths are equal, the later sprite wins.
            if (sprite.transform.localScale.x >= oriWidth)
            {
                oriWidth = sprite.transform.localScale.x;
                widestSprite = sprite;
            }
        }

        float changeWidth = targetWidth - oriWidth;

        foreach (UISprite sprite in sprites)
        {
            float spriteWidth = 0;
            if (sprite == widestSprite)
            {
                spriteWidth = targetWidth;
            }
            else
            {
                spriteWidth = sprite.transform.localScale.x + changeWidth;
            }

            float spriteHeight = sprite.transform.localScale.y;
            sprite.transform.localScale = new Vector3(spriteWidth, spriteHeight, 1);
        }
    }

    override public bool Sort()
    {
        int elementCount = elements.Count;

        if (elementCount == 0)
        {
            return true;
        }

        float preSegmentYBottom = 0;
        if (preSegment != null)
        {
            // Y is placed one padding below the bottom of the previous segment's last element.
            preSegmentYBottom = preSegment.LastElementPosY - preSegment.LastElementHeight - AlertDialogConstants.SEGMENT_VERTICAL_PADDING;
        }

        // Two 240-wide elements leave (492 - 480) / 1 = 12 between them, and posX gives -126 and
        // 126, centring the row. A single 240-wide element gets no padding and sits at -126.
        float padding = elementCount > 1 ? (AlertDialogConstants.DIALOG_FIXED_WIDTH_INNER - elementCount * elementWidth) / (elementCount - 1) : 0;

        for (int i = 0; i < elementCount; i++)
        {
            //check width
            if (!CheckIdealWidthSuitable(elements[i]))
            {
                return false;
            }

            float posX = (elementWidth - AlertDialogConstants.DIALOG_FIXED_WIDTH_INNER) / 2 + (elementWidth + padding) * i;

            elements[i].localPosition = new Vector3(posX, preSegmentYBottom, 0);
        }

        return true;
    }

    private bool CheckIdealWidthSuitable(Transform element)
    {
        if (element.name.StartsWith("StandardButton_"))
        {
            Transform labelTrans = element.FindChild("Label");
            Transform borderTrans = element.FindChild("Border");

            if (labelTrans.localScale.x > borderTrans.localScale.x)
            {
                return false;
            }
        }

        return true;
    }

    public AlertDialogVerticalSegment ConvertToVertical(int padding)
    {
        AlertDialogVerticalSegment segment = new AlertDialogVerticalSegment(preSegment, padding);

        foreach (Transform element in elements)
        {
            // The full inner width lets each button span the dialog once stacked.
            SetElementScale(element, AlertDialogConstants.DIALOG_FIXED_WIDTH_INNER);
            segment.Add(element);
        }

        return segment;
    }
}
