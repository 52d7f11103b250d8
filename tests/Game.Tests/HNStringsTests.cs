/*
 * Checks the string table against the game's source. Every key the code names through HNString or
 * HNStrings.Get must have non-blank text in the tab-separated table, equal to what HNStrings.Get
 * returns, and format texts must fill their placeholders.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The string table: every key the game's code asks for has its text, and format texts take their arguments.
public class HNStringsTests
{
	[Fact]
	public void EveryKeyTheCodeUsesHasText()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln")))
			root = Path.GetDirectoryName(root);
		string code = string.Concat(new[] { "001_part/src", "002_LitJson/src" }
			.SelectMany(dir => Directory.GetFiles(Path.Combine(root, dir), "*.cs", SearchOption.AllDirectories))
			.Select(File.ReadAllText));
		// Group 1 holds a name after HNString. and group 2 a literal given to Get; "HNStrings.Get"
		// never matches the first branch, since its s comes before the dot.
		string[] keys = Regex.Matches(code, @"HNString\.(\w+)|HNStrings\.Get\s*\(\s*""(\w+)""")
			.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).Distinct().ToArray();
		// ToDictionary throws on a repeated key, so a duplicate in the table also fails the test.
		var table = File.ReadAllLines(Path.Combine(root, "002_LitJson/src/HNStrings.txt"))
			.Where(line => !line.StartsWith("#") && line.Contains('\t'))
			.ToDictionary(line => line.Split('\t')[0], line => line.Split('\t')[1].Replace("\\n", "\n"));

		// A low count means the scan found too few files or matches.
		Assert.True(keys.Length > 250);
		Assert.All(keys, key => Assert.True(table.ContainsKey(key) && table[key].Trim().Length > 0, key + " has no text"));
		Assert.All(keys, key => Assert.Equal(table[key], HNStrings.Get(key)));
	}

	[Fact]
	public void TextsTakeTheirArgumentsAndKeysTheirNumbers()
	{
		Assert.Equal("Reach level 5 to buy Colt.", string.Format(HNStrings.Get(HNString.ITEM_LOCKED), 5, "Colt"));
		// Arguments 1, 2 and 3 must come out as 01:02:03, so the text pads each one to two digits.
		Assert.Equal("01:02:03 left", string.Format(HNStrings.Get(HNString.INFO_FORMAT_SAFE_LIFETIME_BUY_FOR_HOUR), 1, 2, 3));
		Assert.Equal(HNStrings.Get(HNString.PLEASE_UPDATE), HNStrings.Get(132));
		Assert.Equal("saloon_bar", HNStrings.Get("saloon_bar"));
	}
}
