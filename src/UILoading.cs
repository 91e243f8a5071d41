/*
 * Holds loading-screen state. It creates a hidden button whose click forces a domain change and
 * refreshes xianLu, moves progress linearly toward a target over time, and exposes flags that the
 * show and play methods set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{
	public DortaviaButton m_btnXianLu;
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
		// The button is built in code with a RectTransform and an Image, parented here, and starts
		// inactive.
		m_btnXianLu = new GameObject ("btnXianLu", typeof(RectTransform), typeof(Image)).AddComponent<DortaviaButton> ();
		m_btnXianLu.transform.SetParent (transform);
		m_btnXianLu.addEventListener (DortaviaEventEnum.onClickEvent, onXianLuClick);
		m_btnXianLu.gameObject.SetActive (false);
	}

	private void onXianLuClick (DortaviaEvent evt)
	{
		// forceChangeDomain runs before RefreshXianLuPanel copies setCDN_url into xianLu; after
		// that, Loading4.bIsLoadingExp decides which loader is told to change domain.
		Loading1.forceChangeDomain ();
		RefreshXianLuPanel ();
		if (Loading4.bIsLoadingExp) {
			Loading.instance.ld4.changeDomain ();
		} else {
			Loading.instance.ld1.changeDomain ();
		}
	}

	void Update ()
	{
		// A progressTime of 0 means no animation is running, so progress keeps whatever
		// setProgress assigned.
		if (progressTime > 0) {
			float t = Mathf.Clamp01 ((Time.time - progressStart) / progressTime);
			// From 0.2 to 0.8 over 2 s, progress is 0.5 after 1 s; the clamp then holds it at the
			// target.
			progress = progressFrom + (progressTo - progressFrom) * t;
		}
	}

	public void setProgress (float target, bool animate, float seconds)
	{
		// Starts from the current value, even mid-animation, so a new target does not make
		// progress jump.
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
