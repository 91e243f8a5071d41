/*
 * Tests connect GameSocket to a local StandInServer over TCP and send packets built with
 * DortaviaSocketSendDataProxy. They check both what the server received and what the parser read
 * from the echo. The constructor resets static socket and codec flags and registers TestCodes and
 * a TestParser. An incoming code 5 therefore reaches TestParser.msgEcho, which adds each proxy to
 * `got`. Dispose tears down the game socket and stops the server. Until pumps frames until a
 * condition holds or 10 s pass, then asserts it. Reply builds an in-memory packet for tests that
 * skip the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// The field name is the socket event name and its value is the server code, read through
/// initServerInterface.
/// </summary>
public class TestCodes
{
	public static short msgEcho = 5;
}

public class TestParser : ServerCodeProxy
{
	public List<DortaviaSocketReceiveDataProxy> got = new List<DortaviaSocketReceiveDataProxy> ();

	/// <summary>
	/// An error reply goes to parserError, which the error test shows reads the body as strings.
	/// Otherwise the body is read as int, string, long, float and byte, the order Echo writes them
	/// after the short. Every proxy is recorded so that tests can poll got.Count.
	/// </summary>
	public DortaviaSocketReceiveDataProxy msgEcho (ByteArray b)
	{
		DortaviaSocketReceiveDataProxy p = createSocketReceiveDataProxy (b);
		if (checkIsError (p.getErrorCode ())) {
			parserError (p);
		} else {
			p.addIntData ();
			p.addMutableString ();
			p.addLongData ();
			p.addFloatData ();
			p.addByteData ();
		}
		got.Add (p);
		return p;
	}
}

[Collection ("Engine")]
public class SocketTests : IDisposable
{
	StandInServer server = new StandInServer (Path.GetTempPath ());
	TestParser parser = new TestParser ();

	public SocketTests ()
	{
		Engine.Start ();
		server.Start ();
		// These statics outlive a test, so each test starts from known values.
		DortaviaCore.mainSocketManager = null;
		DortaviaSocketSendDataProxy.needCompress = false;
		DortaviaSocketManager.flag5 = false;
		DortaviaCore.byteArrayData_flag2 = false;
		ServerCodeCollection.clear ();
		ServerCodeCollection.initServerInterface (new ArrayList { new TestCodes () });
		ServerCodeCollection.initParserServerCode (new ArrayList { parser });
	}

	public void Dispose ()
	{
		GameSocket.Instance ().disposeGameSocket ();
		server.Stop ();
	}

	static void Until (Func<bool> c)
	{
		System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew ();
		while (sw.ElapsedMilliseconds < 10000 && !c ()) {
			PlayerLoop.Frame ();
			Thread.Sleep (5);
		}
		// The condition is checked once more so that a timeout fails the test.
		Assert.True (c ());
	}

	/// <summary>
	/// The default head of 5 routes the echo to msgEcho. The short 9 is read back as getMsgBack.
	/// </summary>
	static DortaviaSocketSendDataProxy Echo (string s, short head = 5)
	{
		DortaviaSocketSendDataProxy p = new DortaviaSocketSendDataProxy ();
		p.addMsgHead (head);
		p.addShortData (9);
		p.addIntData (-7);
		p.addStringData (s);
		p.addLongData (1L << 40);
		p.addFloatData (1.5f);
		p.addByteData (200);
		return p;
	}

	[Fact]
	public void ConnectDropReconnectCloseAndQuit ()
	{
		List<DortaviaEvent> suc = Engine.Listen (DortaviaEventEnum.connNetSucEvent);
		List<DortaviaEvent> dis = Engine.Listen (DortaviaEventEnum.connNetDisEvent);
		List<DortaviaEvent> retry = Engine.Listen (DortaviaEventEnum.connNetRetryEvent);
		List<DortaviaEvent> fault = Engine.Listen (DortaviaEventEnum.connNetFaultEvent);
		GameSocket gs = GameSocket.Instance ();
		gs.connectGameSocket ("127.0.0.1", server.tcpPort);
		Until (() => suc.Count == 1);
		Assert.True (gs.isGameSocketConnect ());
		Assert.True (gs.getGameSocket ().isMainSocket);
		server.Drop ();
		Until (() => dis.Count == 1);
		Assert.False (gs.isGameSocketConnect ());
		// The retry event is checked at once with no waiting, so reconnectGameSocket raises it
		// synchronously.
		gs.reconnectGameSocket ();
		Assert.Single (retry);
		Until (() => suc.Count == 2);
		DortaviaSocketManager.closeAll ();
		Assert.False (gs.isGameSocketConnect ());
		gs.closeGameSocket ();
		// The drop and the two closes give two disconnect events in all.
		Assert.Equal (2, dis.Count);
		// Nothing listens on port 1, so the attempt ends in a fault event.
		gs.connectGameSocket ("127.0.0.1", 1);
		Until (() => fault.Count == 1);
		Assert.False (gs.isGameSocketConnect ());
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void SentPacketReachesServerAndEchoIsParsed (bool compress)
	{
		DortaviaSocketSendDataProxy.needCompress = compress;
		GameSocket.Instance ().connectGameSocket ("127.0.0.1", server.tcpPort);
		Until (() => GameSocket.Instance ().isGameSocketConnect ());
		GameSocket.Instance ().getGameSocket ().send (Echo ("héllo"));
		Until (() => parser.got.Count == 1);
		Packet pk;
		Assert.True (server.received.TryDequeue (out pk));
		// The server records whether the packet arrived compressed, and this must follow the flag.
		Assert.Equal (compress, pk.compressed);
		ByteArray b = new ByteArray (0);
		b.setByte (pk.body);
		// pk.body starts at the int, so the head and the short 9 are not part of it.
		Assert.Equal (-7, b.ReadInt ());
		Assert.Equal ("héllo", b.ReadString ());
		Assert.Equal (1L << 40, b.ReadLong ());
		Assert.Equal (1.5f, b.ReadFloat ());
		Assert.Equal (200, b.ReadByte ());
		Assert.Equal (0, b.bytesAvailable);
		DortaviaSocketReceiveDataProxy p = parser.got [0];
		Assert.Equal (5, p.getMsgHead ());
		Assert.Equal (9, p.getMsgBack ());
		Assert.False (p.isErrorCode ());
		Assert.Equal (new object[] { -7, "héllo", 1L << 40, 1.5f, (byte)200 }, new[] { p.getItemData (3), p.getItemData (4), p.getItemData (5), p.getItemData (6), p.getItemData (7) });
		Assert.Equal (0, p.bytesAvailable ());
	}

	[Fact]
	public void ErrorPacketBodyIsReadAsStrings ()
	{
		// The server puts this error code on its reply.
		server.errorCode = 101;
		GameSocket.Instance ().connectGameSocket ("127.0.0.1", server.tcpPort);
		Until (() => GameSocket.Instance ().isGameSocketConnect ());
		DortaviaSocketSendDataProxy p = new DortaviaSocketSendDataProxy ();
		p.addMsgHead (5);
		p.addShortData (0);
		p.addStringData ("no gold");
		p.addStringData ("try later");
		GameSocket.Instance ().getGameSocket ().send (p);
		Until (() => parser.got.Count == 1);
		DortaviaSocketReceiveDataProxy r = parser.got [0];
		Assert.True (r.isErrorCode ());
		Assert.Equal (101, r.getErrorCode ());
		// The error reply holds five items, and "try later" is the last of them.
		Assert.Equal (5, r.size ());
		Assert.Equal ("try later", r.getItemData (4));
	}

	/// <summary>
	/// The layout is three shorts (head 5, then 1 and 0) and a byte, followed by the body msgEcho
	/// reads. position is reset so that reading starts at the head.
	/// </summary>
	static ByteArray Reply (int n)
	{
		ByteArray b = new ByteArray (0);
		b.WriteShort (5);
		b.WriteShort (1);
		b.WriteShort (0);
		b.WriteByte (0);
		b.WriteInt (n);
		b.WriteString (ConvertUtils.stringToByteArray ("x"));
		b.WriteLong (2);
		b.WriteFloat (3);
		b.WriteByte (4);
		b.position = 0;
		return b;
	}

	[Fact]
	public void PooledProxyAndHoldersAreReusedWhenFlagsAreOn ()
	{
		DortaviaSocketManager.flag5 = true;
		DortaviaCore.byteArrayData_flag2 = true;
		DortaviaSocketManager.cacheRecSockets.Clear ();
		DortaviaSocketReceiveDataProxy first = ServerCodeCollection.invokeMethod ("msgEcho", Reply (1));
		int pooled = ByteDataBase.getTotal ();
		// With pooling on, clearing the proxy hands its eight holders back, which raises the pool
		// total by 8.
		first.clear ();
		Assert.Equal (pooled + 8, ByteDataBase.getTotal ());
		DortaviaSocketManager.cacheRecSockets.Add (first);
		// The cached proxy is taken from cacheRecSockets, so the same object comes back. Its
		// holders come out of the pool again and the cache is left empty.
		DortaviaSocketReceiveDataProxy second = ServerCodeCollection.invokeMethod (ServerCodeCollection.getSocketEvent (5), Reply (2));
		Assert.Same (first, second);
		Assert.Equal (pooled, ByteDataBase.getTotal ());
		Assert.Equal (2, second.getItemData (3));
		Assert.Equal (8, second.size ());
		Assert.Empty (DortaviaSocketManager.cacheRecSockets);
	}

	[Fact]
	public void LuaTablesRouteAndLuaCommandHearsPackets ()
	{
		// The Lua parser handles code 6 and saves its arguments in seen. A Lua command counts
		// 'msgEcho' app events in hits.
		LuaScriptMgr mgr = new LuaScriptMgr ();
		mgr.lua.DoString (@"
codes = { msgLua = 6 }
Parsers = { msgLua = function(b, scene) seen = { b, scene } return proxy end }
function setProxy(p) proxy = p end
function check() return seen[1], seen[2], hits end
hits = 0
local c = DortaviaCommand.New()
c:registerCommandLua({ execute = function(self, evt) hits = hits + 1 end }, 'socket')
DortaviaCommand.registerEventCommand('msgEcho', c)");
		ServerCodeCollection.addServerInterfaceLua (mgr.lua.GetTable ("codes"), "codes");
		ServerCodeCollection.addParserServerCodeLua (mgr.lua.GetTable ("Parsers"), "Parsers");
		DortaviaSocketReceiveDataProxy p = new DortaviaSocketReceiveDataProxy ();
		mgr.CallLuaFunction ("setProxy", p);
		ByteArray b = Reply (1);
		Assert.Same (p, ServerCodeCollection.invokeMethod (ServerCodeCollection.getSocketEvent (6), b));
		GameSocket.Instance ().connectGameSocket ("127.0.0.1", server.tcpPort);
		Until (() => GameSocket.Instance ().isGameSocketConnect ());
		GameSocket.Instance ().getGameSocket ().send (Echo ("x"));
		Until (() => parser.got.Count == 1);
		// Parsers get the scene name "scene0". A hit count of 1 shows that one parsed msgEcho
		// packet raised an app event of the same name.
		Assert.Equal (new object[] { b, "scene0", 1.0 }, mgr.CallLuaFunction ("check"));
		mgr.Destroy ();
	}

	[Fact]
	public void LuaParserFillsItsOwnProxyAndAppEventCarriesIt ()
	{
		LuaScriptMgr mgr = new LuaScriptMgr ();
		// The Lua parser fills its own proxy from the bytes. It reads the three header shorts and
		// a byte, then the body, and keeps a snapshot in the global read.
		mgr.lua.DoString (@"
Parsers = { msgLuaEcho = function(b, scene)
	local p = DortaviaSocketReceiveDataProxy.New()
	p:setByteArray(b)
	p:addShortData() p:addShortData() p:addShortData() p:addByteData2()
	read = { p, p:getMsgHead(), p:getMsgBack(), p:getErrorCode(), p:isErrorCode(), p:addIntData(), p:addMutableString(), p:addLongData(), p:addFloatData(), p:addByteData(), p:bytesAvailable(), p:getItemData(4) }
	return p
end }
ServerCodeCollection.addServerInterfaceLua({ msgLuaEcho = 6 }, 'codes')
ServerCodeCollection.addParserServerCodeLua(Parsers, 'Parsers')");
		List<DortaviaEvent> got = Engine.Listen ("msgLuaEcho");
		GameSocket.Instance ().connectGameSocket ("127.0.0.1", server.tcpPort);
		Until (() => GameSocket.Instance ().isGameSocketConnect ());
		GameSocket.Instance ().getGameSocket ().send (Echo ("héllo", 6));
		Until (() => got.Count == 1);
		object[] r = mgr.lua.DoString ("return table.unpack(read)");
		// The app event carries the proxy that the Lua parser returned.
		Assert.Same (r [0], got [0].data);
		// 1L << 40 comes back as the double 1099511627776.0. Nothing is left unread.
		Assert.Equal (new object[] { 6.0, 9.0, 0.0, false, -7.0, "héllo", 1099511627776.0, 1.5, 200.0, 0.0, "héllo" }, r [1..]);
		mgr.Destroy ();
	}

	[Fact]
	public void UnknownCodeRoutesNowhere ()
	{
		// An unknown code maps to "", and an empty name has no parser, so the result is null.
		Assert.Equal ("", ServerCodeCollection.getSocketEvent (77));
		Assert.Null (ServerCodeCollection.invokeMethod ("", Reply (1)));
	}
}
