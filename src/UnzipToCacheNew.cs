/*
 * Background job that reads a zip archive from `streamBytes`, compiles every non-empty file entry
 * into a Lua function in a fresh LuaState, and stores each function under a dotted module name.
 * The finished dictionary is pushed to `completeCall`, or the exception to `errorCall`;
 * `killThread` then runs in both cases, as it also does when stopped between entries.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using Debugger;
using LuaInterface;
using ICSharpCode.SharpZipLib.Zip;

public class UnzipToCacheNew:ThreadBase
{
	public RequestMessageQueue progressCall;	//解压进度回调消息列表
	public RequestMessageQueue completeCall;	//解压完成回调消息列表
	public RequestMessageQueue errorCall;		//解压错误回调消息列表
	public LuaState luaState;					//是否制作lua缓存线程
	public string	clientURL;					//解压文件地址
	private MemoryStream fs;					//解压流
	public string		Password;				//文件解压密码
	public byte[]		streamBytes;
	/// <summary>
	/// Module name to compiled chunk; handed over whole when the job completes.
	/// </summary>
	private Dictionary<string,LuaFunction> luacache=new Dictionary<string, LuaFunction>();
	
	public UnzipToCacheNew()
	{
	
	}
	public void unzip()	
	{
		trace("unzip start 1",streamBytes.Length);
		ZipStrings.CodePage = 0;
		fs=new MemoryStream(streamBytes);	//让解压回调
		// 8 MiB scratch buffer, replaced by a larger one when an entry does not fit.
		byte[] data=new byte[1024*1024*8];
		try
		{
			using (ZipInputStream s = new ZipInputStream(fs))
			{
				s.Password = Password;
				ZipEntry theEntry;			//文件属性
				LuaState l=LuaScriptMgr.Instance.getLuaStateNew();
				int size;
				while ((theEntry = s.GetNextEntry()) != null)
				{
					// A null thread means the job was stopped, so it returns without posting any
					// result.
					if(thread==null)
					{
						return;
					}
					string fileName = Path.GetFileName(theEntry.Name);	//文件名称
					size = (int)theEntry.Size;
					// Directory entries have an empty file name; entries of zero or unknown size
					// are skipped.
					if ( fileName != String.Empty&&size>0)
					{
						if(data.Length<size)
						{
							data=new byte[size];
							trace("UnzipToCacheNew data max",size);
						}
						//读取数据
						s.ReadExactly(data, 0,size);	//fs可能包含多个文件，数据流读取方式不能读取总流
						// Example: "ui/main.lua" becomes "ui/main" and then the module name
						// "ui.main".
						string[] names=theEntry.Name.Split('.');	//第一个. 前面部分表示包名
						string luaName=names[0].Replace('/','.');	//lua包名称
						// Saving and restoring the stack top stops it from growing with each
						// entry.
						int top=l.LuaGetTop();
						if(l.LuaLoadBuffer(data, size,luaName)==0)
						{
							int reference=l.ToLuaRef();
							// A second entry with the same module name makes `Add` throw, which
							// ends the job through the error path.
							luacache.Add(luaName, l.GetFunction(reference));
						}
						else
						{
							// On a failed load, the error message sits on top of the stack; it is
							// logged and the entry is skipped.
							string error=l.LuaToString(-1);
							trace(error);
						}
						l.LuaSetTop(top);
					}
				}
			}
		}
		catch(System.Exception e)
		{
			trace(e.ToString());
			if(errorCall!=null)
			{
				errorCall.push(new RequestMessage(this,e));
			}
			trace("unzip error 2");
			killThread();
			return;
		}
		trace("unzip end: "+clientURL);
		if(completeCall!=null)
		{
			completeCall.push(new RequestMessage(this,luacache));
		}
		killThread();
	}
	/// <summary>
	/// Disposes the stream, removes this job from `UnZipThread`, and then lets the base class stop
	/// the thread.
	/// </summary>
	public override void killThread()
	{
		if(fs!=null)
		{
			fs.Dispose();
		}
		UnZipThread.removeDownThread(this);
		base.killThread();
	}
}
