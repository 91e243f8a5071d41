/*
 * Declares one method that turns an object into JSON text.
 */
namespace dortavia
{
	public interface IJsonSerializer
	{
		string Serialize (object obj);
	}
}
