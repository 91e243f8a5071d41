/*
 * Ties events to handlers. A command registered for an event runs its Lua table's execute
 * function, then each child command in the order it was added.
 */
using System.Collections.Generic;
using LuaInterface;

public class DortaviaCommand : DortaviaDyMonoBehaviour
{
	private string eventName = "";
	private string commandSign = "";
	private LuaTable luaCommand;
	private List<DortaviaCommand> commands = new List<DortaviaCommand> ();

	public DortaviaCommand ()
	{
	}

	/// <summary>
	/// The sign is read at this moment, so registerCommandLua must come first for the listener to
	/// carry it. Without a game, only the name is stored.
	/// </summary>
	public static void registerEventCommand (string evtName, DortaviaCommand cmd)
	{
		cmd.eventName = evtName;
		if (DortaviaCore.game != null) {
			DortaviaCore.game.eventDis.addEventListener (evtName, cmd.execute, cmd.commandSign);
		}
	}

	public void registerCommand (DortaviaCommand cmd)
	{
		commands.Add (cmd);
	}

	public void registerCommandLua (LuaTable tab, string sign)
	{
		luaCommand = tab;
		commandSign = sign;
	}

	public string getEvent ()
	{
		return eventName;
	}

	public string getCommandSign ()
	{
		return commandSign;
	}

	/// <summary>
	/// A socket notification becomes an event that targets this command and goes either to the
	/// app-wide dispatcher or straight to execute.
	/// </summary>
	public void receiveDataFromSocketEvent (Notification notification, bool toApp)
	{
		DortaviaEvent evt = new DortaviaEvent (notification.name, notification.body);
		evt.target = this;
		if (toApp) {
			sendAppEvent (evt);
		} else {
			execute (evt);
		}
	}

	public virtual void execute (DortaviaEvent evt)
	{
		if (luaCommand != null) {
			LuaFunction f = luaCommand ["execute"] as LuaFunction;
			if (f != null) {
				// The table is passed as self, and the fetched function reference is disposed
				// after each call.
				f.Call (luaCommand, evt);
				f.Dispose ();
			}
		}
		for (int i = 0; i < commands.Count; i++) {
			commands [i].execute (evt);
		}
	}
}
