/*
 * What a comic scene is to its mode controllers (ComicSceneModeNormalController,
 * ComicSceneModeAnimatedController). They ask nothing of it yet.
 */
public interface IComicSceneModeDelegate
{
}
