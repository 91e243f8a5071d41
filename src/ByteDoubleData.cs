/// <summary>
/// Pooled holder for a double; write unboxes it and writes it.
/// </summary>
public class ByteDoubleData:ByteDataBase
{
	public ByteDoubleData(object d):base(d)
	{
		type = ByteDataConst.data_type_double;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteDouble((double)data);
	}
}
