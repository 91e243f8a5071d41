/// <summary>
/// Carries a notification name plus an optional body, which defaults to null.
/// </summary>
public class Notification
{
	public string name;
	public object body;

	public Notification (string name, object body = null)
	{
		this.name = name;
		this.body = body;
	}
}
