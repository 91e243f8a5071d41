/*
 * Tests drive game types through the embedded Lua runtime: each test loads a Lua source string
 * into a new script manager, calls Lua globals from C# or C# members from Lua, and checks the
 * returned values. Numbers that come back from Lua compare as doubles in these asserts. Helpers
 * restart the engine and destroy any earlier manager before loading a script. They also serve a
 * package file over a local HTTP server with its CRC, and pump player-loop frames until the Lua
 * global `got` holds enough entries. Several scripts define LuaDataProxy.callFunc_event, which
 * gets the listener id, event index and sign and reads the event through
 * DortaviaEvent.getCurrEvent.
 */
using System.Text;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Tests in the "Engine" collection run one at a time, because they share static engine, socket and
/// Lua state.
/// </summary>
[Collection ("Engine")]
public class LuaTests
{
	/// <summary>
	/// The engine is started first, and any live manager is destroyed so that globals from an
	/// earlier test's script do not carry over. The new manager then runs the script, which defines
	/// the globals the test calls.
	/// </summary>
	static LuaScriptMgr Start (string script)
	{
		Engine.Start ();
		if (LuaScriptMgr.Instance != null) {
			LuaScriptMgr.Instance.Destroy ();
		}
		LuaScriptMgr mgr = new LuaScriptMgr ();
		mgr.lua.DoString (script);
		return mgr;
	}

	/// <summary>
	/// The arguments go to the named Lua global unchanged, and every value it returns comes back in
	/// order.
	/// </summary>
	static object[] Call (LuaScriptMgr mgr, string name, params object[] args)
	{
		return mgr.CallLuaFunction (name, args);
	}

