/*
 * Exposes VersionListVO to Lua through the ToLua binding layer. Register declares the Lua class
 * and binds a constructor, twelve instance methods and a getter/setter pair for each exposed
 * field. Each bound function is a static callback that reads its arguments off the Lua stack,
 * calls into the C# object and pushes any result back. Methods type-check the receiver with
 * CheckObject, while field accessors fetch it with ToObject and a cast, so a nil receiver becomes
 * an "attempt to index" error. Overloads are chosen by counting stack slots, and every callback
 * turns a thrown C# exception into a Lua error. Lua code can reach VersionListVO only after
 * Register has run on that LuaState.
 */
using System;
using LuaInterface;
/// <summary>
/// Holds only static members: the registration entry point and the Lua-callable functions it binds.
/// None of them keeps state between calls; all object state lives in the VersionListVO instances
/// that Lua passes in at stack slot 1.
/// </summary>
public class VersionListVOWrap {
	/// <summary>
	/// Called with the LuaState during binding setup. Each string given to RegFunction or RegVar
	/// becomes the key Lua code uses, so changing a string here changes the Lua-side API even if
	/// the C# member keeps its name.
	/// </summary>
	public static void Register(LuaState L) {
		// Opens the class table and records System.Object as the base type. Every registration
		// that follows attaches to this class until EndClass, so all of them must stay between the
		// two calls.
		L.BeginClass(typeof(VersionListVO), typeof(System.Object));
		// Instance methods are called from Lua with colon syntax, which puts the VersionListVO at
		// stack index 1 ahead of the arguments; every method callback below reads its receiver
		// from that slot.
		L.RegFunction("parser", parser);
		L.RegFunction("writeToCacheAfterUpdate", writeToCacheAfterUpdate);
		L.RegFunction("writeSoundPkgVersion", writeSoundPkgVersion);
		L.RegFunction("writeDownResPkgVersion", writeDownResPkgVersion);
		L.RegFunction("writeToCacheAfterUpdate2", writeToCacheAfterUpdate2);
		L.RegFunction("writeToCacheAfterUpdate3", writeToCacheAfterUpdate3);
		L.RegFunction("writeToCacheAfterUpdate4", writeToCacheAfterUpdate4);
		L.RegFunction("check_app_version", check_app_version);
		L.RegFunction("parserJson", parserJson);
		L.RegFunction("IsApppInReview", IsApppInReview);
		L.RegFunction("isOpen", isOpen);
		L.RegFunction("getCDN", getCDN);
		// New is the Lua-side constructor and maps to _CreateVersionListVO. Lua calls it with a
		// dot and no receiver, as in VersionListVO.New(flag), so the argument sits at slot 1.
		L.RegFunction("New", _CreateVersionListVO);
		// Routes Lua's tostring(vo) through the shared ToLua.op_ToString helper instead of a
		// per-class function.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter under one Lua field name: reading vo.isInPack
		// runs get_isInPack and assigning vo.isInPack = x runs set_isInPack. Both callbacks are
		// needed for the field to be readable and writable from Lua.
		L.RegVar("isInPack", get_isInPack, set_isInPack);
		L.RegVar("cachexml", get_cachexml, set_cachexml);
		L.RegVar("PC", get_PC, set_PC);
		L.RegVar("OPR", get_OPR, set_OPR);
		L.RegVar("SSF", get_SSF, set_SSF);
		L.RegVar("INNER", get_INNER, set_INNER);
		L.RegVar("PRODUCTCODE", get_PRODUCTCODE, set_PRODUCTCODE);
		L.RegVar("PRODUCTID", get_PRODUCTID, set_PRODUCTID);
		L.RegVar("PLUGIN", get_PLUGIN, set_PLUGIN);
		L.RegVar("RESVERSION", get_RESVERSION, set_RESVERSION);
		L.RegVar("CLIENTCONF", get_CLIENTCONF, set_CLIENTCONF);
		// clientConf_a is one of three string-array fields, with cdns and sh_version_list_a; their
		// accessors convert whole arrays instead of single strings.
		L.RegVar("clientConf_a", get_clientConf_a, set_clientConf_a);
		// res_v, myv, downRes_version, exp_crc_checked, logRec, toolbar_type and downResPKG_v are
		// the int fields; their getters push integers and their setters truncate Lua numbers to
		// int.
		L.RegVar("res_v", get_res_v, set_res_v);
		L.RegVar("myv", get_myv, set_myv);
		// forceLog is one of three bool fields, with isInPack and new_lua_loader; their getters
		// push Lua booleans and their setters read the value with luaL_checkboolean.
		L.RegVar("forceLog", get_forceLog, set_forceLog);
		L.RegVar("sound_version", get_sound_version, set_sound_version);
		// pkgCrc and pkgSize are string-typed in C#, so Lua reads them back as strings, not
		// numbers.
		L.RegVar("pkgCrc", get_pkgCrc, set_pkgCrc);
		L.RegVar("pkgSize", get_pkgSize, set_pkgSize);
		L.RegVar("luaCrc", get_luaCrc, set_luaCrc);
		L.RegVar("img_upload_url", get_img_upload_url, set_img_upload_url);
		L.RegVar("img_download_url", get_img_download_url, set_img_download_url);
		L.RegVar("downRes_version", get_downRes_version, set_downRes_version);
		L.RegVar("exp_crc_checked", get_exp_crc_checked, set_exp_crc_checked);
		L.RegVar("pkgCrc_obb_main", get_pkgCrc_obb_main, set_pkgCrc_obb_main);
		L.RegVar("pkgCrc_obb_patch", get_pkgCrc_obb_patch, set_pkgCrc_obb_patch);
		L.RegVar("app_version", get_app_version, set_app_version);
		L.RegVar("res_url", get_res_url, set_res_url);
		L.RegVar("cache_res_url", get_cache_res_url, set_cache_res_url);
		L.RegVar("update_type", get_update_type, set_update_type);
		L.RegVar("gam_server_list", get_gam_server_list, set_gam_server_list);
		L.RegVar("bulletin_date", get_bulletin_date, set_bulletin_date);
		L.RegVar("version_bulletin", get_version_bulletin, set_version_bulletin);
		L.RegVar("server_list_version", get_server_list_version, set_server_list_version);
		L.RegVar("domain_proxy", get_domain_proxy, set_domain_proxy);
		L.RegVar("res_version", get_res_version, set_res_version);
		L.RegVar("domain_dyn_conf", get_domain_dyn_conf, set_domain_dyn_conf);
		L.RegVar("review_status", get_review_status, set_review_status);
		L.RegVar("pre_status", get_pre_status, set_pre_status);
		L.RegVar("func_open", get_func_open, set_func_open);
		L.RegVar("app_download_url", get_app_download_url, set_app_download_url);
		L.RegVar("cdns", get_cdns, set_cdns);
		L.RegVar("logRec", get_logRec, set_logRec);
		L.RegVar("domain_gam", get_domain_gam, set_domain_gam);
		L.RegVar("crash_domain", get_crash_domain, set_crash_domain);
		L.RegVar("enable_pay", get_enable_pay, set_enable_pay);
		L.RegVar("tickling_state", get_tickling_state, set_tickling_state);
		L.RegVar("share_state", get_share_state, set_share_state);
		L.RegVar("app_comment_url", get_app_comment_url, set_app_comment_url);
		L.RegVar("setCDN_url", get_setCDN_url, set_setCDN_url);
		L.RegVar("open_https", get_open_https, set_open_https);
		L.RegVar("review_open_state", get_review_open_state, set_review_open_state);
		L.RegVar("serverlist_group", get_serverlist_group, set_serverlist_group);
		L.RegVar("server_list_sid", get_server_list_sid, set_server_list_sid);
		L.RegVar("voice_upload_url", get_voice_upload_url, set_voice_upload_url);
		L.RegVar("gvoice_state", get_gvoice_state, set_gvoice_state);
		L.RegVar("voice_state", get_voice_state, set_voice_state);
		L.RegVar("domain_login_record", get_domain_login_record, set_domain_login_record);
		L.RegVar("soundPKG_url", get_soundPKG_url, set_soundPKG_url);
		L.RegVar("soundPKG_v", get_soundPKG_v, set_soundPKG_v);
		L.RegVar("server_list_sid_3", get_server_list_sid_3, set_server_list_sid_3);
		L.RegVar("server_list_sid_5", get_server_list_sid_5, set_server_list_sid_5);
		L.RegVar("domain_login_record_3", get_domain_login_record_3, set_domain_login_record_3);
		L.RegVar("domain_login_record_5", get_domain_login_record_5, set_domain_login_record_5);
		L.RegVar("area_tip_type", get_area_tip_type, set_area_tip_type);
		L.RegVar("toolbar_type", get_toolbar_type, set_toolbar_type);
		L.RegVar("report_fullcollect", get_report_fullcollect, set_report_fullcollect);
		L.RegVar("report_patch", get_report_patch, set_report_patch);
		L.RegVar("report_start", get_report_start, set_report_start);
		L.RegVar("report_exception", get_report_exception, set_report_exception);
		L.RegVar("report_page_event", get_report_page_event, set_report_page_event);
		L.RegVar("shareVideoUrl", get_shareVideoUrl, set_shareVideoUrl);
		L.RegVar("new_lua_loader", get_new_lua_loader, set_new_lua_loader);
		L.RegVar("log_upload_url", get_log_upload_url, set_log_upload_url);
		L.RegVar("twitter_callback_url", get_twitter_callback_url, set_twitter_callback_url);
		L.RegVar("fb_permissions", get_fb_permissions, set_fb_permissions);
		L.RegVar("customer_email", get_customer_email, set_customer_email);
		L.RegVar("sh_version_list", get_sh_version_list, set_sh_version_list);
		L.RegVar("sh_version_list_a", get_sh_version_list_a, set_sh_version_list_a);
		L.RegVar("downResPKG_v", get_downResPKG_v, set_downResPKG_v);
		L.RegVar("downResPKG_url", get_downResPKG_url, set_downResPKG_url);
		// APPVERSION is a separate field from app_version; each has its own accessor pair and
		// nothing in this class links the two.
		L.RegVar("APPVERSION", get_APPVERSION, set_APPVERSION);
		// Closes the class table; registrations for VersionListVO have to come before this call.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method as callable from native Lua code, which
	/// ahead-of-time compiled builds need for functions handed to the Lua runtime. The int returned
	/// is the number of results pushed onto the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateVersionListVO(IntPtr L) {
		try {
			// lua_gettop gives the number of arguments; for VersionListVO.New(true) it is 1, since
			// a dot call pushes no receiver.
			int count = LuaDLL.lua_gettop(L);

			// Only the one-argument form is accepted; New() gives a count of 0 and New(true, 1) a
			// count of 2, and both fall through to the error below.
			if (count == 1)
			{
				// The flag is read with luaL_checkboolean and forwarded unchanged to the
				// single-bool VersionListVO constructor.
				bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
				VersionListVO obj = new VersionListVO(arg0);
				// PushObject wraps the new C# instance for Lua so later colon calls and field
				// accesses reach the callbacks in this class; returning 1 tells Lua one value was
				// pushed.
				ToLua.PushObject(L, obj);
				return 1;
			}
			// Reports the message as a Lua error to the caller when the argument count matches no
			// constructor form.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: VersionListVO.New");
		}
		catch(Exception e) {
			// Any C# exception from the argument check or the constructor is turned into a Lua
			// error here rather than being left to propagate across the native boundary.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds vo:parser(text). It needs exactly two stack slots, the receiver and a string, and
	/// hands the method's boolean result back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int parser(IntPtr L) {
		try {
			// CheckArgsCount rejects any other count; calling vo.parser(text) with a dot leaves
			// one slot and fails here instead of treating text as the receiver.
			ToLua.CheckArgsCount(L, 2);
			// CheckObject verifies slot 1 really holds a VersionListVO before the cast, unlike the
			// field accessors further down, which cast whatever ToObject returns.
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			// The text is read with ToLua.CheckString and passed to parser without any change.
			string arg0 = ToLua.CheckString(L, 2);
			bool o = obj.parser(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds three C# overloads under one Lua name and picks between them by the number of filled
	/// stack slots, receiver included: 1 calls the no-argument version, 2 adds an int and 3 adds an
	/// int and a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeToCacheAfterUpdate(IntPtr L) {
		try {
			// The count includes the receiver, so vo:writeToCacheAfterUpdate(5, true) gives 3 and
			// vo:writeToCacheAfterUpdate() gives 1.
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
				bool o = obj.writeToCacheAfterUpdate();
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 2)
			{
				VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
				// luaL_checknumber yields a double and the cast truncates toward zero, so 7.9 from
				// Lua reaches C# as 7 and -2.5 as -2.
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				bool o = obj.writeToCacheAfterUpdate(arg0);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3)
			{
				VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				// The overload is chosen by count alone, not by the types present; with three
				// slots the third one is read with luaL_checkboolean.
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				bool o = obj.writeToCacheAfterUpdate(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			// Reached for 0 slots or 4 and more, for example a dot call with no receiver or an
			// extra argument, and reports the message as a Lua error.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: VersionListVO.writeToCacheAfterUpdate");
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds vo:writeSoundPkgVersion() with only the receiver. The C# method returns nothing, so
	/// the callback pushes nothing and returns 0 results, and the Lua call evaluates to no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeSoundPkgVersion(IntPtr L) {
		try {
			// Exactly one slot is allowed, so passing any argument from Lua raises an
			// argument-count error before the object is touched.
			ToLua.CheckArgsCount(L, 1);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			obj.writeSoundPkgVersion();
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as writeSoundPkgVersion but calls writeDownResPkgVersion: receiver only, no
	/// result pushed, and any extra Lua argument is rejected by the count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeDownResPkgVersion(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			obj.writeDownResPkgVersion();
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Unlike variants 3 and 4, writeToCacheAfterUpdate2 returns a bool, which is pushed so Lua
	/// gets true or false back from the call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeToCacheAfterUpdate2(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			bool o = obj.writeToCacheAfterUpdate2();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// writeToCacheAfterUpdate3 has no result, so a Lua caller that assigns its return value gets
	/// nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeToCacheAfterUpdate3(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			obj.writeToCacheAfterUpdate3();
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// writeToCacheAfterUpdate4 mirrors variant 3: receiver only and no result pushed; any
	/// exception thrown by the C# call reaches Lua through the catch below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int writeToCacheAfterUpdate4(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			obj.writeToCacheAfterUpdate4();
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds two overloads by slot count: with 2 slots another VersionListVO is passed, with 3 a
	/// bool follows it. For a:check_app_version(b, true) the count is 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int check_app_version(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
				// The second slot is type-checked as VersionListVO too, so a plain Lua table or
				// string there raises an error instead of reaching C#.
				VersionListVO arg0 = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 2);
				bool o = obj.check_app_version(arg0);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3)
			{
				VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
				VersionListVO arg0 = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 2);
				// The optional third argument is read with luaL_checkboolean and passed as the
				// second C# parameter.
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				bool o = obj.check_app_version(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			// Any count other than 2 or 3 ends here; a:check_app_version() gives a count of 1 and
			// is rejected.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: VersionListVO.check_app_version");
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds vo:parserJson(text) with the same stack layout and checks as parser: receiver plus one
	/// string, with the boolean result pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int parserJson(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			bool o = obj.parserJson(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds vo:IsApppInReview(s): exactly the receiver plus one string, forwarded as read, with
	/// the boolean result pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsApppInReview(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			bool o = obj.IsApppInReview(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds vo:isOpen(n); the number is truncated to int before the call, so isOpen(3.7) from Lua
	/// is evaluated as isOpen(3).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isOpen(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool o = obj.isOpen(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Binds vo:getCDN(n). The number is truncated to int and passed to getCDN, and the returned
	/// string becomes the single Lua result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getCDN(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			VersionListVO obj = (VersionListVO)ToLua.CheckObject<VersionListVO>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string o = obj.getCDN(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Getter behind vo.isInPack. Field getters take slot 1 with ToObject and cast it instead of
	/// using CheckObject, so a nil receiver leaves obj null and the field read throws; the catch
	/// then reports "attempt to index isInPack on a nil value".
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isInPack(IntPtr L) {
		// o is declared outside the try so the catch can pass along whatever was read; it stays
		// null when slot 1 held nil.
		object o = null;

		try {
			// ToObject does no type check; a value that is not a VersionListVO makes the cast on
			// the next line throw, and o then holds that value, not null.
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			bool ret = obj.isInPack;
			// Pushed as a Lua boolean, so Lua sees true or false rather than 1 or 0.
			LuaDLL.lua_pushboolean(L, ret);
			// Each field getter pushes exactly one value and reports 1 result.
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isInPack on a nil value");
		}
	}

	/// <summary>
	/// Getter behind vo.cachexml, a string pushed with lua_pushstring; the error text names the
	/// field, so a failed read points at this access.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cachexml(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.cachexml;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cachexml on a nil value");
		}
	}

	/// <summary>
	/// Getter for PC. It reads the field directly with no conversion or caching, so each read in
	/// Lua sees the current C# value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PC(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.PC;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PC on a nil value");
		}
	}

	/// <summary>
	/// Getter for OPR, a string field, with the same nil-receiver handling as the isInPack getter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OPR(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.OPR;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index OPR on a nil value");
		}
	}

