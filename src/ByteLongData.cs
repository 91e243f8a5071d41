/// <summary>
/// Pooled holder for a long; write unboxes it and writes it.
/// </summary>
public class ByteLongData:ByteDataBase
{
	public ByteLongData(object d):base(d)
	{
		type = ByteDataConst.data_type_long;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteLong((long)data);
	}
}
