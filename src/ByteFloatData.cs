/// <summary>
/// Pooled holder for a float; write unboxes it and writes it.
/// </summary>
public class ByteFloatData:ByteDataBase
{
	public ByteFloatData(object d):base(d)
	{
		type = ByteDataConst.data_type_float;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteFloat((float)data);
	}
}
