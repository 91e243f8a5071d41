using System;
using System.Reflection;

/// <summary>
/// Binds a reflected method to its target object for handling socket data.
/// </summary>
public class MethodCls
{
	public string name;
	public Type type;
	public MethodInfo method;
	public object obj;

	public DortaviaSocketReceiveDataProxy invokeMethod(ByteArray b)
	{
		// The method must take one parameter that accepts a ByteArray and return a
		// DortaviaSocketReceiveDataProxy; otherwise the cast or Invoke throws.
		return (DortaviaSocketReceiveDataProxy)method.Invoke(obj, new object[]{b});
	}
}
