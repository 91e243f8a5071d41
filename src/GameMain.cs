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

	public DortaviaPanel gameuiPanel;
}
