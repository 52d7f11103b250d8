/*
 * Names five JSON contexts: inside an array, inside an object, not a property, property, and
 * value.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
