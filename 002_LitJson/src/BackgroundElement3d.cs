/*
 * Builds a width out of repeated copies of its first child, each placed one fixed step further
 * along. Awake takes that step from the first two children, or from a lone child's offset to the
 * parent origin, and treats its length as one unit. The width setter clones the first child until
 * enough blocks exist, then shows children in index order until their units cover the width and
 * hides the rest. Blocks are only hidden, never destroyed.
 */
using UnityEngine;

// 3D background element is made of several repeatable unit
// Each unit has two parts. The second one starts where the first one end, and the first one starts where the second one ends
// Also, use this instead of texture mapping
public class BackgroundElement3D: BackgroundElement {
	#region Public Properties

    public override float width
    {
        set
        {
			base.width = value;

			// Widths below one unit are raised to one unit.
			wantedWidth = value > unitWidth ? value : unitWidth;
			
			// Example: unitWidth 2 and width 5 with two blocks adds one clone at startPos +
			// difference * 2, giving 3 blocks that cover 6.
			while (blockCount * unitWidth < wantedWidth)
			{
				GameObject t_block = (GameObject)Instantiate(block);
				// The name is set before reparenting, so childCount equals the new block's index;
				// a prefix Rock with two children gives Rock2.
				t_block.name = namePrefix + transform.childCount;
				t_block.transform.parent = transform;
				t_block.transform.localPosition = startPos + difference * blockCount;
				t_block.transform.localRotation = block.transform.localRotation;
				t_block.transform.localScale = block.transform.localScale;
				++blockCount;
			}
			
			int currentBlockIndex = 0;
			float currentWidth = 0.0f;
			// Continuing the example, children 0, 1 and 2 become active as the covered width goes
			// 0, 2, 4, and reaching 6 ends the loop.
			while (currentBlockIndex < transform.childCount && currentWidth < wantedWidth)
			{
				
				transform.GetChild(currentBlockIndex).gameObject.SetActive(true);
				++currentBlockIndex;
				currentWidth += unitWidth;
			}
			
			for (; currentBlockIndex < transform.childCount; ++currentBlockIndex)
			{
				transform.GetChild(currentBlockIndex).gameObject.SetActive(false);
			}
			
        }
        get
        {
            return wantedWidth;
        }
    }

	#endregion
	#region Private
	
	private GameObject block;
	private GameObject block2;
	private string namePrefix;
	
	private Vector3 startPos; // start position of unit
	private Vector3 difference;
	
	private float unitWidth;
	private float wantedWidth;
	
	private int blockCount = 2;
	
	#endregion
	
	#region Hooks
	
	void Awake()
	{
		if (transform.GetChildCount() == 1)
		{
			block = transform.GetChild(0).gameObject;
			blockCount = 1;
			
			startPos = block.transform.localPosition;
			// With a single child the step runs from that child back to the parent origin, so the
			// first clone lands at the origin.
			difference = -block.transform.localPosition;
		}
		else
		{
			block = transform.GetChild(0).gameObject;
			block2 = transform.GetChild(1).gameObject;
			blockCount = 2;
			
			startPos = block.transform.localPosition;
			difference = block2.transform.localPosition - block.transform.localPosition;
		}
		
		unitWidth = difference.magnitude;
		// Starting value that width returns before any set; the setter replaces it.
		wantedWidth = unitWidth * 1.9f;
		
		int nameLength = block.name.Length;
		// A trailing 0 is dropped from the first child's name so clones carry their own number in
		// its place.
		namePrefix = block.name[nameLength - 1] == '0' ? block.name.Substring(0, nameLength - 1) : block.name;
	}
	
	#endregion
}
