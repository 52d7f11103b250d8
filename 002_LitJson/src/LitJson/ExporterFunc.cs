/*
 * Delegates that write one value to a JsonWriter, in typed and untyped forms.
 */
namespace LitJson
{
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
}
