/*
 * conn opens a fresh socket and registers a per-frame handler. Worker-thread callbacks only push
 * items into the locked inbox, tagged with the socket they came from, so items from a replaced or
 * closed socket are dropped. onFrame drains the inbox on the main thread. Events set the connected
 * flag and are dispatched. A Socket item marks the end of the connection and closes it. Packets
 * are decoded through ServerCodeCollection and passed to the command object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;

/// <summary>
/// One TCP connection to the game server. On the stream each packet is a 4-byte big-endian length and then
/// the packet; a received packet whose flag byte (offset 6) is 1 has its body inflated before it is handed on.
/// Socket callbacks run on worker threads; their events and packets are handed on each frame on the main thread.
/// </summary>
public class DortaviaSocketManager : DortaviaDyMonoBehaviour
{
	public static bool flag5;
	public static List<DortaviaSocketReceiveDataProxy> cacheRecSockets = new List<DortaviaSocketReceiveDataProxy> ();
	/// <summary>
	/// Every manager that has called conn and not yet been disposed. closeAll works on a copy
	/// because close does not remove entries.
	/// </summary>
	private static List<DortaviaSocketManager> sockets = new List<DortaviaSocketManager> ();
	public bool isMainSocket;
	private string host;
	private int port;
	/// <summary>
	/// The current socket. push compares against it, so replacing or nulling it cuts off late
	/// callbacks from the old one.
	/// </summary>
	private Socket socket;
	private bool connected;
	private int frameId;
	/// <summary>
	/// Filled by worker threads and drained by onFrame. It holds DortaviaEvent, Socket (end of
	/// connection) or ByteArray items, and doubles as the lock guarding socket changes.
	/// </summary>
	private List<object> inbox = new List<object> ();
	private DortaviaCommand command = new DortaviaCommand ();

	public static void closeAll ()
	{
		foreach (DortaviaSocketManager m in sockets.ToArray ()) {
			m.close (true);
		}
	}

	public void conn (string host, int port)
	{
		this.host = host;
		this.port = port;
		// Any previous socket is closed quietly, with no disconnect event, before a new one
		// replaces it.
		close (true);
		if (!sockets.Contains (this)) {
			sockets.Add (this);
		}
		// The frame listener is added once per manager. Dispose resets frameId, so a later conn
		// adds it again.
		if (frameId == 0) {
			frameId = addFrameListener (onFrame, "DortaviaSocketManager");
		}
		Socket s = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		socket = s;
		try {
			s.BeginConnect (host, port, onConnect, s);
		} catch (Exception e) {
			// A synchronous failure is queued like an async one, so listeners still get it on the
			// next frame.
			push (s, new DortaviaEvent (DortaviaEventEnum.onErrorEvent, e.Message));
		}
	}

	public void reconn ()
	{
		dispatchEvent (new DortaviaEvent (DortaviaEventEnum.onReconnectEvent));
		conn (host, port);
	}

	public void close (bool isSelf)
	{
		if (socket == null) {
			return;
		}
		Socket s = socket;
		// Once socket is null under the lock, anything a callback pushes afterwards fails the
		// identity check and is dropped.
		lock (inbox) {
			socket = null;
			inbox.Clear ();
		}
		s.Close ();
		connected = false;
		// isSelf true means the caller chose to close, so no onDisconnectEvent is raised.
		if (!isSelf) {
			dispatchEvent (new DortaviaEvent (DortaviaEventEnum.onDisconnectEvent));
		}
	}

	public bool isConneted ()
	{
		return socket != null && connected;
	}

	public void send (DortaviaSocketSendDataProxy p)
	{
		if (!isConneted ()) {
			return;
		}
		ByteArray b = p.createSendByteArray ().bytea;
		// The frame is 4 length bytes followed by the payload. Example: a 300-byte payload gets
		// header 00 00 01 2C.
		byte[] d = new byte[b.length + 4];
		b.position = 0;
		b.ReadBytes (d, 4, b.length);
		d [0] = (byte)(b.length >> 24);
		d [1] = (byte)(b.length >> 16);
		d [2] = (byte)(b.length >> 8);
		d [3] = (byte)b.length;
		try {
			// The send blocks on the calling thread. A failure closes the socket and raises
			// onDisconnectEvent.
			socket.Send (d);
		} catch (Exception) {
			close (false);
		}
	}

	public override void Dispose ()
	{
		close (true);
		sockets.Remove (this);
		frameId = 0;
		base.Dispose ();
	}

	private void push (Socket s, object o)
	{
		lock (inbox) {
			// Items from any socket other than the current one are discarded.
			if (s == socket) {
				inbox.Add (o);
			}
		}
	}

	private void onConnect (IAsyncResult r)
	{
		Socket s = (Socket)r.AsyncState;
		try {
			s.EndConnect (r);
		} catch (Exception e) {
			push (s, new DortaviaEvent (DortaviaEventEnum.onErrorEvent, e.Message));
			return;
		}
		// Completion is queued before receiving starts, so listeners see onCompleteEvent ahead of
		// any packet.
		push (s, new DortaviaEvent (DortaviaEventEnum.onCompleteEvent));
		StateObject st = new StateObject ();
		st.workSocket = s;
		// pending carries leftover bytes between reads, since one packet can span several receives
		// and one read can hold several packets.
		receive (st, new List<byte> ());
	}

	private void receive (StateObject st, List<byte> pending)
	{
		try {
			st.workSocket.BeginReceive (st.buffer, 0, StateObject.BufferSize, SocketFlags.None, r => onReceive (r, st, pending), null);
		} catch (Exception) {
			// Pushing the socket itself marks the end of the connection, and onFrame then closes
			// it with a disconnect event.
			push (st.workSocket, st.workSocket);
		}
	}

	private void onReceive (IAsyncResult r, StateObject st, List<byte> pending)
	{
		int n = 0;
		try {
			n = st.workSocket.EndReceive (r);
		} catch (Exception) {
		}
		// Zero bytes means the peer closed the connection, and an exception from EndReceive also
		// leaves n at 0. Either way the connection ends.
		if (n <= 0) {
			push (st.workSocket, st.workSocket);
			return;
		}
		for (int i = 0; i < n; i++) {
			pending.Add (st.buffer [i]);
		}
		while (pending.Count >= 4) {
			// The length is read big-endian. Example: 00 00 00 0A with 6 more bytes pending gives
			// len 10, and 10 < 14, so the loop waits for more data.
			int len = pending [0] << 24 | pending [1] << 16 | pending [2] << 8 | pending [3];
			if (pending.Count < len + 4) {
				break;
			}
			byte[] p = pending.GetRange (4, len).ToArray ();
			pending.RemoveRange (0, len + 4);
			// The first 7 bytes are copied unchanged and only the bytes after them are inflated.
			if (p.Length > 7 && p [6] == 1) {
				MemoryStream o = new MemoryStream ();
				o.Write (p, 0, 7);
				using (ZLibStream z = new ZLibStream (new MemoryStream (p, 7, p.Length - 7), CompressionMode.Decompress)) {
					z.CopyTo (o);
				}
				p = o.ToArray ();
			}
			ByteArray b = new ByteArray (p.Length);
			b.setByte (p);
			push (st.workSocket, b);
		}
		// Each completed read starts the next, keeping one receive outstanding per socket.
		receive (st, pending);
	}

	private void onFrame (params object[] args)
	{
		object[] items;
		lock (inbox) {
			// Items are copied and cleared under the lock, then handled outside it, so handlers
			// never hold up worker threads.
			items = inbox.ToArray ();
			inbox.Clear ();
		}
		foreach (object o in items) {
			if (o is DortaviaEvent) {
				DortaviaEvent evt = (DortaviaEvent)o;
				// Any event other than onCompleteEvent, such as an error, sets connected to false.
				connected = evt.name == DortaviaEventEnum.onCompleteEvent;
				dispatchEvent (evt);
			} else if (o is Socket) {
				close (false);
			} else {
				onPacket ((ByteArray)o);
			}
		}
	}

	private void onPacket (ByteArray b)
	{
		// The first short selects the message name. Position is reset so the proxy reads the
		// packet from the start.
		short code = b.ReadShort ();
		b.position = 0;
		string name = ServerCodeCollection.getSocketEvent (code);
		DortaviaSocketReceiveDataProxy proxy = ServerCodeCollection.invokeMethod (name, b);
		command.receiveDataFromSocketEvent (new Notification (name, proxy), true);
		// Proxies are also collected in cacheRecSockets while DortaviaCore.byteArrayData_flag2 is
		// true.
		if (proxy != null && DortaviaCore.byteArrayData_flag2) {
			cacheRecSockets.Add (proxy);
		}
	}
}
