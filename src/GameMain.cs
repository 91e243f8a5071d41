/// <summary>
/// The game's main behaviour and singleton. On Awake it starts logging and adds system and profiler
/// components. It also uploads icon files and forwards the upload result as app events, restarts
/// loading when the server changes, and drives the loading bar on the UI root.
/// </summary>
public class GameMain : DortaviaGame
{
	private static GameMain instance;

	public static GameMain Instance ()
	{
		return instance;
	}

	public override void Awake ()
	{
		base.Awake ();
		// instance stays null until Awake runs, and Loading.getProgressBool depends on that.
		instance = this;
		WriteLog.run ();
		WriteLog.registerLogCallback ();
		gameObject.AddComponent<SystemEnv> ();
		gameObject.AddComponent<ProfilerPanel> ();
		new UnityEngine.GameObject ("sound");
		eventDis.startTimer ();
	}

	public GameuiPanel gameuiPanel;
	public UnityEngine.Texture2D _OriginalTexture;
	public int scaleTextureType;

	public void uploadIcon (string path)
	{
		DortaviaHttp http = new DortaviaHttp ();
		http.AddFilePath ("file", path, System.IO.Path.GetFileName (path));
		http.addEventListener (DortaviaEventEnum.onCompleteEvent, onUploadIconComplete);
		http.addEventListener (DortaviaEventEnum.onErrorEvent, onUploadIconError);
		// Requires DortaviaCore.httpVersion to be loaded; the file goes under the form field
		// "file" with its own file name.
		http.sendPostByThread (DortaviaCore.httpVersion.img_upload_url);
	}

	private void onUploadIconComplete (DortaviaEvent evt)
	{
		// The event carries the same data as the HTTP completion, with no parsing here.
		sendAppEvent (new DortaviaEvent (DortaviaEventEnum.uploadIconServerSucceedEvent, evt.data));
	}

	private void onUploadIconError (DortaviaEvent evt)
	{
		sendAppEvent (new DortaviaEvent (DortaviaEventEnum.uploadIconServerErrorEvent, evt.data));
	}

	public override void changeServer ()
	{
		// Runs the full Loading sequence again, which reloads version data and server URLs.
		new Loading ().start ();
	}

	public void setUILoadingProgress (float target, bool animate, float seconds)
	{
		// Needs a DortaviaUIRoot to exist; before one wakes, root is null and this call throws.
		DortaviaUIRoot.root.getUILoading ().setProgress (target, animate, seconds);
	}
}
