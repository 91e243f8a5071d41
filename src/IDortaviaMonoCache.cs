/// <summary>
/// Empty marker interface with no members.
/// </summary>
public interface IDortaviaMonoCache
{
}
