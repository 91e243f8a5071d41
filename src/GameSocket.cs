/*
 * Wraps one shared game socket that is stored on DortaviaCore.mainSocketManager, not on this
 * object. It turns the socket's error, reconnect, complete and disconnect events into app events
 * sent through GameMain. connectGameSocket creates and wires the manager on first use, and
 * disposeGameSocket clears it so the next connect builds a fresh one.
 */
using UnityEngine;
using System.Security.Cryptography;

//游戏socket类的封装

/// <summary>
/// 游戏socket类的封装
/// </summary>

public class GameSocket  {
	
	static private GameSocket s_GameSocket;
	public GameSocket() {
	
	}

	/// <summary>
	/// Creates the instance on the first call. Every method works on the shared
	/// DortaviaCore.mainSocketManager, so socket state does not depend on which instance is used.
	/// </summary>
	public static GameSocket Instance() {
		if (s_GameSocket == null) {
			s_GameSocket = new GameSocket ();
	
		}
		return s_GameSocket;
	}

	/// <summary>
	/// Listeners are added only when the manager is created, so repeated connects reuse it without
	/// registering the same handlers again.
	/// </summary>
	public void connectGameSocket(string url,int port) {
		if (DortaviaCore.mainSocketManager == null) {
			DortaviaSocketManager mainSocketManager = new DortaviaSocketManager ();
			mainSocketManager.isMainSocket = true;
			DortaviaCore.mainSocketManager = mainSocketManager;
			mainSocketManager.addEventListener (DortaviaEventEnum.onErrorEvent, onGameSocketErrorHandle);
			mainSocketManager.addEventListener (DortaviaEventEnum.onReconnectEvent, reconnGameSocketHandle);
			mainSocketManager.addEventListener (DortaviaEventEnum.onCompleteEvent, connSuccessGameSocketHandle);
			mainSocketManager.addEventListener (DortaviaEventEnum.onDisconnectEvent, onDisconnectGameSocketHandle);
		}
		DortaviaCore.mainSocketManager.conn(url,port);
	}

	public void reconnectGameSocket() {
		if(DortaviaCore.mainSocketManager == null) {
			return;
		}
		// Closes the current connection before asking the manager to reconnect.
		DortaviaCore.mainSocketManager.close (true);
		DortaviaCore.mainSocketManager.reconn ();
	}

	public void closeGameSocket() {
		if(DortaviaCore.mainSocketManager == null) {
			return;
		}
		DortaviaCore.mainSocketManager.close(true);
		// Raises the disconnect app event directly, with null as the wrapped event.
		onDisconnectGameSocketHandle (null);
	}

	public void disposeGameSocket() {
		if(DortaviaCore.mainSocketManager == null) {
			return;
		}
		DortaviaCore.mainSocketManager.Dispose();
		// Clearing the field makes isGameSocketConnect return false and lets the next
		// connectGameSocket create and wire a new manager.
		DortaviaCore.mainSocketManager = null;
		onDisconnectGameSocketHandle (null);
	}

	public bool isGameSocketConnect() {
		if (DortaviaCore.mainSocketManager == null) {
			return false;
		}
		return DortaviaCore.mainSocketManager.isConneted ();
	}

	public DortaviaSocketManager getGameSocket() {
		return DortaviaCore.mainSocketManager;
	}

	/// <summary>
	/// All four handlers forward the same way, with the original event in data and data2 set to
	/// true. Error maps to connNetFaultEvent, reconnect to connNetRetryEvent, complete to
	/// connNetSucEvent and disconnect to connNetDisEvent.
	/// </summary>
	private void onGameSocketErrorHandle(DortaviaEvent evt) {
		DortaviaEvent newevt = new DortaviaEvent (DortaviaEventEnum.connNetFaultEvent);
		newevt.data = evt;
		newevt.data2 = true;
		GameMain.Instance ().sendAppEvent (newevt);
	}

	private void reconnGameSocketHandle(DortaviaEvent evt) {
		DortaviaEvent newevt = new DortaviaEvent (DortaviaEventEnum.connNetRetryEvent);
		newevt.data = evt;
		newevt.data2 = true;
		GameMain.Instance ().sendAppEvent (newevt);
	}

	private void onDisconnectGameSocketHandle(DortaviaEvent evt) {
		DortaviaEvent newevt = new DortaviaEvent (DortaviaEventEnum.connNetDisEvent);
		newevt.data = evt;
		newevt.data2 = true;
		GameMain.Instance ().sendAppEvent (newevt);
	}

	private void connSuccessGameSocketHandle(DortaviaEvent evt) {
		DortaviaEvent newevt = new DortaviaEvent (DortaviaEventEnum.connNetSucEvent);
		newevt.data = evt;
		newevt.data2 = true;
		GameMain.Instance ().sendAppEvent (newevt);
	}
	
}
