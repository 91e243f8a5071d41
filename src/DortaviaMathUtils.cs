using System.Collections;

public class DortaviaMathUtils
{
	public static ArrayList EnumeratorToArray(IEnumerator e)
	{
		ArrayList a = new ArrayList();
		while(e.MoveNext())
		{
			a.Add(e.Current);
		}
		return a;
	}
}
