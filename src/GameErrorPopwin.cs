/*
 * Error popup. When its children exist, it prints popData.data and data2 between separator lines
 * and closes itself by popSign when OK is clicked.
 */
using System;

public class GameErrorPopwin:DortaviaPopupwin
{	
	private DortaviaTextArea text;
	private DortaviaButton btn;

	public GameErrorPopwin()
	{
				
	}
	
	public virtual void Start ()
	{
		// Each child is optional, but data and data2 must be non-null here because ToString is
		// called on them.
		if(transform.Find("txt")!=null)
		{
			text = transform.Find("txt").GetComponent<DortaviaTextArea>();
			text.appendText("-----------------------------------\n");
			text.appendText(popData.data.ToString());
			text.appendText("\n-----------------------------------\n");
			text.appendText(popData.data2.ToString());
		}
		
		if(transform.Find("okBtn")!=null)
		{
			btn = transform.Find("okBtn").GetComponent<DortaviaButton>();
			btn.addEventListener(DortaviaEventEnum.onClickEvent,onClick,String.Empty);
		}
	}
	
	private void onClick(DortaviaEvent e)
	{
		DortaviaPopupwinManager.Instance().closePopupwin(this.popData.popSign,true);
	}
}
