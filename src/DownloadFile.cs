/// <summary>
/// A download thread that registers itself with ThreadManager on construction and unregisters
/// before the base kill.
/// </summary>
public class DownloadFile : DownloadFile2
{
	public DownloadFile ()
	{
		ThreadManager.Instance ().addDownThread (this);
	}

	public override void killThread ()
	{
		ThreadManager.Instance ().removeDownThread (this);
		base.killThread ();
	}
}
