/*
 * String constants that name custom behaviour steps, such as changing line, downloading and
 * parsing a PKG, and fetching the server list.
 */
namespace ElviLix
{
	public class GameCustomBehaviourContants
	{
		public const string beh_changeLine = "changeLine";
		public const string beh_downPKG = "downPKG";
		public const string beh_downPKG_error = "downPKG_error";
		public const string beh_start_parserPKG_finish = "start_parserPKG_finish";
		public const string beh_parserPKG_finish = "parserPKG_finish";
		public const string start_download_server_list = "start_download_server_list";
		public const string download_succ_server_list = "download_succ_server_list";
		public const string download_fail_server_list = "download_fail_server_list";
	}
}
