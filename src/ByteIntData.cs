/// <summary>
/// Pooled holder for an int; write unboxes it and writes it.
/// </summary>
public class ByteIntData:ByteDataBase
{
	public ByteIntData(object d):base(d)
	{
		type = ByteDataConst.data_type_int;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteInt((int)data);
	}
}
