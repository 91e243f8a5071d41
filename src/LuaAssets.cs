/*
 * Serialized holder for Lua script assets and their paths; it contains no logic.
 */
using UnityEngine;
using System;
using LuaInterface;
using AssemblyCSharp;
using ProtoBuf;
using Debugger;

public class LuaAssets : MonoBehaviour
{
	public TextAsset[] luaBytes;	//一开始就加载的lua,用于自动提示,新框架不需要预先加载lua,所以不需要此变量
	public String[] luaPaths;	//lua脚本路径
}
