/// <summary>
/// Pooled holder for a short; write unboxes it and writes it.
/// </summary>
public class ByteShortData:ByteDataBase
{
	public ByteShortData(object d):base(d)
	{
		type = ByteDataConst.data_type_short;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteShort((short)data);
	}
}
