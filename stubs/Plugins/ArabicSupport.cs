// Stand-in for the ArabicSupport plug-in, whose ArabicFixer joins Arabic letters into their
// presentation forms (optionally with tashkeel and Hindu digits) for engines that cannot shape
// Arabic text. This stand-in is a plain pass-through: Fix returns the text as it is, unshaped.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			return str;
		}
	}
}
