/*
 * Parses one received message. Values are read from the bound ByteArray in order, and each is
 * wrapped in a pooled holder appended to data_ls, so an item's index equals its read order.
 * ServerCodeProxy reads a header of three shorts first, and getMsgHead, getMsgBack and
 * getErrorCode read those back at indices 0, 1 and 2. clear returns the holders to the pools so
 * the proxy itself can be reused.
 */
using System;
using System.Collections;

/**
 * 
 * @description 客户端收到服务器的数据后解析成对象
 * 
 */
public class DortaviaSocketReceiveDataProxy:DisposeData
{
	private ByteArray byteBa;
	private ArrayList data_ls = new ArrayList();
	
	public DortaviaSocketReceiveDataProxy()
	{
		
		
	}
	
	/// <summary>
	/// Unlike clear, this drops the list and clears the buffer without pooling the holders; the
	/// proxy cannot be used afterwards.
	/// </summary>
	public override void Dispose()
	{				
		data_ls = null;
		if(byteBa!=null)
		{
			byteBa.Clear();
		}
		byteBa = null;
	}

	public void clear()
	{		
		byteBa = null;
		ByteDataBase.cacheList(data_ls);
		data_ls.Clear();
	}
	
	public void setByteArray(ByteArray ba)
	{
		// Links the buffer back to this proxy before adopting it.
		ba.socketRec = this;
		byteBa = ba;
	}
	
	/// <summary>
	/// If no buffer is bound, creates one sized to this first payload, then passes the bytes to
	/// setByte.
	/// </summary>
	public void setData(byte[] b)
	{
		if(byteBa==null)
		{
			byteBa = new ByteArray(b.Length);
		}
		byteBa.setByte(b);
	}
	
	public void clone()
	{
		this.setByteArray(this.byteBa.clone());
	}
	
	/// <summary>
	/// The copy gets a cloned buffer but an empty item list.
	/// </summary>
	public DortaviaSocketReceiveDataProxy cloneProxy()
	{
		DortaviaSocketReceiveDataProxy p = new DortaviaSocketReceiveDataProxy();
		p.setByteArray(this.byteBa.clone());
		return p;
	}
	
	public int position
	{
		set
		{
			byteBa.position = value;
		}
		get
		{
			return byteBa.position;
		}
	}
	
	/// <summary>
	/// The header must be parsed first; with fewer items, getItemData returns null and the short
	/// cast throws.
	/// </summary>
	public short getMsgHead()
	{		
		return (short)getItemData(0);
	}
	
	public short getMsgBack()
	{
		return (short)getItemData(1);
	}
	
	public short getErrorCode()
	{
		return (short)getItemData(2);
	}
	
	/// <summary>
	/// Any positive error code counts here, whereas checkIsError in ServerCodeProxy needs a value
	/// above 100.
	/// </summary>
	public bool isErrorCode()
	{		
		return getErrorCode()>0;
	}
	
	public int bytesAvailable()
	{
		return byteBa.bytesAvailable;
	}
	
	public int size()
	{		
		return data_ls.Count;
	}
	
	public object addItem(ByteDataBase data)
	{
		data_ls.Add(data);
		return data.data;
	}
	
	public short addShortData()
	{
		return (short)addItem(ByteDataBase.getOne(ByteDataConst.data_type_short, byteBa.ReadShort()));
	}
	
	public string addMutableString()
	{
		return (string)addItem(ByteDataBase.getOne(ByteDataConst.data_type_string,byteBa.ReadString()));
	}
	
	public int addIntData()
	{
		return (int)addItem(ByteDataBase.getOne(ByteDataConst.data_type_int, byteBa.ReadInt()));
	}	
	
	public long addLongData()
	{
		return (long)addItem(ByteDataBase.getOne(ByteDataConst.data_type_long, byteBa.ReadLong()));
	}
	
	public float addFloatData()
	{
		return (float)addItem(ByteDataBase.getOne(ByteDataConst.data_type_float, byteBa.ReadFloat()));
	}
	
	public double addDoubleData()
	{
		return (double)addItem(ByteDataBase.getOne(ByteDataConst.data_type_double, byteBa.ReadDouble()));
	}
	
	public byte addByteData()
	{
		return (byte)addItem(ByteDataBase.getOne(ByteDataConst.data_type_byte, byteBa.ReadByte()));
	}
	
	/// <summary>
	/// Reads a byte without adding it to data_ls, so the header indices stay 0 to 2; this holder is
	/// never put back into a pool.
	/// </summary>
	public byte addByteData2()
	{
		return (byte)ByteDataBase.getOne(ByteDataConst.data_type_byte, byteBa.ReadByte()).data;
	}
	
	public object getItemData(int i)
	{
		if(data_ls.Count>i)
		{
			return (data_ls[i] as ByteDataBase).data;	
		}
		return null;
	}
	
	/// <summary>
	/// A length of 0 reads nothing, adds no item and returns null.
	/// </summary>
	public byte[] addByteArray(int length=0,int offset=0)
	{		
		if(length==0)return null;
		byte[] b = new byte[length];
		byteBa.ReadBytes(b, offset, length);
		return (byte[])addItem(ByteDataBase.getOne(ByteDataConst.data_type_byteArray, b));
	}
	
	/// <summary>
	/// Builds entries of the form " $type-index:value", for example " $short-0:1001"; byte arrays
	/// are printed by label only.
	/// </summary>
	public SocketLog createReceiveByteArray()
	{		
		String log = String.Empty;
		object data;
		for(int i=0;i<this.data_ls.Count;i++)
		{
			ByteDataBase bdb = data_ls[i] as ByteDataBase;
			data = bdb.data;
			if(DortaviaSocketSendDataProxy.logEnabled)
			{
				if(bdb.type == ByteDataConst.data_type_byteArray)
				{
					log += " $byteArray-"+i+":byteArray";
				}else
				{
					log += " $"+bdb.type+"-"+i+":"+data;
				}
			}
		}		
		SocketLog s = new SocketLog();
		s.bytea = byteBa;
		s.log = log;
		return s;
	}
}
