/*
 * Integer codes for startup progress. Codes 1 to 16 name startup steps, from the app update check
 * through the patches XML load, patch download, Lua code load and patch parsing. Codes 81 to 86
 * are a separate block for the expPkg load. All values are distinct.
 */
namespace ElviLix
{
	public class StartupContants
	{
		public const int check_app_is_need_update = 1;
		public const int show_fore_update_dialog = 2;
		public const int before_request_patches_xml = 3;
		public const int load_fail_patches_xml = 4;
		public const int load_succ_patches_xml = 5;
		public const int parse_succ_patches_xml = 6;
		public const int start_download_patches = 7;
		public const int show_hot_update_dialog = 8;
		public const int download_fail_patches = 9;
		public const int download_fail_patches_1 = 10;
		public const int download_succ_patches = 11;
		public const int start_load_lua_code = 12;
		public const int load_fail_lua_code = 13;
		public const int load_succ_lua_code = 14;
		public const int start_parse_patches = 15;
		public const int parse_succ_patches = 16;
		/// <summary>
		/// Starts a separate range at 81, apart from the step codes 1 to 16.
		/// </summary>
		public const int expPkg_start_load = 81;
		public const int expPkg_load_progress = 82;
		public const int expPkg_load_error = 83;
		public const int expPkg_load_complete = 84;
		public const int expPkg_crc_error = 85;
		public const int expPkg_crc_suc = 86;
	}
}
