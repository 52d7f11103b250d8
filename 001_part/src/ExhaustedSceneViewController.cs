/*
 * View controller for the exhausted popup; adds nothing to its base.
 */
using UnityEngine;

public class ExhaustedSceneViewController : HNViewController
{
}
