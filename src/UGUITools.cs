/*
 * Text and UI helpers. They strip control, private-use and unassigned characters from strings,
 * optionally emoji ranges as well, build a GameObject's hierarchy path, and add up glyph advances
 * to measure text width.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class UGUITools
{
	/// <summary>
	/// Character-class subtraction keeps \n while removing every other Cc, Co and Cn character,
	/// including \r and \t.
	/// </summary>
	private static Regex illegal = new Regex ("[\\p{Cc}\\p{Co}\\p{Cn}-[\\n]]");
	private static Regex emoji = new Regex ("\\p{Cs}|[\u2600-\u27BF\uFE0F\u200D\u20E3]");

	public static string replaceIllegalTextWithoutEmoji (string text)
	{
		return illegal.Replace (text, string.Empty);
	}

	public static string replaceIllegalText (string text)
	{
		// Runs the illegal filter first, then the emoji one. \p{Cs} removes both halves of any
		// surrogate pair, so every character outside the basic plane is dropped.
		return emoji.Replace (replaceIllegalTextWithoutEmoji (text), string.Empty);
	}

	public static string GetHierarchy (GameObject obj)
	{
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) {
			// Builds the path root-first: "Btn" under "Panel" under "Canvas" yields
			// "Canvas/Panel/Btn".
			path = t.name + "/" + path;
		}
		return path;
	}

	public static int calcTextWidth (UnityEngine.UI.Text text, string str)
	{
		// Glyphs are requested into the font texture first, because GetCharacterInfo has no data
		// for characters that are not yet in it.
		text.font.RequestCharactersInTexture (str, text.fontSize, text.fontStyle);
		int w = 0;
		CharacterInfo ch;
		foreach (char c in str) {
			text.font.GetCharacterInfo (c, out ch, text.fontSize, text.fontStyle);
			w += ch.advance;
		}
		return w;
	}
}
