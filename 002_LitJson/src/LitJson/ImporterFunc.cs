/*
 * Delegates that convert one parsed JSON input into another value, in typed or untyped form.
 */
namespace LitJson
{
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
	internal delegate object ImporterFunc(object input);
}
