/*
 * Each frame compares the accelerometer's y value with the previous frame's. A jump of at least
 * check_dis vibrates the device when enabledShake is set, and dispatches shakePhoneEvent once the
 * game core exists.
 */
using UnityEngine;

/**
 *  手机摇晃
 */

public class ShakePhone : MonoBehaviour
{
	// 标记 - 是否可以震动
	public bool enabledShake = true;
	public float check_dis = 2;
	private float old_y = 0;
	private float new_y;
	private float max_y = 0;
	private float min_y = 0;
	private float d_y;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void Update()
	{
		new_y = Input.acceleration.y;
		d_y = new_y - old_y;//计算加速度
		old_y = new_y;//为下一次计算保存数据
		if (Mathf.Abs(d_y) >= check_dis)
		{
			_ShakePhone();
		}
	}

	private void _ShakePhone()
	{
		if (enabledShake)
		{	
			Handheld.Vibrate();
		}

		if(DortaviaCore.game != null){
			DortaviaDebug.Log("shakephone");
			DortaviaCore.game.dispatchEvent(DortaviaEventEnum.shakePhoneEvent);
		}
	}

}
