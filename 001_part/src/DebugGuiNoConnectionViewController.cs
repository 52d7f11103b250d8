/*
 * Holds the start-scene popup that DebugGuiNoConnection compares against UIPopupList.current.
 */
using UnityEngine;

public class DebugGuiNoConnectionViewController : HNViewController
{
    public UIPopupList startSceneOptions;
}
