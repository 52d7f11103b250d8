/*
 * A placeholder HNViewController subclass with no behaviour of its own.
 */
using UnityEngine;

public class ShitlistBoardController : HNViewController
{
}
