/// <summary>
/// One method that adds a resource reference.
/// </summary>
public interface IResRef
{
	void addResRef ();
}
