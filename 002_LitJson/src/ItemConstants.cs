/*
 * Shared item constants: a tag, a resource path prefix, a render queue offset and ownership flags.
 */
using UnityEngine;

public class ItemConstants
{
	public const string ITEM_TAG = "Item";
	public const string ITEM_ROOT_PATH = "DuelItem/";
	
	public const int RENDER_QUEUE_OFFSET = 140;

	public const bool BELONGS_TO_PLAYER = true;	
	public const bool BELONGS_TO_OPPONENT = false; 
}
