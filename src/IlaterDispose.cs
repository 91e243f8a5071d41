/// <summary>
/// Asks whether an object is ready to be disposed, given an int.
/// </summary>
public interface IlaterDispose
{
	bool checkDispose (int f);
}
