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
	}

	public GameuiPanel gameuiPanel;
	public UnityEngine.Texture2D _OriginalTexture;
	public int scaleTextureType;

	public void uploadIcon (string path)
	{
		sendAppEvent (new DortaviaEvent (DortaviaEventEnum.OnUploadIconEvent, path));
	}
}
