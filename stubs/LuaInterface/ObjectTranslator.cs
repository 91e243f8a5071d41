// Stands in for tolua's ObjectTranslator: the handles of C# objects held by Lua userdata.
using System.Collections.Generic;

namespace LuaInterface
{
	public class ObjectTranslator
	{
		readonly List<object> objects = new List<object>();
		readonly Stack<int> free = new Stack<int>();
		readonly Dictionary<object, int> handles = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

		internal int Add (object o)
		{
			int h;
			if (free.Count > 0) {
				h = free.Pop();
				objects[h] = o;
			} else {
				h = objects.Count;
				objects.Add(o);
			}
			handles[o] = h;
			return h;
		}

		internal bool TryGetHandle (object o, out int h)
		{
			return handles.TryGetValue(o, out h);
		}

		internal object Get (int h)
		{
			return h >= 0 && h < objects.Count ? objects[h] : null;
		}

		internal void Remove (int h)
		{
			object o = Get(h);
			if (o == null) {
				return;
			}
			int cur;
			if (handles.TryGetValue(o, out cur) && cur == h) {
				handles.Remove(o);
			}
			objects[h] = null;
			free.Push(h);
		}
	}
}
