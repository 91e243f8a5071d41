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
		sendAppEvent (new DortaviaEvent (DortaviaEventEnum.OnUploadIconEvent, path));
	}

	public override void changeServer ()
	{
		new Loading ().start ();
	}

	public void setUILoadingProgress (float target, bool animate, float seconds)
	{
		DortaviaUIRoot.root.getUILoading ().setProgress (target, animate, seconds);
	}
}
