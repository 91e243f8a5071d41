// Stand-in for the Bugly crash-report agent: only the app version it reports with.
public static class BuglyAgent
{
	public static string appver;
}
