/// <summary>
/// Base type whose virtual Dispose does nothing until a subclass overrides it.
/// </summary>
public class DisposeData
{
	public virtual void Dispose()
	{
	}
}
