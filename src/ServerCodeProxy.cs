/*
 * Base for protocol parsers: builds a receive proxy over a buffer, reads the common header, and
 * dumps error payloads.
 */
using DG.Tweening;
using LuaInterface;

/**
 * @description 服务器端口代理
 */
public class ServerCodeProxy:DortaviaDyMonoBehaviour
{
	public ServerCodeProxy()
	{
		
	}
	/* 设定socket错误码
	 */
	protected bool checkIsError(int error)
	{
		return error>100;
	}
	
	protected DortaviaSocketReceiveDataProxy createSocketReceiveDataProxy(ByteArray buf)
	{
		DortaviaSocketReceiveDataProxy proxy = null;
		// With the flag on, reuses a cached proxy, whose clear first returns its old holders to
		// the pools.
		if(DortaviaCore.byteArrayData_flag2)
		{
			if(DortaviaSocketManager.cacheRecSockets.Count>0)
			{
				proxy = DortaviaSocketManager.cacheRecSockets[0];
				proxy.clear();
				DortaviaSocketManager.cacheRecSockets.RemoveAt(0);
			}else
			{
				proxy = new DortaviaSocketReceiveDataProxy();
			}
		}else
		{
			proxy = new DortaviaSocketReceiveDataProxy();
		}
		proxy.setByteArray(buf);		
		// Header: three shorts stored as items 0 to 2, then one byte that is read but not stored.
		proxy.addShortData();
		proxy.addShortData();
		proxy.addShortData();
		proxy.addByteData2();
		return proxy;
	}
	
	
	protected void parserError(DortaviaSocketReceiveDataProxy proxy)
	{		
		// Reads every remaining value as a string.
		while(proxy.bytesAvailable()>0)
		{
			proxy.addMutableString();
		}		
		trace("错误码:"+proxy.getErrorCode()+",协议:"+proxy.getMsgHead());
	}
}
