/*
 * Declares an empty abstract MonoBehaviour base with two empty subclasses, one per comic mode.
 */
using UnityEngine;

public abstract class ComicSceneModeBaseController : MonoBehaviour
{
	
}

public class ComicSceneModeNormalController : ComicSceneModeBaseController
{
	
}

public class ComicSceneModeAnimatedController : ComicSceneModeBaseController
{
	
}
