/*
 * Serializes through System.Text.Json by runtime type, so subclass members are included.
 */
namespace dortavia
{
	public class JsonSerializer : IJsonSerializer
	{
		public string Serialize (object obj)
		{
			return System.Text.Json.JsonSerializer.Serialize (obj, obj.GetType ());
		}
	}
}
