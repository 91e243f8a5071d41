/*
 * Holds text values in static string fields that stay empty until Init fills each one from
 * Strings.Instance, using a key equal to the field's own name. Callers must run Init once
 * Strings.Instance is ready and read the fields after that. A field added here but not in Init
 * keeps string.Empty.
 */
using UnityEngine;
using System.Security.Cryptography;
using LuaInterface;
public class DortaviaLang  {
	
	/// <summary>
	/// Declaration order is not lookup order: Init assigns each field by name, so the groups below
	/// may sit out of numeric order without effect.
	/// </summary>
	public static string s1 = string.Empty;
	public static string s2 = string.Empty;
	public static string s3 = string.Empty;
	public static string s4 = string.Empty;
	public static string s5 = string.Empty;
	public static string s6 = string.Empty;
	public static string s7 = string.Empty;
	public static string s8 = string.Empty;
	public static string s9 = string.Empty;
	public static string s10 = string.Empty;
	public static string s11 = string.Empty;
	public static string s12 = string.Empty;
	public static string s13 = string.Empty;
	public static string s14 = string.Empty;
	public static string s15 = string.Empty;
	public static string s16 = string.Empty;
	public static string s17 = string.Empty;
	public static string s18 = string.Empty;
	public static string s19 = string.Empty;
	public static string s20 = string.Empty;
	public static string s21 = string.Empty;
	public static string s22 = string.Empty;
	public static string s23 = string.Empty;

	/// <summary>
	/// These four are declared between s23 and s24 but are loaded in Init after s41.
	/// </summary>
	public static string s89 = string.Empty;
	public static string s90 = string.Empty;
	public static string s91 = string.Empty;
	public static string s92 = string.Empty;

	public static string s24 = string.Empty;
	public static string s25 = string.Empty;
	public static string s26 = string.Empty;
	public static string s27 = string.Empty;
	public static string s28 = string.Empty;
	public static string s29 = string.Empty;
	public static string s30 = string.Empty;
	public static string s31 = string.Empty;
	/// <summary>
	/// s311 sits between s31 and s32 both here and in Init.
	/// </summary>
	public static string s311 = string.Empty;
	public static string s32 = string.Empty;
	public static string s33 = string.Empty;
	public static string s34 = string.Empty;
	public static string s35 = string.Empty;
	public static string s36 = string.Empty;
	public static string s37 = string.Empty;
	public static string s38 = string.Empty;
	public static string s39 = string.Empty;
	public static string s40 = string.Empty;
	public static string s41 = string.Empty;


	public static string s200 = string.Empty;

	public static string s203 = string.Empty;
	public static string s204 = string.Empty;
	/// <summary>
	/// Declared in the order 703, 701, 702, 700, which Init repeats.
	/// </summary>
	public static string s703 = string.Empty;
	public static string s701 = string.Empty;
	public static string s702 = string.Empty;
	public static string s700 = string.Empty;
	/// <summary>
	/// Declared last, yet Init loads it right after s200 and before s203.
	/// </summary>
	public static string s77 = string.Empty;


	/// <summary>
	/// Each call reassigns every field declared above with whatever Get returns, so running it
	/// again after Strings.Instance changes refreshes them all at once.
	/// </summary>
	public static void Init(){
		
		// Each key string must match the key in the string table exactly. A typo leaves the field
		// with Get's result for an unknown key rather than causing a compile error.
		s1 = Strings.Instance.Get("s1");
		s2 = Strings.Instance.Get("s2");
		s3 = Strings.Instance.Get("s3");
		s4 = Strings.Instance.Get("s4");
		s5 = Strings.Instance.Get("s5");
		s6 = Strings.Instance.Get("s6");
		s7 = Strings.Instance.Get("s7");
		s8 = Strings.Instance.Get("s8");
		s9 = Strings.Instance.Get("s9");
		s10 = Strings.Instance.Get("s10");
		s11 = Strings.Instance.Get("s11");
		s12 = Strings.Instance.Get("s12");
		s13 = Strings.Instance.Get("s13");
		s14 = Strings.Instance.Get("s14");
		s15 = Strings.Instance.Get("s15");
		s16 = Strings.Instance.Get("s16");
		s17 = Strings.Instance.Get("s17");
		s18 = Strings.Instance.Get("s18");
		s19 = Strings.Instance.Get("s19");
		s20 = Strings.Instance.Get("s20");
		s21 = Strings.Instance.Get("s21");
		s22 = Strings.Instance.Get("s22");
		s23 = Strings.Instance.Get("s23");
		s24 = Strings.Instance.Get("s24");
		s25 = Strings.Instance.Get("s25");
		s26 = Strings.Instance.Get("s26");
		s27 = Strings.Instance.Get("s27");
		s28 = Strings.Instance.Get("s28");
		s29 = Strings.Instance.Get("s29");
		s30 = Strings.Instance.Get("s30");
		s31 = Strings.Instance.Get("s31");
		s311 = Strings.Instance.Get("s311");
		s32 = Strings.Instance.Get("s32");
		s33 = Strings.Instance.Get("s33");
		s34 = Strings.Instance.Get("s34");
		s35 = Strings.Instance.Get("s35");
		s36 = Strings.Instance.Get("s36");
		s37 = Strings.Instance.Get("s37");
		s38 = Strings.Instance.Get("s38");
		s39 = Strings.Instance.Get("s39");
		s40 = Strings.Instance.Get("s40");
		s41 = Strings.Instance.Get("s41");
		// The group declared between s23 and s24 is loaded here instead.
		s89 = Strings.Instance.Get("s89");
		s90 = Strings.Instance.Get("s90");
		s91 = Strings.Instance.Get("s91");
		s92 = Strings.Instance.Get("s92");

		// These assignments are independent of each other, so their order differs from the
		// declarations without changing any result.
		s200 = Strings.Instance.Get("s200");
		s77 = Strings.Instance.Get("s77");

		s203 = Strings.Instance.Get("s203");
		s204 = Strings.Instance.Get("s204");
		s703 = Strings.Instance.Get("s703");
		s701 = Strings.Instance.Get("s701");
		s702 = Strings.Instance.Get("s702");
		s700 = Strings.Instance.Get("s700");
	}
		
}