	/// <summary>
	/// Getter for SSF; a read such as local s = vo.SSF calls this with vo at slot 1, and only that
	/// slot is used.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SSF(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.SSF;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index SSF on a nil value");
		}
	}

	/// <summary>
	/// Getter for INNER. Lua receives its own copy of the text, so string operations in Lua never
	/// change the C# field; only the matching setter does.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_INNER(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.INNER;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index INNER on a nil value");
		}
	}

	/// <summary>
	/// Getter for PRODUCTCODE, returned to Lua as one string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PRODUCTCODE(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.PRODUCTCODE;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PRODUCTCODE on a nil value");
		}
	}

	/// <summary>
	/// Getter for PRODUCTID. It is pushed as a Lua string even when the text looks numeric, and in
	/// Lua "10" == 10 is false, so comparisons with numbers need tonumber first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PRODUCTID(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.PRODUCTID;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PRODUCTID on a nil value");
		}
	}

	/// <summary>
	/// Getter for PLUGIN, a string read through the receiver at slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PLUGIN(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.PLUGIN;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PLUGIN on a nil value");
		}
	}

	/// <summary>
	/// Getter for RESVERSION, a different field from res_version and res_v; each of the three has
	/// its own accessor and none is derived from another in this class.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RESVERSION(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.RESVERSION;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RESVERSION on a nil value");
		}
	}

	/// <summary>
	/// Getter for CLIENTCONF, the single-string field; clientConf_a is the separate string-array
	/// field registered next to it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CLIENTCONF(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.CLIENTCONF;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CLIENTCONF on a nil value");
		}
	}

	/// <summary>
	/// Getter for clientConf_a, a string[]. It uses the general ToLua.Push overload instead of
	/// lua_pushstring because the value is an array, not text.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clientConf_a(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string[] ret = obj.clientConf_a;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index clientConf_a on a nil value");
		}
	}

	/// <summary>
	/// Getter for res_v, an int pushed with lua_pushinteger, so Lua receives a whole number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_res_v(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.res_v;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index res_v on a nil value");
		}
	}

	/// <summary>
	/// Getter for myv, pushed as an integer holding whatever the field contains at the moment of
	/// the read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_myv(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.myv;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index myv on a nil value");
		}
	}

	/// <summary>
	/// Getter for forceLog, a bool pushed as a Lua boolean, so it can be tested directly in an if.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_forceLog(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			bool ret = obj.forceLog;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index forceLog on a nil value");
		}
	}

	/// <summary>
	/// Getter for sound_version. It is a string, unlike the int downRes_version, so Lua orders it
	/// as text, where "10" &lt; "9" is true.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sound_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.sound_version;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sound_version on a nil value");
		}
	}

	/// <summary>
	/// Getter for pkgCrc, string-typed; Lua gets exactly the text stored on the object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pkgCrc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.pkgCrc;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgCrc on a nil value");
		}
	}

	/// <summary>
	/// Getter for pkgSize, stored and pushed as a string, so Lua code doing arithmetic with it
	/// relies on tonumber or Lua's string-to-number coercion.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pkgSize(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.pkgSize;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgSize on a nil value");
		}
	}

	/// <summary>
	/// Getter for luaCrc, a string pushed unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaCrc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.luaCrc;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaCrc on a nil value");
		}
	}

	/// <summary>
	/// Getter for img_upload_url, a string pushed with lua_pushstring.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_img_upload_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.img_upload_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index img_upload_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for img_download_url; reading it needs a live VersionListVO at slot 1, otherwise the
	/// nil-index error names img_download_url.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_img_download_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.img_download_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index img_download_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for downRes_version, an int pushed with lua_pushinteger rather than as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downRes_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.downRes_version;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index downRes_version on a nil value");
		}
	}

	/// <summary>
	/// Getter for exp_crc_checked, an int. Lua treats 0 as true, so code testing this value has to
	/// compare it, for example vo.exp_crc_checked ~= 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_exp_crc_checked(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.exp_crc_checked;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index exp_crc_checked on a nil value");
		}
	}

	/// <summary>
	/// Getter for pkgCrc_obb_main, string-typed and read straight from the field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pkgCrc_obb_main(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.pkgCrc_obb_main;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgCrc_obb_main on a nil value");
		}
	}

	/// <summary>
	/// Getter for pkgCrc_obb_patch, a string with the same accessor pattern as pkgCrc_obb_main; the
	/// two fields are independent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pkgCrc_obb_patch(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.pkgCrc_obb_patch;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgCrc_obb_patch on a nil value");
		}
	}

	/// <summary>
	/// Getter for app_version, a string; APPVERSION is a different field with its own accessor at
	/// the end of the class.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_app_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.app_version;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index app_version on a nil value");
		}
	}

	/// <summary>
	/// Getter for res_url, pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_res_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.res_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index res_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for cache_res_url; nothing in these accessors copies res_url into it or the other way
	/// round.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cache_res_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.cache_res_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cache_res_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for update_type. It is a string rather than an int, so Lua tests must use string
	/// literals, for example vo.update_type == "1" and not == 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_update_type(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.update_type;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_type on a nil value");
		}
	}

	/// <summary>
	/// Getter for gam_server_list, a single string field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gam_server_list(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.gam_server_list;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gam_server_list on a nil value");
		}
	}

	/// <summary>
	/// Getter for bulletin_date, handed to Lua as a plain string with no date parsing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bulletin_date(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.bulletin_date;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bulletin_date on a nil value");
		}
	}

	/// <summary>
	/// Getter for version_bulletin, a string read from the receiver at slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_version_bulletin(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.version_bulletin;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index version_bulletin on a nil value");
		}
	}

	/// <summary>
	/// Getter for server_list_version. It is string-typed, so ordering comparisons in Lua compare
	/// text, not numbers.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_server_list_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.server_list_version;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_version on a nil value");
		}
	}

	/// <summary>
	/// Getter for domain_proxy, pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_domain_proxy(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.domain_proxy;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_proxy on a nil value");
		}
	}

	/// <summary>
	/// Getter for res_version, the lower-case string field, kept separately from RESVERSION.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_res_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.res_version;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index res_version on a nil value");
		}
	}

	/// <summary>
	/// Getter for domain_dyn_conf, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_domain_dyn_conf(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.domain_dyn_conf;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_dyn_conf on a nil value");
		}
	}

	/// <summary>
	/// Getter for review_status, a string; it returns the stored text and does not call
	/// IsApppInReview.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_review_status(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.review_status;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index review_status on a nil value");
		}
	}

	/// <summary>
	/// Getter for pre_status, string-typed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pre_status(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.pre_status;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pre_status on a nil value");
		}
	}

	/// <summary>
	/// Getter for func_open. It returns the raw string; isOpen(n) is a separate bound method, and
	/// this getter applies no parsing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_func_open(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.func_open;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index func_open on a nil value");
		}
	}

	/// <summary>
	/// Getter for app_download_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_app_download_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.app_download_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index app_download_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for cdns, a string[] pushed through ToLua.Push; getCDN(n) is the separate method that
	/// returns a single string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cdns(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string[] ret = obj.cdns;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cdns on a nil value");
		}
	}

	/// <summary>
	/// Getter for logRec, an int pushed with lua_pushinteger.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_logRec(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.logRec;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index logRec on a nil value");
		}
	}

	/// <summary>
	/// Getter for domain_gam, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_domain_gam(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.domain_gam;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_gam on a nil value");
		}
	}

	/// <summary>
	/// Getter for crash_domain, a string pushed with lua_pushstring.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_crash_domain(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.crash_domain;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index crash_domain on a nil value");
		}
	}

	/// <summary>
	/// Getter for enable_pay. It is a string, not a bool, so in Lua any string, including "0", is
	/// truthy and has to be compared with the expected text.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enable_pay(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.enable_pay;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index enable_pay on a nil value");
		}
	}

	/// <summary>
	/// Getter for tickling_state, a string; the same truthiness caution as for enable_pay applies.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tickling_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.tickling_state;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tickling_state on a nil value");
		}
	}

	/// <summary>
	/// Getter for share_state, also a string whose meaning Lua has to read from its text.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_share_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.share_state;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index share_state on a nil value");
		}
	}

	/// <summary>
	/// Getter for app_comment_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_app_comment_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.app_comment_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index app_comment_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for setCDN_url; reading it has no effect on cdns or getCDN, it only returns the
	/// stored string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setCDN_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.setCDN_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index setCDN_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for open_https, a string field rather than a bool, so Lua receives text.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_open_https(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.open_https;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index open_https on a nil value");
		}
	}

	/// <summary>
	/// Getter for review_open_state, a string, independent of review_status.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_review_open_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.review_open_state;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index review_open_state on a nil value");
		}
	}

	/// <summary>
	/// Getter for serverlist_group, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverlist_group(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.serverlist_group;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index serverlist_group on a nil value");
		}
	}

	/// <summary>
	/// Getter for server_list_sid; the _3 and _5 variants are separate fields with their own
	/// accessors.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_server_list_sid(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.server_list_sid;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_sid on a nil value");
		}
	}

	/// <summary>
	/// Getter for voice_upload_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_voice_upload_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.voice_upload_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index voice_upload_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for gvoice_state, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gvoice_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.gvoice_state;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gvoice_state on a nil value");
		}
	}

	/// <summary>
	/// Getter for voice_state, a string read independently of gvoice_state.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_voice_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.voice_state;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index voice_state on a nil value");
		}
	}

	/// <summary>
	/// Getter for domain_login_record; the _3 and _5 variants below are separate fields.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_domain_login_record(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.domain_login_record;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_login_record on a nil value");
		}
	}

	/// <summary>
	/// Getter for soundPKG_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_soundPKG_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.soundPKG_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index soundPKG_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for soundPKG_v. It is a string while downResPKG_v is an int, so Lua code treating
	/// both alike has to convert one of them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_soundPKG_v(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.soundPKG_v;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index soundPKG_v on a nil value");
		}
	}

	/// <summary>
	/// Getter for server_list_sid_3, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_server_list_sid_3(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.server_list_sid_3;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_sid_3 on a nil value");
		}
	}

	/// <summary>
	/// Getter for server_list_sid_5, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_server_list_sid_5(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.server_list_sid_5;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_sid_5 on a nil value");
		}
	}

	/// <summary>
	/// Getter for domain_login_record_3, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_domain_login_record_3(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.domain_login_record_3;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_login_record_3 on a nil value");
		}
	}

	/// <summary>
	/// Getter for domain_login_record_5, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_domain_login_record_5(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.domain_login_record_5;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_login_record_5 on a nil value");
		}
	}

	/// <summary>
	/// Getter for area_tip_type. It is a string, while toolbar_type next to it is an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_area_tip_type(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.area_tip_type;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index area_tip_type on a nil value");
		}
	}

	/// <summary>
	/// Getter for toolbar_type, an int pushed with lua_pushinteger.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_toolbar_type(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.toolbar_type;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index toolbar_type on a nil value");
		}
	}

	/// <summary>
	/// Getter for report_fullcollect, one of five report_ string fields, each read on its own.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_report_fullcollect(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.report_fullcollect;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_fullcollect on a nil value");
		}
	}

	/// <summary>
	/// Getter for report_patch, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_report_patch(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.report_patch;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_patch on a nil value");
		}
	}

	/// <summary>
	/// Getter for report_start, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_report_start(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.report_start;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_start on a nil value");
		}
	}

	/// <summary>
	/// Getter for report_exception, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_report_exception(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.report_exception;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_exception on a nil value");
		}
	}

	/// <summary>
	/// Getter for report_page_event, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_report_page_event(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.report_page_event;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_page_event on a nil value");
		}
	}

	/// <summary>
	/// Getter for shareVideoUrl, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shareVideoUrl(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.shareVideoUrl;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shareVideoUrl on a nil value");
		}
	}

	/// <summary>
	/// Getter for new_lua_loader, a bool pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_new_lua_loader(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			bool ret = obj.new_lua_loader;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index new_lua_loader on a nil value");
		}
	}

	/// <summary>
	/// Getter for log_upload_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_log_upload_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.log_upload_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index log_upload_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for twitter_callback_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_twitter_callback_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.twitter_callback_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index twitter_callback_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for fb_permissions. It is one string, not an array, so Lua receives the whole text as
	/// a single value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fb_permissions(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.fb_permissions;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fb_permissions on a nil value");
		}
	}

	/// <summary>
	/// Getter for customer_email, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_customer_email(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.customer_email;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index customer_email on a nil value");
		}
	}

	/// <summary>
	/// Getter for sh_version_list, the single string; sh_version_list_a is the separate array
	/// field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sh_version_list(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.sh_version_list;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sh_version_list on a nil value");
		}
	}

	/// <summary>
	/// Getter for sh_version_list_a, a string[] pushed through ToLua.Push rather than as text.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sh_version_list_a(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string[] ret = obj.sh_version_list_a;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sh_version_list_a on a nil value");
		}
	}

	/// <summary>
	/// Getter for downResPKG_v, an int pushed with lua_pushinteger.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downResPKG_v(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int ret = obj.downResPKG_v;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index downResPKG_v on a nil value");
		}
	}

	/// <summary>
	/// Getter for downResPKG_url, a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downResPKG_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.downResPKG_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index downResPKG_url on a nil value");
		}
	}

	/// <summary>
	/// Getter for APPVERSION, a string read separately from app_version.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_APPVERSION(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string ret = obj.APPVERSION;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index APPVERSION on a nil value");
		}
	}

	/// <summary>
	/// Setter behind vo.isInPack = value. Lua passes the object at slot 1 and the new value at slot
	/// 2 and expects no results, hence return 0. The value is read with luaL_checkboolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isInPack(IntPtr L) {
		// Kept outside the try, as in the getters, so the catch can pass the receiver along; it is
		// null when slot 1 was nil.
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			// The value is converted before the receiver is used, so with a nil receiver and a
			// valid value the failure happens at the assignment below, where the null obj throws.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isInPack = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isInPack on a nil value");
		}
	}

	/// <summary>
	/// Setter for cachexml; the value at slot 2 goes through ToLua.CheckString before it replaces
	/// the field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cachexml(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.cachexml = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cachexml on a nil value");
		}
	}

	/// <summary>
	/// Setter for PC. It replaces the field outright; there is no check beyond the string
	/// conversion.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PC(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.PC = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PC on a nil value");
		}
	}

	/// <summary>
	/// Setter for OPR, storing the string read from slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OPR(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.OPR = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index OPR on a nil value");
		}
	}

	/// <summary>
	/// Setter for SSF; a nil receiver is reported as "attempt to index SSF on a nil value".
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SSF(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.SSF = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index SSF on a nil value");
		}
	}

	/// <summary>
	/// Setter for INNER, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_INNER(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.INNER = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index INNER on a nil value");
		}
	}

	/// <summary>
	/// Setter for PRODUCTCODE, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PRODUCTCODE(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.PRODUCTCODE = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PRODUCTCODE on a nil value");
		}
	}

	/// <summary>
	/// Setter for PRODUCTID; the field stays a string whatever Lua value is assigned, because it
	/// goes through CheckString.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PRODUCTID(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.PRODUCTID = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PRODUCTID on a nil value");
		}
	}

	/// <summary>
	/// Setter for PLUGIN, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PLUGIN(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.PLUGIN = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PLUGIN on a nil value");
		}
	}

	/// <summary>
	/// Setter for RESVERSION; it leaves res_version and res_v untouched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_RESVERSION(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.RESVERSION = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RESVERSION on a nil value");
		}
	}

	/// <summary>
	/// Setter for CLIENTCONF; it does not touch clientConf_a.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CLIENTCONF(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.CLIENTCONF = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CLIENTCONF on a nil value");
		}
	}

	/// <summary>
	/// Setter for clientConf_a. CheckStringArray converts slot 2 to a string[], and the field takes
	/// that array as its new value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clientConf_a(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string[] arg0 = ToLua.CheckStringArray(L, 2);
			obj.clientConf_a = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index clientConf_a on a nil value");
		}
	}

	/// <summary>
	/// Setter for res_v. The Lua number is truncated toward zero, so vo.res_v = 12.8 stores 12.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_res_v(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.res_v = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index res_v on a nil value");
		}
	}

	/// <summary>
	/// Setter for myv; truncation toward zero turns -3.9 into -3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_myv(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.myv = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index myv on a nil value");
		}
	}

	/// <summary>
	/// Setter for forceLog; the value is read with luaL_checkboolean and stored as the C# bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_forceLog(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.forceLog = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index forceLog on a nil value");
		}
	}

	/// <summary>
	/// Setter for sound_version, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sound_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.sound_version = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sound_version on a nil value");
		}
	}

	/// <summary>
	/// Setter for pkgCrc, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pkgCrc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.pkgCrc = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgCrc on a nil value");
		}
	}

	/// <summary>
	/// Setter for pkgSize; the field stays a string, and a later read gives Lua a string again.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pkgSize(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.pkgSize = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgSize on a nil value");
		}
	}

	/// <summary>
	/// Setter for luaCrc, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaCrc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.luaCrc = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luaCrc on a nil value");
		}
	}

	/// <summary>
	/// Setter for img_upload_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_img_upload_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.img_upload_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index img_upload_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for img_download_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_img_download_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.img_download_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index img_download_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for downRes_version. luaL_checknumber also accepts numeric strings, so
	/// vo.downRes_version = "5" stores 5, and 5.6 stores 5.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downRes_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.downRes_version = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index downRes_version on a nil value");
		}
	}

	/// <summary>
	/// Setter for exp_crc_checked; the number is cast to int, so 1.0 and 1.9 both store 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_exp_crc_checked(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.exp_crc_checked = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index exp_crc_checked on a nil value");
		}
	}

	/// <summary>
	/// Setter for pkgCrc_obb_main, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pkgCrc_obb_main(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.pkgCrc_obb_main = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgCrc_obb_main on a nil value");
		}
	}

	/// <summary>
	/// Setter for pkgCrc_obb_patch; it does not affect pkgCrc_obb_main.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pkgCrc_obb_patch(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.pkgCrc_obb_patch = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgCrc_obb_patch on a nil value");
		}
	}

	/// <summary>
	/// Setter for app_version; APPVERSION is not updated with it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_app_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.app_version = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index app_version on a nil value");
		}
	}

	/// <summary>
	/// Setter for res_url; cache_res_url is not updated with it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_res_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.res_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index res_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for cache_res_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cache_res_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.cache_res_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cache_res_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for update_type; the value is stored as text, so assigning the number 1 from Lua
	/// stores it through CheckString rather than as an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_update_type(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.update_type = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_type on a nil value");
		}
	}

	/// <summary>
	/// Setter for gam_server_list, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gam_server_list(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.gam_server_list = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gam_server_list on a nil value");
		}
	}

	/// <summary>
	/// Setter for bulletin_date; the text is stored without any date validation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bulletin_date(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.bulletin_date = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bulletin_date on a nil value");
		}
	}

	/// <summary>
	/// Setter for version_bulletin, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_version_bulletin(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.version_bulletin = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index version_bulletin on a nil value");
		}
	}

	/// <summary>
	/// Setter for server_list_version, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_server_list_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.server_list_version = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_version on a nil value");
		}
	}

	/// <summary>
	/// Setter for domain_proxy, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_domain_proxy(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.domain_proxy = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_proxy on a nil value");
		}
	}

	/// <summary>
	/// Setter for res_version, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_res_version(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.res_version = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index res_version on a nil value");
		}
	}

	/// <summary>
	/// Setter for domain_dyn_conf, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_domain_dyn_conf(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.domain_dyn_conf = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_dyn_conf on a nil value");
		}
	}

	/// <summary>
	/// Setter for review_status; the stored text is what the getter returns later.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_review_status(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.review_status = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index review_status on a nil value");
		}
	}

	/// <summary>
	/// Setter for pre_status, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pre_status(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.pre_status = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pre_status on a nil value");
		}
	}

	/// <summary>
	/// Setter for func_open, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_func_open(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.func_open = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index func_open on a nil value");
		}
	}

	/// <summary>
	/// Setter for app_download_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_app_download_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.app_download_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index app_download_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for cdns. CheckStringArray converts slot 2 to a string[], and the field is replaced
	/// by that array.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cdns(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string[] arg0 = ToLua.CheckStringArray(L, 2);
			obj.cdns = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cdns on a nil value");
		}
	}

	/// <summary>
	/// Setter for logRec; the Lua number is truncated to int before it is stored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_logRec(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.logRec = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index logRec on a nil value");
		}
	}

	/// <summary>
	/// Setter for domain_gam, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_domain_gam(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.domain_gam = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_gam on a nil value");
		}
	}

	/// <summary>
	/// Setter for crash_domain, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_crash_domain(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.crash_domain = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index crash_domain on a nil value");
		}
	}

	/// <summary>
	/// Setter for enable_pay; a Lua boolean is not turned into text here, because the value goes
	/// through CheckString.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enable_pay(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.enable_pay = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index enable_pay on a nil value");
		}
	}

	/// <summary>
	/// Setter for tickling_state, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tickling_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.tickling_state = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tickling_state on a nil value");
		}
	}

	/// <summary>
	/// Setter for share_state, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_share_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.share_state = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index share_state on a nil value");
		}
	}

	/// <summary>
	/// Setter for app_comment_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_app_comment_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.app_comment_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index app_comment_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for setCDN_url; it stores the string only and leaves cdns unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setCDN_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.setCDN_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index setCDN_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for open_https, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_open_https(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.open_https = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index open_https on a nil value");
		}
	}

	/// <summary>
	/// Setter for review_open_state, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_review_open_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.review_open_state = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index review_open_state on a nil value");
		}
	}

	/// <summary>
	/// Setter for serverlist_group, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverlist_group(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.serverlist_group = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index serverlist_group on a nil value");
		}
	}

	/// <summary>
	/// Setter for server_list_sid; the _3 and _5 variants are set separately.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_server_list_sid(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.server_list_sid = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_sid on a nil value");
		}
	}

	/// <summary>
	/// Setter for voice_upload_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_voice_upload_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.voice_upload_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index voice_upload_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for gvoice_state, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gvoice_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.gvoice_state = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gvoice_state on a nil value");
		}
	}

	/// <summary>
	/// Setter for voice_state; gvoice_state is left as it was.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_voice_state(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.voice_state = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index voice_state on a nil value");
		}
	}

	/// <summary>
	/// Setter for domain_login_record; the _3 and _5 variants are set separately.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_domain_login_record(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.domain_login_record = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_login_record on a nil value");
		}
	}

	/// <summary>
	/// Setter for soundPKG_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_soundPKG_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.soundPKG_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index soundPKG_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for soundPKG_v; it is string-typed, unlike the int downResPKG_v.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_soundPKG_v(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.soundPKG_v = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index soundPKG_v on a nil value");
		}
	}

	/// <summary>
	/// Setter for server_list_sid_3, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_server_list_sid_3(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.server_list_sid_3 = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_sid_3 on a nil value");
		}
	}

	/// <summary>
	/// Setter for server_list_sid_5, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_server_list_sid_5(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.server_list_sid_5 = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index server_list_sid_5 on a nil value");
		}
	}

	/// <summary>
	/// Setter for domain_login_record_3, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_domain_login_record_3(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.domain_login_record_3 = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_login_record_3 on a nil value");
		}
	}

	/// <summary>
	/// Setter for domain_login_record_5, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_domain_login_record_5(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.domain_login_record_5 = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index domain_login_record_5 on a nil value");
		}
	}

	/// <summary>
	/// Setter for area_tip_type, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_area_tip_type(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.area_tip_type = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index area_tip_type on a nil value");
		}
	}

	/// <summary>
	/// Setter for toolbar_type; the number is truncated to int, so 2.5 stores 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_toolbar_type(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.toolbar_type = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index toolbar_type on a nil value");
		}
	}

	/// <summary>
	/// Setter for report_fullcollect, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_report_fullcollect(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.report_fullcollect = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_fullcollect on a nil value");
		}
	}

	/// <summary>
	/// Setter for report_patch, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_report_patch(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.report_patch = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_patch on a nil value");
		}
	}

	/// <summary>
	/// Setter for report_start, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_report_start(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.report_start = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_start on a nil value");
		}
	}

	/// <summary>
	/// Setter for report_exception, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_report_exception(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.report_exception = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_exception on a nil value");
		}
	}

	/// <summary>
	/// Setter for report_page_event, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_report_page_event(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.report_page_event = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index report_page_event on a nil value");
		}
	}

	/// <summary>
	/// Setter for shareVideoUrl, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shareVideoUrl(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.shareVideoUrl = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shareVideoUrl on a nil value");
		}
	}

	/// <summary>
	/// Setter for new_lua_loader; the value is read with luaL_checkboolean and stored as the C#
	/// bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_new_lua_loader(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.new_lua_loader = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index new_lua_loader on a nil value");
		}
	}

	/// <summary>
	/// Setter for log_upload_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_log_upload_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.log_upload_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index log_upload_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for twitter_callback_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_twitter_callback_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.twitter_callback_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index twitter_callback_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for fb_permissions; the whole value is stored as one string, not split into a list.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fb_permissions(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.fb_permissions = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fb_permissions on a nil value");
		}
	}

	/// <summary>
	/// Setter for customer_email, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_customer_email(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.customer_email = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index customer_email on a nil value");
		}
	}

	/// <summary>
	/// Setter for sh_version_list; sh_version_list_a is not rebuilt from it here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sh_version_list(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.sh_version_list = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sh_version_list on a nil value");
		}
	}

	/// <summary>
	/// Setter for sh_version_list_a. CheckStringArray converts slot 2, and the array replaces the
	/// field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sh_version_list_a(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string[] arg0 = ToLua.CheckStringArray(L, 2);
			obj.sh_version_list_a = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sh_version_list_a on a nil value");
		}
	}

	/// <summary>
	/// Setter for downResPKG_v; the Lua number is truncated to int, so 3.99 stores 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downResPKG_v(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.downResPKG_v = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index downResPKG_v on a nil value");
		}
	}

	/// <summary>
	/// Setter for downResPKG_url, storing the converted string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downResPKG_url(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.downResPKG_url = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index downResPKG_url on a nil value");
		}
	}

	/// <summary>
	/// Setter for APPVERSION, the last accessor registered; setting it leaves app_version
	/// untouched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_APPVERSION(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			VersionListVO obj = (VersionListVO)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.APPVERSION = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index APPVERSION on a nil value");
		}
	}
}
