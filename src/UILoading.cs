using UnityEngine;

public class UILoading : MonoBehaviour
{
	public Transform m_btnXianLu;
	public string label = string.Empty;
	public float barValue;
	public float progress;
	public bool picRound;
	public bool bgSound;
	public bool bb;
	public string xianLu;
	private float progressFrom;
	private float progressTo;
	private float progressTime;
	private float progressStart;

	void Awake ()
	{
		m_btnXianLu = new GameObject ("btnXianLu").transform;
		m_btnXianLu.SetParent (transform);
		m_btnXianLu.gameObject.SetActive (false);
	}

	void Update ()
	{
		if (progressTime > 0) {
			float t = Mathf.Clamp01 ((Time.time - progressStart) / progressTime);
			progress = progressFrom + (progressTo - progressFrom) * t;
		}
	}

	public void setProgress (float target, bool animate, float seconds)
	{
		progressFrom = progress;
		progressTo = target;
		progressStart = Time.time;
		progressTime = animate ? seconds : 0;
		if (!animate) {
			progress = target;
		}
	}

	public void showPicRound ()
	{
		picRound = true;
	}

	public void stopPicRound ()
	{
		picRound = false;
	}

	public void showBB ()
	{
		bb = true;
	}

	public void playBGSound ()
	{
		bgSound = true;
	}

	public void RefreshXianLuPanel ()
	{
		xianLu = DortaviaCore.httpVersion.setCDN_url;
	}
}
