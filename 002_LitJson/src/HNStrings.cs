/*
 * The game's string table: the text of each HNString key, and of the few keys asked for by name,
 * read once from HNStrings.txt, which is built into the assembly. A key without text reads as its
 * own name, so server slugs asked for by name show as they are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

public static class HNStrings
{
	static readonly Dictionary<string, string> table = Load();

	public static string Get(HNString key)
	{
		return Get(key.ToString());
	}

	// Some callers give the key by its number in HNString.
	public static string Get(int key)
	{
		return Get((HNString)key);
	}

	public static string Get(string key)
	{
		string text;
		return table.TryGetValue(key, out text) ? text : key;
	}

	// The text for a status code of the account service: the key is the name of the StatusInfo
	// constant holding that code; codes without a text of their own read as UNEXPECTED_ERROR.
	// StatusInfo is found by name, so the table does not depend on the account-service code that
	// calls this.
	public static string GetForSSOError(int errorCode)
	{
		Type statusInfo = typeof(HNStrings).Assembly.GetType("StatusInfo");
		if (statusInfo != null)
		{
			foreach (FieldInfo field in statusInfo.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (field.IsLiteral && errorCode.Equals(field.GetRawConstantValue()) && table.ContainsKey(field.Name))
				{
					return table[field.Name];
				}
			}
		}
		return Get(HNString.UNEXPECTED_ERROR);
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> texts = new Dictionary<string, string>();
		using (StreamReader reader = new StreamReader(typeof(HNStrings).Assembly.GetManifestResourceStream("HNStrings.txt")))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				int tab = line.IndexOf('\t');
				if (tab > 0 && !line.StartsWith("#"))
				{
					texts[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
			}
		}
		return texts;
	}
}
