// Stand-in for Unity's Java bridge off-device: static calls do nothing and answer the type's default.
namespace UnityEngine
{
	public partial class AndroidJavaClass
	{
		public AndroidJavaClass (string className)
		{
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			return default (T);
		}

		public void CallStatic (string methodName, params object[] args)
		{
		}
	}
}
