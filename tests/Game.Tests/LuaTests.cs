using LuaInterface;
using Xunit;

public class LuaTests
{
	[Fact]
	public void LuaStateRunsScriptAndReportsErrors ()
	{
		using (LuaState L = new LuaState()) {
			object[] r = L.DoString("return '中文' .. 1, select(2, pcall(error, 'x', 0))");
			Assert.Equal(new object[] { "中文1", "x" }, r);
			Assert.Throws<LuaException>(() => L.DoString("error('boom')"));
		}
	}
}
