/*
 * Component that records which object it stands for and, for UI effects, pushes one sorting order
 * onto every renderer below it.
 */
using UnityEngine;
public class GameObjectProxy:DortaviaMonoBehaviour{
	public GameObject gameObj;	//代理的游戏的对象
	public string gameName;	//名称，如天空，地形等
	public int game_index;	//内部平台索引代码，如地形，天空等
	/// <summary>
	/// Takes effect only when `reflashOrder` runs.
	/// </summary>
	public int order=0;	//渲染顺序，一般用在UI特效类
	public bool isUIEffect=false;	//是否NGUI特效类
	
	//刷新渲染节点
	public void reflashOrder()
	{
		// Non-UI objects are left untouched.
		if(isUIEffect)
		{
			Renderer[] g=transform.GetComponentsInChildren<Renderer>();
			foreach(Renderer c in g)
			{
				// Applies to the object's own renderer and to those of its active children.
				c.sortingOrder=order;
			}
		}
	}
	
}
