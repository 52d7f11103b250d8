/*
 * The avatar names of the two genders, as the avatar prefabs and dressing slugs spell them.
 */
public static class Gender
{
	public const string MALE = "male";
}