	[Fact]
	public void VersionListVOParsesAndAnswersFromLua ()
	{
		// Two objects are built, one through New(true) and one through call syntax. getCDN(1)
		// returns "b.cdn", so indexes start at zero, and getCDN(5) is out of range and gives "".
		// func_open "67,101" makes isOpen(101) true and isOpen(68) false. res_v goes from 5 to 6,
		// which shows the field is writable from Lua. The final pcall passes a number where a bool
		// is expected, so it yields false.
		LuaScriptMgr mgr = Start (@"
function vo()
	local client, http = VersionListVO.New(true), VersionListVO(false)
	client.APPVERSION = '1.0.0'
	local ok = http:parserJson('{""app_version"":""1.2.0"",""cdns"":[""a.cdn"",""b.cdn""],""func_open"":""67,101"",""res_v"":5}')
	http.res_v = http.res_v + 1
	return ok, client.isInPack, http.isInPack, http:getCDN(1), http:getCDN(5), http.cdns.Length, http:isOpen(101), http:isOpen(68), client:check_app_version(http), http.res_v, (pcall(VersionListVO.New, 1))
end");
		// The CDN count comes back as 2.0 because Lua numbers cross as doubles.
		Assert.Equal (new object[] { true, true, false, "b.cdn", "", 2.0, true, false, true, 6.0, false }, Call (mgr, "vo"));
		mgr.Destroy ();
	}

	[Fact]
	public void SceneLoaderLoadsFromLuaAndReportsToLuaListener ()
	{
		// The listener uses id 7 and sign 'scene_x'. Each callback appends the id joined to the
		// event name.
		LuaScriptMgr mgr = Start (@"
got = {}
LuaDataProxy = { callFunc_event = function(id, index, sign) local e = DortaviaEvent.getCurrEvent(index) got[#got + 1] = id .. e.name end }
function loadScene(res)
	local l = DortaviaSceneLoader.New()
	l:addEventListener('onCompleteEvent', 7, 'scene_x')
	l:load(res)
end");
		// The ResTempData object crosses into Lua as userdata. Ten frames are then run so that the
		// load can finish and fire its event.
		Call (mgr, "loadScene", new ResTempData { url = "scene1" });
		PlayerLoop.Run (10);
		// "7onCompleteEvent" is listener id 7 joined to the event name.
		Assert.Equal ("7onCompleteEvent", mgr.lua.DoString ("return table.concat(got, ',')") [0]);
		mgr.Destroy ();
	}

	[Fact]
	public void PackageManagerDownloadsFromLuaAndReportsToLuaListener ()
	{
		// m is a global so that done() can stop it later. Calling pause then resume before load
		// still lets the download start. userCURL is set on the instance, and reading it from the
		// type gives false, so it is shared. The final pcall shows that url cannot be assigned
		// from Lua.
		LuaScriptMgr mgr = Start (@"
got = {}
LuaDataProxy = { callFunc_event = function(id, index, sign) got[#got + 1] = id .. DortaviaEvent.getCurrEvent(index).name end }
function pkg(res)
	m = DortaviaLoadPKGManager.New()
	m.userCURL = false
	m:addEventListener('onCompleteEvent', 9, 'pkg_x')
	m:pause()
	m:resume()
	m:load(res)
	return m.url, DortaviaLoadPKGManager.userCURL, m:isDownloading(), m.pkgLoader.manager == m, DortaviaLoaderPKG.New():getError(), (pcall(function() m.url = 'x' end))
end
function done() m:stop() return table.concat(got, ',') end");
		string root = Engine.Fresh ();
		byte[] body;
		string crc;
		Server.StandInServer s = PkgServer (root, out body, out crc);
		// url points at the served file, clientURL is the local download target, and crc matches
		// the body, so the download should complete.
		ResTempData res = new ResTempData { url = s.url + "1.pkg", clientURL = System.IO.Path.Combine (root, "1.pkg"), crc = crc };
		Assert.Equal (new object[] { res.url, false, true, true, "", false }, Call (mgr, "pkg", res));
		// Lua's `got` is polled until one event has arrived.
		Until (mgr, 1);
		s.Stop ();
		Assert.Equal ("9onCompleteEvent", Call (mgr, "done") [0]);
		// The downloaded file must match the served bytes exactly.
		Assert.Equal (body, System.IO.File.ReadAllBytes (res.clientURL));
		mgr.Destroy ();
	}

	[Fact]
	public void LuaBuiltResTempDataDownloadsPackagesAndLoadsScene ()
	{
		// The script sets the static userCURL to true for this whole test. listen attaches both
		// the complete and the error listener with id 1. Each event is recorded as
		// name:data2:data3 so that failures show their details.
		LuaScriptMgr mgr = Start (@"
got = {}
LuaDataProxy = { callFunc_event = function(id, index, sign) local e = DortaviaEvent.getCurrEvent(index) got[#got + 1] = e.name .. ':' .. tostring(e.data2) .. ':' .. tostring(e.data3) end }
DortaviaLoadPKGManager.userCURL = true
local function listen(l) l:addEventListener('onCompleteEvent', 1, 'x') l:addEventListener('onErrorEvent', 1, 'x') return l end
function pkg(url, path, crc)
	local r = ResTempData.New()
	r.url, r.clientURL, r.crc, r.checkURLBool = url, path, crc, false
	listen(DortaviaLoadPKGManager.New()):load(r)
	return r.clientURL, r.isEXP, r.checkURLBool
end
function scene(name) local r = ResTempData.New() r.url = name listen(DortaviaSceneLoader.New()):load(r) end");
		string root = Engine.Fresh ();
		byte[] body;
		string crc;
		Server.StandInServer s = PkgServer (root, out body, out crc);
		string path = System.IO.Path.Combine (root, "1.pkg");
		// Lua returns clientURL unchanged, and both isEXP and checkURLBool read false.
		Assert.Equal (new object[] { path, false, false }, Call (mgr, "pkg", s.url + "1.pkg", path, crc));
		Until (mgr, 1);
		// The same file is requested with a CRC that does not match, so the second recorded event
		// is an error.
		Call (mgr, "pkg", s.url + "1.pkg", System.IO.Path.Combine (root, "2.pkg"), "00000000");
		Until (mgr, 2);
		// A file the server does not have gives the third event, an error whose data2 is 404.
		Call (mgr, "pkg", s.url + "none.pkg", System.IO.Path.Combine (root, "3.pkg"), "00000000");
		Until (mgr, 3);
		Call (mgr, "scene", "scene1");
		Until (mgr, 4);
		s.Stop ();
		// The static userCURL is put back because other tests in the collection read it.
		DortaviaLoadPKGManager.userCURL = false;
		// Each Until waits for its event before the next call, so events appear in call order.
		Assert.Equal ("onCompleteEvent:nil:0,onErrorEvent:nil:14,onErrorEvent:404:22,onCompleteEvent:nil:nil", mgr.lua.DoString ("return table.concat(got, ',')") [0]);
		// Only the first download, the one with the matching CRC, is checked on disk.
		Assert.Equal (body, System.IO.File.ReadAllBytes (path));
		mgr.Destroy ();
	}

	/// <summary>
	/// The server serves root/www, holding one 1.pkg with a fixed body. The body and its CRC32 text
	/// from Final come back through the out parameters.
	/// </summary>
	static Server.StandInServer PkgServer (string root, out byte[] body, out string crc)
	{
		Server.StandInServer s = new Server.StandInServer (System.IO.Path.Combine (root, "www"));
		System.IO.Directory.CreateDirectory (s.folder);
		s.Start ();
		body = Encoding.UTF8.GetBytes ("package body");
		System.IO.File.WriteAllBytes (System.IO.Path.Combine (s.folder, "1.pkg"), body);
		CRC32 c = new CRC32 ();
		c.Update (body, body.Length);
		crc = c.Final ();
		return s;
	}

	/// <summary>
	/// The loop polls Lua's #got for at most 1000 frames with 2 ms sleeps. It never asserts, so a
	/// timeout only shows up in the caller's later asserts. The count arrives as a boxed double, so
	/// it is cast through double before the comparison to n.
	/// </summary>
	static void Until (LuaScriptMgr mgr, int n)
	{
		for (int i = 0; i < 1000 && (long)(double)mgr.lua.DoString ("return #got") [0] < n; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (2);
		}
	}

	[Fact]
	public void CommandsRunFromAppEventsAndFromLua ()
	{
		// Command c holds a Lua command signed 'cmd_shop' and the sub-command sub, and c is
		// registered for the app event 'openShop'. check runs c once more directly and reports
		// what it holds.
		LuaScriptMgr mgr = Start (@"
got = {}
local c, sub = DortaviaCommand.New(), DortaviaCommand.New()
c:registerCommandLua({ execute = function(self, evt) got[#got + 1] = 'lua' end }, 'cmd_shop')
sub:registerCommandLua({ execute = function(self, evt) got[#got + 1] = 'sub' end }, 'sub_shop')
c:registerCommand(sub)
DortaviaCommand.registerEventCommand('openShop', c)
function check() c:execute(DortaviaEvent.New('x')) return table.concat(got, ','), c:getEvent(), c:getCommandSign(), tostring(DortaviaManaBase.New()) end");
		DortaviaCore.game.sendAppEvent ("openShop");
		// The app event adds "lua,sub" and check's own execute adds another pair. tostring of a
		// DortaviaManaBase gives its type name.
		Assert.Equal (new object[] { "lua,sub,lua,sub", "openShop", "cmd_shop", "DortaviaManaBase" }, Call (mgr, "check"));
		DortaviaCore.game.eventDis.removeAllAppEventByDomain ("shop");
		DortaviaCore.game.sendAppEvent ("openShop");
		// There are six entries, not eight. The only new pair comes from check, so after the
		// removal by domain "shop" the app event no longer runs c.
		Assert.Equal ("lua,sub,lua,sub,lua,sub", Call (mgr, "check") [0]);
		mgr.Destroy ();
	}

	[Fact]
	public void AxisEventDataReadsAndWritesMoveFields ()
	{
		// AxisEventData is built with call syntax. moveVector is assigned from a Lua table with x
		// and y keys.
		LuaScriptMgr mgr = Start (@"
function axis(es)
	local a = UnityEngine.EventSystems.AxisEventData(es)
	a.moveVector = { x = 1, y = -2 }
	a.moveDir = 3
	return a, a.moveVector.y, a.moveDir
end");
		EventSystem.current = new GameObject ("es").AddComponent<EventSystem> ();
		object[] r = Call (mgr, "axis", EventSystem.current);
		AxisEventData a = (AxisEventData)r [0];
		Assert.Equal (new Vector2 (1, -2), a.moveVector);
		// A moveDir of 3 set from Lua reads back as MoveDirection.Down.
		Assert.Equal (MoveDirection.Down, a.moveDir);
		Assert.Equal (new object[] { -2.0, 3.0 }, new[] { r [1], r [2] });
		mgr.Destroy ();
	}

	[Fact]
	public void SceneRenderManagerSetsAndResetsMaterialFunctions ()
	{
		// counts joins the lengths of three material lists into one string. m_funIDs[0] is read
		// after setFuncTexLightMap(2) and again after resetNormalMap. m_funIDAlphaBlends is
		// replaced by a Lua table.
		LuaScriptMgr mgr = Start (@"
function render(sa, pl)
	local m = DortaviaSceneRenderManager.New(sa, pl)
	m:setFuncTexLightMap(2)
	m:setFuncLerpValue(0.5)
	local counts, set = m.m_materials.Length .. m.m_materialAlphaBlends.Length .. #m.m_materialRoles, m.m_funIDs[0]
	m:resetNormalMap()
	m.m_funIDAlphaBlends = { 7 }
	return counts, set, m.m_funIDs[0], m.m_funIDAlphaBlends[0]
end");
		GameObject root = new GameObject ("scene");
		// The alpha material gets renderQueue 3000, and the role material goes on a
		// SkinnedMeshRenderer. The expected counts of "111" give one material in each list.
		Material opaque = new Material ((Shader)null), alpha = new Material ((Shader)null) { renderQueue = 3000 }, role = new Material ((Shader)null);
		GameObject child = new GameObject ("mesh");
		child.transform.SetParent (root.transform);
		child.AddComponent<MeshRenderer> ().sharedMaterials = new[] { opaque, alpha };
		child.AddComponent<SkinnedMeshRenderer> ().sharedMaterials = new[] { role };
		object[] r = Call (mgr, "render", root.AddComponent<SceneAssets> (), root.AddComponent<PrefabLightmapData> ());
		Assert.Equal (new object[] { "111", 2.0, 0.0, 7.0 }, r);
		// The lerp value reaches the skinned material. The alpha material keeps _FunID 2 even
		// though resetNormalMap set m_funIDs[0] back to 0.
		Assert.Equal (0.5f, role.GetFloat ("_LerpValue"));
		Assert.Equal (2f, alpha.GetFloat ("_FunID"));
		mgr.Destroy ();
	}

	[Fact]
	public void WrongArgumentsGiveLuaErrorsThatPcallCatches ()
	{
		// Each wrong call is wrapped in pcall. The ok flags are or-ed together, so false means all
		// four failed.
		LuaScriptMgr mgr = Start (@"
function bad()
	local ok1, e1 = pcall(DortaviaCommand.registerEventCommand, 'e', 'notACommand')
	local ok2, e2 = pcall(DortaviaSceneRenderManager.New, 1)
	local ok3, e3 = pcall(function() DortaviaCommand.New():getEvent(1) end)
	local ok4, e4 = pcall(function() local a = UnityEngine.EventSystems.AxisEventData(nil) a.nope = 1 end)
	return ok1 or ok2 or ok3 or ok4, e1, e2, e3, e4
end");
		object[] r = Call (mgr, "bad");
		Assert.Equal (false, r [0]);
		Assert.Contains ("DortaviaCommand expected, got string", (string)r [1]);
		Assert.Contains ("invalid arguments to ctor method: DortaviaSceneRenderManager.New", (string)r [2]);
		Assert.Contains ("no overload for method takes '2' arguments", (string)r [3]);
		Assert.Contains ("field or property nope does not exist", (string)r [4]);
		// A plain global call still works after the caught errors.
		Assert.Equal ("ok", Call (mgr, "tostring", "ok") [0]);
		mgr.Destroy ();
	}

	[Fact]
	public void Vector2MistakeIsCaughtAndWholeNumbersAreIntegers ()
	{
		// Assigning a number to a Vector2 property fails. Event data of 1 joins as "id1", so it
		// crosses as an integer. math.type shows that 3 stays an integer while 0.5 and 2.5 are
		// floats.
		LuaScriptMgr mgr = Start (@"
function rules(es)
	local a = UnityEngine.EventSystems.AxisEventData(es)
	local ok, err = pcall(function() a.moveVector = 5 end)
	a.moveVector = { x = 3, y = 0.5 }
	local e = DortaviaEvent.New('tick', 1)
	return ok, err, 'id' .. e.data, math.type(a.moveVector.x), math.type(a.moveVector.y), math.type(DortaviaEvent.New('t', 2.5).data)
end");
		object[] r = Call (mgr, "rules", new GameObject ("es").AddComponent<EventSystem> ());
		Assert.Equal (false, r [0]);
		Assert.Contains ("Vector2 expected, got number", (string)r [1]);
		Assert.Equal (new object[] { "id1", "integer", "float", "float" }, r [2..]);
		mgr.Destroy ();
	}

	[Fact]
	public void CSharpCallsLuaAndReadsTypedResults ()
	{
		// DortaviaCallLuaTool works through LuaScriptMgr.Instance, so the manager Start returns is
		// not kept. Dotted names such as "T.echo" resolve into table T.
		Start (@"
T = {}
function T.echo(...) return ... end
function T.none() end
function T.set(v) T.v = v end");
		Assert.Equal ("中文", DortaviaCallLuaTool.callLuaReStr ("T.echo", "中文"));
		// A function that returns nothing, or one that does not exist, gives "".
		Assert.Equal ("", DortaviaCallLuaTool.callLuaReStr ("T.none"));
		Assert.Equal ("", DortaviaCallLuaTool.callLuaReStr ("T.missing"));
		Assert.Equal (7, DortaviaCallLuaTool.callLuaReInt ("T.echo", 7));
		Assert.Equal (1.5f, DortaviaCallLuaTool.callLuaReFloat ("T.echo", 1.5f));
		// 1L << 40 survives the round trip as a long.
		Assert.Equal (1L << 40, DortaviaCallLuaTool.callLuaReLong ("T.echo", 1L << 40));
		Assert.True (DortaviaCallLuaTool.callLuaReBool ("T.echo", true));
		DortaviaCallLuaTool.callLua ("T.set", "x");
		// T.set stores its argument in T.v. The value is read back through GetTable and echoed
		// through Lua.
		Assert.Equal ("x", DortaviaCallLuaTool.callLuaReStr ("T.echo", LuaScriptMgr.Instance.lua.GetTable ("T") ["v"]));
		LuaScriptMgr.Instance.Destroy ();
	}

	[Fact]
	public void LuaListenerGetsEventByProxyIdAndRemovalReleasesIt ()
	{
		// The listener uses id 12 and sign 'ui_hit'. After removeAllEventListener,
		// removeByIdFromCS gets id 12 and the second dispatch ('y') is not recorded.
		LuaScriptMgr mgr = Start (@"
LuaDataProxy = { got = {}, removed = {} }
function LuaDataProxy.callFunc_event(id, index, sign)
	local e = DortaviaEvent.getCurrEvent(index)
	LuaDataProxy.got[#LuaDataProxy.got + 1] = id .. ':' .. e.name .. ':' .. e.data .. ':' .. sign
end
function LuaDataProxy.removeByIdFromCS(id) LuaDataProxy.removed[#LuaDataProxy.removed + 1] = id end
function run()
	local c = DortaviaManaBase.New()
	c:addEventListener('hit', 12, 'ui_hit')
	c:dispatchEvent(DortaviaEvent.New('hit', 'x'))
	c:removeAllEventListener('hit')
	c:dispatchEvent(DortaviaEvent.New('hit', 'y'))
	return table.concat(LuaDataProxy.got, ','), table.concat(LuaDataProxy.removed, ',')
end");
		Assert.Equal (new object[] { "12:hit:x:ui_hit", "12" }, Call (mgr, "run"));
		mgr.Destroy ();
	}

	[Fact]
	public void ServerTimeReachesLua ()
	{
		// Setting the static serverTime calls Lua's DortaviaCStoLua.setServerTime before the next
		// line reads st, and the value arrives as a double.
		LuaScriptMgr mgr = Start ("DortaviaCStoLua = { setServerTime = function(t) st = t end }");
		DortaviaTimeUtils.serverTime = 1700000000123;
		Assert.Equal (1700000000123.0, mgr.lua.DoString ("return st") [0]);
		mgr.Destroy ();
	}

	[Fact]
	public void RequireServesCachedChunks ()
	{
		// luacacheNew holds prepared functions and luacache holds source bytes, both keyed by
		// module name, and RegisterFunc makes require read them. The `return ...` chunk returns
		// its first argument, which is the module name. A module in neither cache makes require
		// fail under pcall.
		Start ("");
		LuaState l = LuaScriptMgr.Instance.getLuaStateNew ();
		byte[] code = Encoding.UTF8.GetBytes ("return 'compiled'");
		// LuaLoadBuffer returns status 0 when the chunk compiles.
		Assert.Equal (0, l.LuaLoadBuffer (code, code.Length, "mod.c"));
		DortaviaLuaInit.luacacheNew ["mod.c"] = l.GetFunction (l.ToLuaRef ());
		DortaviaLuaInit.luacache ["mod.b"] = Encoding.UTF8.GetBytes ("return ...");
		DortaviaLuaInit.Instance.RegisterFunc ();
		object[] r = l.DoString ("return require('mod.c'), require('mod.b'), pcall(require, 'mod.none')");
		Assert.Equal (new object[] { "compiled", "mod.b", false }, new[] { r [0], r [1], r [2] });
		// Both caches are static, so they are emptied before other tests run.
		DortaviaLuaInit.luacacheNew.Clear ();
		DortaviaLuaInit.luacache.Clear ();
		LuaScriptMgr.Instance.Destroy ();
	}

	[Fact]
	public void CSUserProxyReadsAndWritesLuaObject ()
	{
		// Object 5 is read and written through LuaDataProxy. args uses table.pack's n to drop the
		// last argument (the scene) before count gets the rest. callTableFun records the id when
		// it is called with 'releasePID'.
		LuaScriptMgr mgr = Start (@"
local objs = { [5] = { name = 'hero', level = 3, pos = '1,2.5,-3', count = function(self, s) return #s end } }
released = {}
local function args(...) local a = table.pack(...) return table.unpack(a, 1, a.n - 1) end
LuaDataProxy = {
	getTableAttri = function(id, n, scene) return objs[id][n] end,
	setTableAttri = function(id, n, v, scene) objs[id][n] = v end,
	callTableFunRet = function(id, n, ...) return objs[id][n](objs[id], args(...)) end,
	callTableFun = function(id, n, ...) if n == 'releasePID' then released[#released + 1] = id end end,
}");
		LuaUserProxy p = new LuaUserProxy ();
		p.setUser (5);
		// A proxy with no user set reads Level as -100.
		Assert.Equal (-100, new LuaUserProxy ().Level);
		// The string '1,2.5,-3' is read as a Vector3, and count returns the length of "abcd",
		// which is 4.
		Assert.Equal (new object[] { "hero", 3, new Vector3 (1, 2.5f, -3), 4 }, new object[] { p.Name, p.Level, p.Pos, p.Count ("abcd") });
		p.Name = "名字";
		Assert.Equal ("名字", p.Name);
		// Switching to user 0 releases the earlier id 5 through releasePID.
		p.setUser (0);
		Assert.Equal (5.0, mgr.lua.DoString ("return released[1]") [0]);
		mgr.Destroy ();
	}

	[Fact]
	public void ServerCodesAndParsersComeFromLuaTables ()
	{
		// Codes maps event names to server codes, and Parser maps those names to Lua functions
		// that return the global proxy.
		LuaScriptMgr mgr = Start (@"
Codes = { luaLogin = 3101, luaChat = 3102 }
Parser = { luaLoginMsg = function(b, scene) return proxy end }");
		DortaviaSocketReceiveDataProxy proxy = new DortaviaSocketReceiveDataProxy ();
		mgr.lua.GetTable ("_G") ["proxy"] = proxy;
		ServerCodeCollection.addServerInterfaceLua (mgr.lua.GetTable ("Codes"), "Codes");
		ServerCodeCollection.addParserServerCodeLua (mgr.lua.GetTable ("Parser"), "Parser");
		Assert.Equal ("luaChat", ServerCodeCollection.getSocketEvent (3102));
		Assert.Same (proxy, ServerCodeCollection.invokeMethod ("luaLoginMsg", new ByteArray (4)));
		// The registry is static and is cleared before other tests run.
		ServerCodeCollection.clear ();
		mgr.Destroy ();
	}
}

/// <summary>
/// Typed properties read and write fields of a Lua object through CSUserProxy's keyed getters and
/// setters. Each property passes the Lua field name.
/// </summary>
public class LuaUserProxy : CSUserProxy
{
	public string Name { get { return getstr ("name"); } set { setstr ("name", value); } }
	public int Level { get { return getInt ("level"); } }
	public Vector3 Pos { get { return getVector3 ("pos"); } }
	public int Count (string s) { return callFunReInt ("count", s); }
}
