/*
 * Static registry for the socket protocol. code_ls maps numeric message codes to event names,
 * taken from public short fields of C# objects or from Lua tables. parser_ls maps method names to
 * C# methods, and parserLua_ls maps them to Lua table names. invokeMethod looks up a name and runs
 * the matching parser on a received buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;

/**
 * @description 协议解析中心
 */
public class ServerCodeCollection:DortaviaDyMonoBehaviour
{
	private static Type socketRecProxy;

	static Dictionary<short,string> code_ls = new Dictionary<short, string>();

	public static Dictionary<string,MethodCls> parser_ls = new Dictionary<string, MethodCls> ();
	public static Dictionary<string,string> parserLua_ls = new Dictionary<string, string> ();
	/**
	 * 初始化服务器端口
	 */
	public static void initServerInterface(ArrayList cls_ls)
	{
		if(cls_ls==null)
		{
			return ;
		}
		for(int i=0;i<cls_ls.Count;i++)
		{
			Type t = cls_ls[i].GetType();
			_initServerInterface(t);
		}
	}
	/**
	 * 加入Lua端口解析
	 */
	public static void addServerInterfaceLua(LuaTable tab,string tabname)
	{
		if(tab==null || tab.Keys==null)
		{
			return;
		}
		ArrayList keys = DortaviaMathUtils.EnumeratorToArray(tab.Keys.GetEnumerator());
		for(int i=0;i<keys.Count;i++)
		{
			// Table keys are names and values are codes; a value outside the short range makes
			// Convert.ToInt16 throw.
			addCode((short)System.Convert.ToInt16(tab[(String)keys[i]]),(String)keys[i]);
		}
		tab.Release();
		tab = null;
	}
	
	private static void _initServerInterface(Type obj)
	{
		FieldInfo[] ars = obj.GetFields();
		int len = ars.Length;
		for(int i=0;i<len;i++)
		{
			string nam = ars[i].Name;
			// The Type is passed as the target, so fields are read as statics, and every public
			// field must be a static short or this throws. Codes of 0 or less are skipped.
			short code = (short)ars[i].GetValue(obj);
			if(code>0)
			{
				addCode(code,nam);
			}
		}
	}
	
	public static String getSocketEvent(short id)
	{
		if(code_ls.ContainsKey(id))
		{
			return code_ls[id];
		}
		return String.Empty;
	}
	
	/// <summary>
	/// Zero is ignored; a repeated code logs a warning and keeps its first name.
	/// </summary>
	private static void addCode(short code,string evt)
	{
		if(code==0)
		{
			return;
		}
		if(code_ls.ContainsKey(code))
		{
			DortaviaDebug.LogWarning("server code error,",code);
			return;
		}
		code_ls.Add(code,evt);
	}
	
	public static void clear()
	{
		code_ls.Clear();
		parser_ls.Clear ();
		parserLua_ls.Clear ();
	}
	/**
	 * 初始化解析方法
	 */
	public static void initParserServerCode(ArrayList cls_ls)
	{
		if(cls_ls==null)
		{
			return ;
		}
		for(int i=0;i<cls_ls.Count;i++)
		{
			Type t = cls_ls[i].GetType();
			_initParserServerCode(t,cls_ls[i]);
		}
	}

	public static void addParserServerCodeLua(LuaTable tab,string tabname)
	{
		ArrayList keys = DortaviaMathUtils.EnumeratorToArray(tab.Keys.GetEnumerator());
		for(int i=0;i<keys.Count;i++)
		{
			string nam = (String)keys[i];
			// Maps each key to its table name; a key already present makes Add throw.
			parserLua_ls.Add(nam,tabname);
		}
		tab.Release();
		tab = null;
	}
	
	private static void _initParserServerCode(Type obj,object o)
	{
		// GetMethods includes inherited public methods. Only names containing "msg" in any letter
		// case are registered, and a duplicate name is logged while the first entry is kept.
		MethodInfo[] ars = obj.GetMethods();
		int len = ars.Length;
		for(int i=0;i<len;i++)
		{
			string nam = ars[i].Name;
			MethodCls s = new MethodCls();
			s.name = nam;
			s.type = obj;
			s.method = ars[i];
			s.obj = o;
			if(nam.ToLower().IndexOf("msg")!=-1)
			{
				try
				{
					parser_ls.Add(nam,s);
				}catch
				{
					LogError("_initParserServerCode eror",nam);
				}
			}
		}
	}

	/// <summary>
	/// C# parsers take precedence over Lua. A Lua parser is called as "table.name" with the buffer,
	/// and its result is converted to the receive proxy type. Unknown names return null.
	/// </summary>
	public static DortaviaSocketReceiveDataProxy invokeMethod(string nam,ByteArray b)
	{
		if(parser_ls.ContainsKey(nam))
		{
			return parser_ls[nam].invokeMethod(b);
		}else if(parserLua_ls.ContainsKey(nam))
		{
			if(socketRecProxy==null)
			{
				socketRecProxy = typeof(DortaviaSocketReceiveDataProxy);
			}
			return DortaviaCallLuaTool.callLuaReObject(parserLua_ls[nam]+"."+nam,b,SceneEnum.scene0,socketRecProxy);
		}
		return null;
	}
}
