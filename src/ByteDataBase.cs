using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for the typed value holders; the type string selects the pool a holder is returned to.
/// </summary>
public class ByteDataBase
{
	public static void log()
	{
		DortaviaDebug.Log("--------------------------------------------------");
		DortaviaDebug.Log(caches1.Count);
		DortaviaDebug.Log(caches2.Count);
		DortaviaDebug.Log(caches3.Count);
		DortaviaDebug.Log(caches4.Count);
		DortaviaDebug.Log(caches5.Count);
		DortaviaDebug.Log(caches6.Count);
		DortaviaDebug.Log(caches7.Count);
		DortaviaDebug.Log(caches8.Count);
		DortaviaDebug.Log("--------------------------------------------------");
	}
	
	public static int getTotal()
	{
		return caches1.Count+caches2.Count+caches3.Count+caches4.Count+caches5.Count+caches6.Count+caches7.Count+caches8.Count;
	}

	private static List<ByteByteData> caches1 = new List<ByteByteData>();
	private static List<ByteByteArrayData> caches2 = new List<ByteByteArrayData>();
	private static List<ByteDoubleData> caches3 = new List<ByteDoubleData>();
	private static List<ByteFloatData> caches4 = new List<ByteFloatData>();
	private static List<ByteIntData> caches5 = new List<ByteIntData>();
	private static List<ByteLongData> caches6 = new List<ByteLongData>();
	private static List<ByteShortData> caches7 = new List<ByteShortData>();
	private static List<ByteStringData> caches8 = new List<ByteStringData>();
	
	public static ByteDataBase getOne(String tp,object d)
	{
		// Once more than 5000 holders sit in the pools, all pools are dropped to bound memory;
		// holders already handed out stay usable.
		if(getTotal()>5000)
		{
			caches1.Clear();
			caches2.Clear();
			caches3.Clear();
			caches4.Clear();
			caches5.Clear();
			caches6.Clear();
			caches7.Clear();
			caches8.Clear();
		}
		if(tp == ByteDataConst.data_type_byte)
		{			
			ByteByteData d2 = null;
			// Reuse happens only when flag5 is set; the holder is taken from index 0, which shifts
			// the list.
			if(caches1.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches1[0];				
				d2.data = d;
				caches1.RemoveAt(0);
				return d2;
			}
			d2 = new ByteByteData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_byteArray)
		{
			ByteByteArrayData d2 = null;
			if(caches2.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches2[0];
				d2.data = d;
				caches2.RemoveAt(0);
				return d2;
			}
			d2 = new ByteByteArrayData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_double)
		{
			ByteDoubleData d2 = null;
			if(caches3.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches3[0];
				d2.data = d;
				caches3.RemoveAt(0);
				return d2;
			}
			d2 = new ByteDoubleData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_float)
		{
			ByteFloatData d2 = null;
			if(caches4.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches4[0];
				d2.data = d;
				caches4.RemoveAt(0);
				return d2;
			}
			d2 = new ByteFloatData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_int)
		{
			ByteIntData d2 = null;
			if(caches5.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches5[0];
				d2.data = d;
				caches5.RemoveAt(0);
				return d2;
			}
			d2 = new ByteIntData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_long)
		{
			ByteLongData d2 = null;
			if(caches6.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches6[0];
				d2.data = d;
				caches6.RemoveAt(0);
				return d2;
			}
			d2 = new ByteLongData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_short)
		{
			ByteShortData d2 = null;
			if(caches7.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches7[0];
				d2.data = d;
				caches7.RemoveAt(0);
				return d2;
			}
			d2 = new ByteShortData(d);			
			return d2;
		}else if(tp == ByteDataConst.data_type_string)
		{
			ByteStringData d2 = null;
			if(caches8.Count>0 && DortaviaSocketManager.flag5)
			{
				d2 = caches8[0];
				d2.data = d;
				caches8.RemoveAt(0);
				return d2;
			}
			d2 = new ByteStringData(d);			
			return d2;
		}	
		// An unknown type string logs an error and returns null.
		DortaviaDebug.LogError("not find socket data");
		return null;
	}

	public static void addOne(ByteDataBase bdb)
	{
		// data is cleared so that pooled holders do not keep payloads alive.
		bdb.data = null;
		// A holder with an unknown type is not pooled.
		if(bdb.type == ByteDataConst.data_type_byte)
		{
			caches1.Add((bdb as ByteByteData));
		}else if(bdb.type == ByteDataConst.data_type_byteArray)
		{
			caches2.Add((bdb as ByteByteArrayData));
		}else if(bdb.type == ByteDataConst.data_type_double)
		{
			caches3.Add((bdb as ByteDoubleData));
		}else if(bdb.type == ByteDataConst.data_type_float)
		{
			caches4.Add((bdb as ByteFloatData));
		}else if(bdb.type == ByteDataConst.data_type_int)
		{
			caches5.Add((bdb as ByteIntData));
		}else if(bdb.type == ByteDataConst.data_type_long)
		{
			caches6.Add((bdb as ByteLongData));
		}else if(bdb.type == ByteDataConst.data_type_short)
		{
			caches7.Add((bdb as ByteShortData));
		}else if(bdb.type == ByteDataConst.data_type_string)
		{
			caches8.Add((bdb as ByteStringData));
		}
	}

	public static void cacheList(ArrayList al)
	{
		// With flag5 off nothing is pooled, and getOne creates new holders.
		if(DortaviaSocketManager.flag5 == false)
		{
			return;
		}
		for(int i=0;i<al.Count;i++)
		{
			addOne(al[i] as ByteDataBase);
		}
	}
	
	
	
	
	public object data;	
	/// <summary>
	/// Set by each subclass constructor and compared with the ByteDataConst strings by content.
	/// </summary>
	public string type;
	
	public ByteDataBase(object d)
	{		
		data = d;
	}
	
	/// <summary>
	/// The base class writes nothing.
	/// </summary>
	public virtual void write(ByteArray bytea)
	{
		
	}
}
