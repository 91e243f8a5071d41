/*
 * One string constant naming the patches XML type id.
 */
namespace ElviLix
{
	public class PatchCollectionContants
	{
		public const string patches_xml_type_id = "patches_xml";
	}
}
