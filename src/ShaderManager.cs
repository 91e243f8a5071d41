/*
 * Passes shader lookups by name straight to Unity's Shader.Find.
 */
using UnityEngine;

public class ShaderManager
{
	public static Shader Find (string name)
	{
		return Shader.Find (name);
	}
}
