/*
 * Stands in for NGUI's UIFilledSprite: a sprite drawn only up to its fillAmount.
 */
public class UIFilledSprite : UISprite
{
}
