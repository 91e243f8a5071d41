/// <summary>
/// Pooled holder for a byte array, written raw with WriteBytes.
/// </summary>
public class ByteByteArrayData:ByteDataBase
{
	public ByteByteArrayData(object d):base(d)
	{
		type = ByteDataConst.data_type_byteArray;
	}
	
	public override void write(ByteArray bytea)
	{
		bytea.WriteBytes((byte[])data);
	}
}
