/*
 * Stands in for NGUI's UISlicedSprite: a sprite whose border stays unscaled (nothing is drawn here).
 */
public class UISlicedSprite : UISprite
{
}
