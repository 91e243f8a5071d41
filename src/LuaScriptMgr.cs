public class LuaScriptMgr
{
	public static LuaScriptMgr Instance;

	public object[] CallLuaFunction (string name, params object[] args)
	{
		return null;
	}

	public void Destroy ()
	{
		Instance = null;
	}
}
