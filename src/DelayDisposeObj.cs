/*
 * Holds a cached `GameObject` and its `IDortaviaMonoCache` together with a timestamp, so a cache
 * sweep can drop both references once `delayDisposeTime` seconds have passed since the last
 * `record()`.
 */
using UnityEngine;
using LuaInterface;
public class DelayDisposeObj
{
	public IDortaviaMonoCache mono;
	public GameObject gameObject;	//往mono加入一个gameObject
	/// <summary>
	/// Recycle marker for the cache slot that owns this entry.
	/// </summary>
	public int objCollectIndex;	//缓存节点的回收标志
	/// <summary>
	/// Shared by every instance; changing it changes the expiry for all cached objects.
	/// </summary>
	public static int delayDisposeTime=10;	//10s释放
	private float recordTime=0;
	
	public DelayDisposeObj()
	{
		
	}
	/// <summary>
	/// Restarts the expiry countdown from the current real time.
	/// </summary>
	public void record()
	{
		recordTime=DortaviaTimeUtils.getRealTime();
	}
	/// <summary>
	/// Example: recorded at 5.0 and swept at 15.0, so 10 &gt;= 10, and the references are cleared
	/// and true is returned.
	/// </summary>
	public bool ClearCachedArgs(float nowTime,ObjectTranslator trans){
		//判断时间
		if((nowTime-recordTime)>=delayDisposeTime){
			mono=null;
			gameObject=null;
			return true;
		}
		return false;
	}
}
