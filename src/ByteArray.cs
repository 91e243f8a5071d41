/*
 * Keeps a growable byte buffer with a separate logical length and read/write cursor. Writes extend
 * the length as they pass its end, and reads throw EndOfStreamException rather than run past it.
 * All numbers go through put and take, which store the most significant byte first.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Growable byte buffer in network byte order; strings are a 2-byte length then UTF-8, compress is zlib.
/// </summary>
public class ByteArray
{
	private byte[] buf;
	private int len;
	private int pos;
	public DortaviaSocketReceiveDataProxy socketRec;

	public ByteArray(int size)
	{
		buf = new byte[Math.Max(size, 16)];
	}

	public int length
	{
		get
		{
			return len;
		}
	}

	public int position
	{
		get
		{
			return pos;
		}
		set
		{
			pos = value;
		}
	}

	public int bytesAvailable
	{
		get
		{
			return len - pos;
		}
	}

	/// <summary>
	/// The buffer grows to double its size or to the exact need, whichever is larger: with 16
	/// bytes, pos 14 and a 4-byte write it becomes 32. Bytes fill from the end, so 0x01020304 lands
	/// as 01 02 03 04.
	/// </summary>
	private void put(ulong v, int n)
	{
		if(pos+n>buf.Length)
		{
			Array.Resize(ref buf, Math.Max(buf.Length*2, pos+n));
		}
		for(int i=n-1;i>=0;i--)
		{
			buf[pos+i] = (byte)v;
			v >>= 8;
		}
		pos += n;
		len = Math.Max(len, pos);
	}

	private void need(int n)
	{
		if(pos+n>len)
		{
			throw new EndOfStreamException("ByteArray: "+n+" bytes wanted, "+bytesAvailable+" available");
		}
	}

	/// <summary>
	/// Assembles n bytes into the low bits of v. The narrowing casts in the Read methods restore
	/// the sign, so FF FF reads back as short -1.
	/// </summary>
	private ulong take(int n)
	{
		need(n);
		ulong v = 0;
		for(int i=0;i<n;i++)
		{
			v = v<<8 | buf[pos+i];
		}
		pos += n;
		return v;
	}

	public void WriteByte(byte v)
	{
		put(v, 1);
	}

	public void WriteShort(short v)
	{
		put((ulong)v, 2);
	}

	public void WriteInt(int v)
	{
		put((ulong)v, 4);
	}

	public void WriteLong(long v)
	{
		put((ulong)v, 8);
	}

	public void WriteFloat(float v)
	{
		put((uint)BitConverter.SingleToInt32Bits(v), 4);
	}

	public void WriteDouble(double v)
	{
		put((ulong)BitConverter.DoubleToInt64Bits(v), 8);
	}

	public void WriteBytes(byte[] b)
	{
		// put reserves b.Length zero bytes, growing the buffer and advancing pos, and the copy
		// then fills that reserved span.
		put(0, b.Length);
		Array.Copy(b, 0, buf, pos-b.Length, b.Length);
	}

	public void WriteString(byte[] b)
	{
		// Only the low 16 bits of the length are written, and ReadString reads them back unsigned.
		put((ulong)b.Length, 2);
		WriteBytes(b);
	}

	public byte ReadByte()
	{
		return (byte)take(1);
	}

	public short ReadShort()
	{
		return (short)take(2);
	}

	public int ReadInt()
	{
		return (int)take(4);
	}

	public long ReadLong()
	{
		return (long)take(8);
	}

	public float ReadFloat()
	{
		return BitConverter.Int32BitsToSingle((int)take(4));
	}

	public double ReadDouble()
	{
		return BitConverter.Int64BitsToDouble((long)take(8));
	}

	public void ReadBytes(byte[] b, int offset, int length)
	{
		need(length);
		Array.Copy(buf, pos, b, offset, length);
		pos += length;
	}

	public string ReadString()
	{
		int n = (int)take(2);
		byte[] b = new byte[n];
		ReadBytes(b, 0, n);
		return Encoding.UTF8.GetString(b);
	}

	public byte[] compress()
	{
		MemoryStream o = new MemoryStream();
		using(ZLibStream z = new ZLibStream(o, CompressionLevel.Optimal))
		{
			z.Write(buf, 0, len);
		}
		return o.ToArray();
	}

	/// <summary>
	/// Rewinds only the cursor and keeps len, so freshly written data can be read back from the
	/// start.
	/// </summary>
	public void format()
	{
		pos = 0;
	}

	public void Clear()
	{
		len = 0;
		pos = 0;
	}

	public void setByte(byte[] b)
	{
		buf = (byte[])b.Clone();
		len = b.Length;
		pos = 0;
	}

	/// <summary>
	/// The copy keeps content, length and cursor but not socketRec.
	/// </summary>
	public ByteArray clone()
	{
		ByteArray b = new ByteArray(len);
		Array.Copy(buf, b.buf, len);
		b.len = len;
		b.pos = pos;
		return b;
	}
}
