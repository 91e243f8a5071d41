/// <summary>
/// Controls whether an object takes part in a render loading queue.
/// </summary>
public interface IDortaviaRenderLoader
{
	void startLoadInQueue ();

	void stopLoadInQueue ();

	void removeLoadInQueue ();

	bool needCheckLoad ();
}
