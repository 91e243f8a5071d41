/*
 * Moves the .lua entries of UpdateVerControl.files into Lua caches on a background thread: run1
 * stores raw bytes in luacache, while run2 compiles each entry into a function stored in
 * luacacheNew. A frame listener calls completeCall.Update every frame until killThread removes it.
 * The worker pushes one message onto completeCall once every file is handled.
 */
using System.Threading;
using LuaInterface;

public class UnBytesThread : ThreadBase
{
	public RequestMessageQueue completeCall;
	private int frameId;

	public void run1 ()
	{
		start (false);
	}

	public void run2 ()
	{
		start (true);
	}

	private void start (bool compile)
	{
		// completeCall must be set before run1 or run2, because the listener calls Update on it
		// every frame.
		frameId = TimeManager.Instance ().addFrameListener (delegate(object[] args) {
			completeCall.Update ();
		}, "UnBytesThread");
		thread = new Thread (delegate() {
			merge (compile);
		});
		thread.IsBackground = true;
		thread.Start ();
	}

	private void merge (bool compile)
	{
		LuaState l = compile ? LuaScriptMgr.Instance.getLuaStateNew () : null;
		// The values are copied first, so the loop does not enumerate the live collection.
		foreach (UpdateVerFile f in new System.Collections.Generic.List<UpdateVerFile> (UpdateVerControl.files.Values)) {
			if (!f.fullPath.EndsWith (".lua")) {
				continue;
			}
			// The name is everything before the first dot, with slashes turned into dots:
			// "ui/main.lua" becomes "ui.main".
			string name = f.fullPath.Split ('.') [0].Replace ('/', '.');
			byte[] b = f.fileBy;
			// The bytes are taken before Dispose releases the entry.
			f.Dispose ();
			if (!compile) {
				DortaviaLuaInit.luacache [name] = b;
				continue;
			}
			// Saving and then restoring the stack top clears whatever loading left behind, whether
			// it succeeded or not.
			int top = l.LuaGetTop ();
			if (l.LuaLoadBuffer (b, b.Length, name) == 0) {
				DortaviaLuaInit.luacacheNew [name] = l.GetFunction (l.ToLuaRef ());
			} else {
				// A compile error is traced and that file is skipped, and the run continues with
				// the rest.
				trace (l.LuaToString (-1));
			}
			l.LuaSetTop (top);
		}
		completeCall.push (new RequestMessage (this));
	}

	public override void killThread ()
	{
		// Removes the frame listener, then the base sets the flag and drops the thread reference.
		TimeManager.Instance ().removeFrameListener (frameId);
		base.killThread ();
	}
}
