/// <summary>
/// Pooled holder for one byte; write unboxes it and writes one byte.
/// </summary>
public class ByteByteData:ByteDataBase
{
	public ByteByteData(object d):base(d)
	{
		type = ByteDataConst.data_type_byte;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteByte((byte)data);
	}
}
