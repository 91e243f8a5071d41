/*
 * Builds an outgoing message. Each add method queues a pooled holder in order and adds the value's
 * encoded size to byte_total, and createSendByteArray writes them all out. The first two items
 * form the header, followed by a flag byte. Later items form the body, which is compressed into a
 * separate buffer when needCompress is on and the message is large enough. clear pools the holders
 * for reuse.
 */
using System;
using System.Collections;

/**
 * 
 * @description 客户端发送到服务器的对象解析
 */
public class DortaviaSocketSendDataProxy:DisposeData
{
	/// <summary>
	/// This flag also controls logging in DortaviaSocketReceiveDataProxy.
	/// </summary>
	public static bool logEnabled = true;
	private ArrayList data_ls = new ArrayList();
	public static int socket_total;	
	public int socketIndex;
	public short msgHead;
	public int byte_total;
	public static bool needCompress;
	
	public DortaviaSocketSendDataProxy()
	{
		
		
	}
	
	/// <summary>
	/// On the first call only, gives the proxy the next process-wide index; later calls keep it.
	/// Zero means no index yet, so the first index handed out is 1.
	/// </summary>
	public void createIndex()
	{
		if(socketIndex==0)
		{
			socketIndex = ++socket_total;
		}
	}
	
	public override void Dispose()
	{				
		data_ls = null;
	}
	
	public void clear()
	{		
		msgHead = 0;	
		ByteDataBase.cacheList(data_ls);
		data_ls.Clear();
		byte_total = 0;
	}
	
	/// <summary>
	/// Returns item 0, so addMsgHead must be the first add; an empty list throws.
	/// </summary>
	public short getHead()
	{
		return (short)getItemData(0);
	}
	
	private void addItem(object data)
	{		
		data_ls.Add(data);
	}
	
	public void addShortData(short data)
	{
		byte_total+=2;
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_short, data));
	}
	
	public void addFloatData(float data)
	{
		byte_total+=4;
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_float, data));
	}
	
	/// <summary>
	/// Counts the encoded length plus 2, so 5 encoded bytes count as 7, and stores the bytes rather
	/// than the string.
	/// </summary>
	public void addStringData(String data)
	{
		byte[] by = ConvertUtils.stringToByteArray(data);
		byte_total += by.Length+2;
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_string, by));
	}
	
	public void addMsgHead(short data)
	{
		msgHead = data;
		addShortData(data);
	}
	
	public void addLongData(long n)
	{		
		byte_total+=8;
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_long, n));		
	}
	
	public void addByteArray(byte[] data)
	{	
		byte_total+=data.Length;
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_byteArray, data));		
	}

	public void addIntData(int data)
	{
		byte_total+=4;
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_int, data));
	}
	
	public void addByteData(byte data)
	{	
		byte_total+=1;		
		addItem(ByteDataBase.getOne(ByteDataConst.data_type_byte, data));
	}
	
	private object getItemData(int i)
	{
		return (data_ls[i] as ByteDataBase).data;
	}
	
	/// <summary>
	/// Example: byte_total 20 with compression on gives a zip buffer of 21 and a body buffer of 15.
	/// byte_total 15 fails the test 15-4&gt;11 and stays uncompressed.
	/// </summary>
	public SocketLog createSendByteArray()
	{		
		String log = String.Empty;
		ByteArray bytea = new ByteArray(byte_total);
		object data;
		
		//创建压缩包
		ByteArray zipBytea = null;
		ByteArray bodyBytea = null;
		if(byte_total-4>11 && needCompress)
		{
			zipBytea = new ByteArray(byte_total+1);
			bodyBytea = new ByteArray(byte_total-4-1);
		}
		
		for(int i=0;i<this.data_ls.Count;i++)
		{
			ByteDataBase bdb = data_ls[i] as ByteDataBase;
			data = bdb.data;
			
			
			// Items 0 and 1 go to the outer buffer; the remaining items go to the body buffer when
			// compressing.
			if(i>=2)
			{
				if(bodyBytea!=null)
				{
					bdb.write(bodyBytea);
				}else
				{
					bdb.write(bytea);
				}
			}else
			{
				if(zipBytea!=null)
				{
					bdb.write(zipBytea);
				}else
				{
					bdb.write(bytea);
				}
			}
					
			if(logEnabled)
			{
				if(bdb.type == ByteDataConst.data_type_byteArray)
				{
					log += " $byteArray-"+i+":byteArray";
				}else
				{
					log += " $"+bdb.type+"-"+i+":"+data;
				}
			}
			
			// After item 1, a flag byte follows the header: 1 for compressed, 0 for plain. This
			// byte is not counted in byte_total, and the zip buffer is sized byte_total+1.
			if(i==1)
			{
				if(zipBytea!=null)
				{
					zipBytea.WriteByte(1);
				}else
				{
					bytea.WriteByte(0);
				}
			}
		}
		
		// The compressed body follows the flag byte.
		if(zipBytea!=null)
		{
			zipBytea.WriteBytes(bodyBytea.compress());			
			zipBytea.format();
		}
		
		SocketLog s = new SocketLog();
		s.bytea = zipBytea==null?bytea:zipBytea;
		s.log = log;
		// s.data gets bytes only on the uncompressed path; when compressing, all writes go to
		// zipBytea and bodyBytea.
		s.data = bytea;
		return s;
	}	
}
