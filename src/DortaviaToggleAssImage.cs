/*
 * Switches between two child images: "img1" shows when toggled on and "img2" when off. setSelected
 * drives the same switch, and the component starts on after awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DortaviaToggleAssImage : DortaviaComponent
{
	public DortaviaImage btn1;
	public DortaviaImage btn2;
	public bool toggle = false;

	public DortaviaToggleAssImage ()
	{
		
	}

	protected override void myAwake ()
	{
		if (_myAwake)
			return;
		
		base.myAwake ();

		btn1 = this.findDortaviaChild<DortaviaImage>("img1");
		btn2 = this.findDortaviaChild<DortaviaImage>("img2");

		setToggle(true);
	}

    public void setToggle(bool b)
    {
        // Lets setToggle run before awake; the call made from myAwake returns at once only if
        // base.myAwake has set _myAwake.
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

	public override void setSelected (bool v)
	{
		setToggle (v);

		base.setSelected (v);
	}
}
