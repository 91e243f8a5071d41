/*
 * A two-state control made of child buttons "btn1" and "btn2", with only one visible at a time.
 * Clicking btn1 switches to false and shows btn2, and clicking btn2 switches back to true. It
 * starts true after awake, and setToggle wakes the component first so it works before awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class DortaviaToggleButton : DortaviaComponent
{
    public DortaviaButton btn1;
    public DortaviaButton btn2;
    public bool toggle = false;

    public DortaviaToggleButton()
    {
        
    }

    protected override void myAwake()
    {
        if (_myAwake)
            return;
        
        base.myAwake();

        btn1 = this.findDortaviaChild<DortaviaButton>("btn1");
        btn2 = this.findDortaviaChild<DortaviaButton>("btn2");
        btn1.addEventListener(DortaviaEventEnum.onClickEvent, onBtn1ClickHandle);
        btn2.addEventListener(DortaviaEventEnum.onClickEvent, onBtn2ClickHandle);

		setToggle(true);
    }

	/// <summary>
	/// Left empty so the base class's click setup is not done here; clicks come from the two child
	/// buttons instead.
	/// </summary>
	protected override void createClickEvent()
	{
	}

    public void setToggle(bool b)
    {
        myAwake();
		toggle = b;
		if(b)
		{
			btn1.show(false);
			btn2.hide();
		}
		else
		{
			btn1.hide();
			btn2.show(false);
		}

    }

    void onBtn1ClickHandle(DortaviaEvent evt)
    {
        setToggle(false);
    }

    void onBtn2ClickHandle(DortaviaEvent evt)
    {
        setToggle(true);
    }
}
