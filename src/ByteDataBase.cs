/*
 * Typed value holders that the send and receive proxies keep in their item lists, plus one static
 * pool per type that recycles them. getOne hands out a holder for a type tag. It reuses the oldest
 * pooled holder when pooling is on (DortaviaSocketManager.flag5) and allocates a new one
 * otherwise. cacheList and addOne return holders after use, nulling their data. Each subclass sets
 * type in its constructor, and that tag selects both the pool and the write override.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ByteDataBase
{
	/// <summary>
	/// Writes each pool's size in a fixed order (byte, byteArray, double, float, int, long, short,
	/// string) between separator lines.
	/// </summary>
	public static void log()
	{
		DortaviaDebug.Log("--------------------------------------------------");
		DortaviaDebug.Log(byteCaches.Count);
		DortaviaDebug.Log(byteArrayCaches.Count);
		DortaviaDebug.Log(doubleCaches.Count);
		DortaviaDebug.Log(floatCaches.Count);
		DortaviaDebug.Log(intCaches.Count);
		DortaviaDebug.Log(longCaches.Count);
		DortaviaDebug.Log(shortCaches.Count);
		DortaviaDebug.Log(stringCaches.Count);
		DortaviaDebug.Log("--------------------------------------------------");
	}
	
	/// <summary>
	/// Sum of all eight pool sizes; getOne compares it against 5000.
	/// </summary>
	public static int getTotal()
	{
		return byteCaches.Count+byteArrayCaches.Count+doubleCaches.Count+floatCaches.Count+intCaches.Count+longCaches.Count+shortCaches.Count+stringCaches.Count;
	}

	/// <summary>
	/// One FIFO list per concrete type. getOne takes from index 0 and addOne appends, so the oldest
	/// returned holder is reused first.
	/// </summary>
	private static List<ByteByteData> byteCaches = new List<ByteByteData>();
	private static List<ByteByteArrayData> byteArrayCaches = new List<ByteByteArrayData>();
	private static List<ByteDoubleData> doubleCaches = new List<ByteDoubleData>();
	private static List<ByteFloatData> floatCaches = new List<ByteFloatData>();
	private static List<ByteIntData> intCaches = new List<ByteIntData>();
	private static List<ByteLongData> longCaches = new List<ByteLongData>();
	private static List<ByteShortData> shortCaches = new List<ByteShortData>();
	private static List<ByteStringData> stringCaches = new List<ByteStringData>();
	
	/// <summary>
	/// Returns a holder for tag tp that carries d. An unmatched tag logs an error and returns null,
	/// so a caller that reads .data then throws. Tags compare by string value, so any string equal
	/// to a ByteDataConst value matches.
	/// </summary>
	public static ByteDataBase getOne(String tp,object d)
	{
		// Once more than 5000 holders are pooled, every pool is emptied before serving. For
		// example, with 5001 pooled, the next call clears them all and allocates a new holder.
		if(getTotal()>5000)
		{
			byteCaches.Clear();
			byteArrayCaches.Clear();
			doubleCaches.Clear();
			floatCaches.Clear();
			intCaches.Clear();
			longCaches.Clear();
			shortCaches.Clear();
			stringCaches.Clear();
		}
		if(tp == ByteDataConst.data_type_byte)
		{			
			ByteByteData holder = null;
			// Reuse happens only with pooling on. The reused holder already has the right type, so
			// only data is replaced.
			if(byteCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = byteCaches[0];				
				holder.data = d;
				byteCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteByteData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_byteArray)
		{
			ByteByteArrayData holder = null;
			if(byteArrayCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = byteArrayCaches[0];
				holder.data = d;
				byteArrayCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteByteArrayData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_double)
		{
			ByteDoubleData holder = null;
			if(doubleCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = doubleCaches[0];
				holder.data = d;
				doubleCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteDoubleData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_float)
		{
			ByteFloatData holder = null;
			if(floatCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = floatCaches[0];
				holder.data = d;
				floatCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteFloatData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_int)
		{
			ByteIntData holder = null;
			if(intCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = intCaches[0];
				holder.data = d;
				intCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteIntData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_long)
		{
			ByteLongData holder = null;
			if(longCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = longCaches[0];
				holder.data = d;
				longCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteLongData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_short)
		{
			ByteShortData holder = null;
			if(shortCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = shortCaches[0];
				holder.data = d;
				shortCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteShortData(d);			
			return holder;
		}else if(tp == ByteDataConst.data_type_string)
		{
			ByteStringData holder = null;
			if(stringCaches.Count>0 && DortaviaSocketManager.flag5)
			{
				holder = stringCaches[0];
				holder.data = d;
				stringCaches.RemoveAt(0);
				return holder;
			}
			holder = new ByteStringData(d);			
			return holder;
		}	
		DortaviaDebug.LogError("not find socket data");
		return null;
	}

	/// <summary>
	/// Blanks data so the pool holds no stale value, then files the holder by its type tag. A
	/// holder with an unknown tag has its data cleared but is not pooled. This method does not
	/// check flag5 itself; cacheList does.
	/// </summary>
	public static void addOne(ByteDataBase bdb)
	{
		bdb.data = null;
		if(bdb.type == ByteDataConst.data_type_byte)
		{
			byteCaches.Add((bdb as ByteByteData));
		}else if(bdb.type == ByteDataConst.data_type_byteArray)
		{
			byteArrayCaches.Add((bdb as ByteByteArrayData));
		}else if(bdb.type == ByteDataConst.data_type_double)
		{
			doubleCaches.Add((bdb as ByteDoubleData));
		}else if(bdb.type == ByteDataConst.data_type_float)
		{
			floatCaches.Add((bdb as ByteFloatData));
		}else if(bdb.type == ByteDataConst.data_type_int)
		{
			intCaches.Add((bdb as ByteIntData));
		}else if(bdb.type == ByteDataConst.data_type_long)
		{
			longCaches.Add((bdb as ByteLongData));
		}else if(bdb.type == ByteDataConst.data_type_short)
		{
			shortCaches.Add((bdb as ByteShortData));
		}else if(bdb.type == ByteDataConst.data_type_string)
		{
			stringCaches.Add((bdb as ByteStringData));
		}
	}

	/// <summary>
	/// Returns every holder in al to the pools, or does nothing when pooling is off. Every item
	/// must be a ByteDataBase, because a null from the as cast makes addOne throw.
	/// </summary>
	public static void cacheList(ArrayList al)
	{
		if(DortaviaSocketManager.flag5 == false)
		{
			return;
		}
		for(int i=0;i<al.Count;i++)
		{
			addOne(al[i] as ByteDataBase);
		}
	}
	
	
	
	
	/// <summary>
	/// The boxed value. Each write override unboxes it to its exact type, so an int stored in a
	/// short holder throws InvalidCastException on write.
	/// </summary>
	public object data;	
	/// <summary>
	/// Type tag from ByteDataConst, set by each subclass constructor; the base constructor leaves
	/// it null.
	/// </summary>
	public string type;
	
	public ByteDataBase(object d)
	{		
		data = d;
	}
	
	/// <summary>
	/// The base write emits nothing; each subclass writes its own value.
	/// </summary>
	public virtual void write(ByteArray bytea)
	{
		
	}
}
