/*
 * Builds a dialog layout from segments: callers open a vertical or horizontal segment with Begin,
 * add elements, close it with End, and call Finish. Each new segment keeps the last committed
 * segment as its predecessor so it can stack beneath it. Update then lets a few frames pass and
 * runs UpdateLayout once. That call sorts every segment, rebuilds a failing horizontal segment as
 * a vertical one, resizes the background to the content height and passes half that height to
 * every segment's Move. Reset removes all elements and restarts the cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertDialogComposer : MonoBehaviour
{
    public Transform backgroundTrans;
    public Transform elementParentTrans;

    List<AlertDialogSegment> segments = new List<AlertDialogSegment>();
    AlertDialogSegment currentComposing = null;

    enum Status
    {
        COMPOSING = 0,
        COMPOSE_FINISHED = 1,
        COULD_UPDATE = 3,
    };
    /// <summary>
    /// The state counts frames. Finish sets it to 1, and Update steps it to 2 and then 3. The third
    /// Update after Finish runs UpdateLayout and moves the state to 4, after which Update does
    /// nothing until Reset.
    /// </summary>
    Status state = Status.COMPOSING;

    public void Update()
    {
        if (state < Status.COULD_UPDATE)
        {
            state++;
        }
        else if (state == Status.COULD_UPDATE)
        {
            UpdateLayout();
            state++;
        }
    }

    void UpdateLayout()
    {
        //Sort elements in each segment
        for (int i = 0; i < segments.Count; i++)
        {
            if (!segments[i].Sort())
            {
                if (segments[i] as AlertDialogHorizontalSegment != null)
                {
                    AlertDialogHorizontalSegment horizontalSegment = segments[i] as AlertDialogHorizontalSegment;

                    // A horizontal segment whose buttons do not fit is rebuilt as a vertical one.
                    // The following segment's PreSegment is repointed so that it stacks under the
                    // replacement rather than the discarded segment.
                    segments[i] = horizontalSegment.ConvertToVertical(AlertDialogConstants.SEGMENT_VERTICAL_PADDING);
                    segments[i].Sort();
                    if (i < segments.Count - 1)
                    {
                        segments[i + 1].PreSegment = segments[i];
                    }
                }
            }
        }

        //anchor- point
        float backgroundScaleX = backgroundTrans.localScale.x;
        float backgroundScaleY = 0;

        int segmentCount = segments.Count;
        if (segmentCount > 0)
        {
            AlertDialogSegment lastSegment = segments[segmentCount - 1];
            // Y positions fall below zero as segments stack. A last element at y -300 with height
            // 60 gives a background height of 60 + 42 + 300 = 402; with no segments the height is
            // 0.
            backgroundScaleY = lastSegment.LastElementHeight + AlertDialogConstants.LAST_ELEMENT_PADDING_BOTTOM - lastSegment.LastElementPosY;
        }

        backgroundTrans.localScale = new Vector3(backgroundScaleX, backgroundScaleY, 1);

        float height = backgroundScaleY / 2;
        foreach (AlertDialogSegment segment in segments)
        {
            segment.Move(height);
        }
    }

    public void Reset()
    {
        foreach (AlertDialogSegment segment in segments)
        {
            segment.Remove();
        }

        segments.Clear();
        currentComposing = null;

        state = Status.COMPOSING;
    }

    public void BeginVertical(int padding)
    {
        if (currentComposing != null)
        {
            HNDebug.LogError("Error, Call corresponding End first before you begin a segment.");
            return;
        }

        AlertDialogSegment preSegment = segments.Count > 0 ? segments[segments.Count - 1] : null;

        currentComposing = new AlertDialogVerticalSegment(preSegment, padding);
    }

    public void EndVertical()
    {
        if (currentComposing == null)
        {
            HNDebug.LogError("Error, Call corresponding Begin first before you end a segment");
            return;
        }

        // Segments with no elements are discarded, for example a message segment whose content was
        // empty, so they never become a predecessor.
        if (currentComposing.ElementCount > 0)
        {
            segments.Add(currentComposing);
        }

        currentComposing = null;
    }

    public void BeginHorizontal(int elementWidth)
    {
        if (currentComposing != null)
        {
            HNDebug.LogError("Error, Call corresponding End first before you begin a segment.");
            return;
        }

        AlertDialogSegment preSegment = segments.Count > 0 ? segments[segments.Count - 1] : null;

        currentComposing = new AlertDialogHorizontalSegment(preSegment, elementWidth);
    }

    public void EndHorizontal()
    {
        if (currentComposing == null)
        {
            HNDebug.LogError("Error, Call corresponding Begin first before you end a segment");
            return;
        }

        if (currentComposing.ElementCount > 0)
        {
            segments.Add(currentComposing);
        }

        currentComposing = null;
    }

    /// <summary>
    /// Empty or null content adds nothing and returns null. This must be called between a Begin and
    /// its End, since it adds to the open segment.
    /// </summary>
    public Transform AddElement(ElementPrimitiveType type, string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return null;
        }

        Transform element = CreateDialogPrimitive(type, content);
        currentComposing.Add(element);
        return element;
    }

    public Transform AddInputElement(string hintString, UIInput.KeyboardType keyboardType, UIInput.OnSubmit onSubmit)
    {
        // A negative keyboard type, which AlertDialogData reports when no text field exists, skips
        // the input element.
        if (hintString == null || (int) keyboardType < 0)
        {
            return null;
        }

        Transform element = CreateDialogPrimitive(ElementPrimitiveType.INPUT, hintString);
        UIInput input = element.GetComponent<UIInput>();
        input.type = keyboardType;
        input.onSubmit = onSubmit;

        currentComposing.Add(element);

        return element;
    }

    public void Finish()
    {
        state = Status.COMPOSE_FINISHED;
    }

    private Transform CreateDialogPrimitive(ElementPrimitiveType primitive, string elementContent)
    {
        DialogPrimitiveBaseCreator creator = DialogPrimitiveBaseCreator.Instantiate(primitive, elementContent, transform, elementParentTrans);
        if (creator == null)
        {
            return null;
        }
        return creator.CreatePrimitive(); ;
    }
}
