/*
 * Singleton that lazily creates and caches UI materials, each from the shader named "UI/" plus the
 * material name. Each getter builds its material on the first call and returns the same one
 * afterwards.
 */
using UnityEngine;

public class UIMaterialManager
{
	public static UIMaterialManager instance = new UIMaterialManager ();
	private Material uiGray;
	private Material uiGrayETC1;
	private Material uiNoDepthTestRawImage;
	private Material uiNoDepthTestText;

	private Material create (string name)
	{
		// For "uiGray" the shader looked up is "UI/uiGray", and the material takes the bare name.
		Material m = new Material (ShaderManager.Find ("UI/" + name));
		m.name = name;
		return m;
	}

	/// <summary>
	/// The getters use these name methods, so changing a returned string changes which shader is
	/// looked up.
	/// </summary>
	public string uiGrayMaterialName ()
	{
		return "uiGray";
	}

	public string uiGrayETC1MaterialName ()
	{
		return "uiGrayETC1";
	}

	public string getETC1KeyWordStr ()
	{
		return "ETC1_EXTERNAL_ALPHA";
	}

	public Material getMaterialUIGray ()
	{
		// Unity's == also treats a destroyed material as null, so a destroyed cache is rebuilt on
		// the next call.
		if (uiGray == null) {
			uiGray = create (uiGrayMaterialName ());
		}
		return uiGray;
	}

	public Material getMaterialUIGrayETC1 ()
	{
		if (uiGrayETC1 == null) {
			uiGrayETC1 = create (uiGrayETC1MaterialName ());
			// The keyword is enabled once, when the material is created, and then stays on the
			// cached instance.
			uiGrayETC1.EnableKeyword (getETC1KeyWordStr ());
		}
		return uiGrayETC1;
	}

	public Material getMaterialuiNoDepthTestRawImage ()
	{
		if (uiNoDepthTestRawImage == null) {
			uiNoDepthTestRawImage = create ("uiNoDepthTestRawImage");
		}
		return uiNoDepthTestRawImage;
	}

	public Material getMaterialuiNoDepthTestText ()
	{
		if (uiNoDepthTestText == null) {
			uiNoDepthTestText = create ("uiNoDepthTestText");
		}
		return uiNoDepthTestText;
	}

	public void playDissolve ()
	{
	}
}
