/// <summary>
/// Pooled string holder; write expects data already encoded as a byte array.
/// </summary>
public class ByteStringData:ByteDataBase
{
	public ByteStringData(object d):base(d)
	{
		type = ByteDataConst.data_type_string;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteString((byte[])data);
	}
}
