using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the chosen language, from the strings table in Resources ("Strings"):
/// tab-separated, a header row of language names as LanguageType spells them after the key
/// column, then one row a key.
/// </summary>
public static class TextLocalization {

	private static Dictionary<string, string[]> table;
	private static string[] languages;
	private static int englishColumn = 1;
	private static int currentColumn = 1;

	/// <summary>
	/// Loads the table once; later calls do nothing.
	/// </summary>
	public static void Init ()
	{
		if (table != null) {
			return;
		}
		table = new Dictionary<string, string[]> ();
		TextAsset asset = Resources.Load ("Strings") as TextAsset;
		string[] lines = asset.text.Split ('\n');
		languages = lines [0].TrimEnd ('\r').Split ('\t');
		englishColumn = System.Array.IndexOf (languages, LanguageType.English.ToString ());
		currentColumn = englishColumn;
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines [i].TrimEnd ('\r').Split ('\t');
			if (cells [0].Length > 0) {
				table [cells [0]] = cells;
			}
		}
	}

	/// <summary>
	/// A language the table has no column for falls back to English.
	/// </summary>
	public static void SelectLanguage (string name)
	{
		Init ();
		currentColumn = System.Array.IndexOf (languages, name);
		if (currentColumn < 0) {
			currentColumn = englishColumn;
		}
	}

	/// <summary>
	/// The text in the chosen language; English where its cell is empty; the key itself when the
	/// table lacks the key.
	/// </summary>
	public static string Get (string key)
	{
		Init ();
		string[] row;
		if (!table.TryGetValue (key, out row)) {
			return key;
		}
		if (currentColumn < row.Length && row [currentColumn].Length > 0) {
			return row [currentColumn];
		}
		return row [englishColumn];
	}
}
