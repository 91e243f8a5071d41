/*
 * Confirm dialog behaviour. On Start it binds its child widgets and reads the
 * DortaviaConfirmWinData attached to the DortaviaPopupwin on the same object. It then fills the
 * text and labels and picks a one-button or two-button layout. Button clicks go to that data's
 * callOkBtn or callNoBtn, and the popup closes when there is no handler or the handler returns
 * true.
 */
using System;

public class DortaviaConfirmWin:DortaviaMonoBehaviour
{
	private DortaviaText txtTitle;
	private DortaviaText txt;
	private DortaviaButton okBtn;
	private DortaviaButton okBtn2;
	private DortaviaButton noBtn;
	private DortaviaPopupwin popWin;	
	private DortaviaConfirmWinData popWinData;
	
	public DortaviaConfirmWin()
	{
				
	}

	public virtual void Start() {

		// Children are looked up by name, so a missing child throws here, before any listener is
		// added.
		this.txt = transform.Find("txt").GetComponent<DortaviaText>();
		this.txtTitle = transform.Find("txtTitle").GetComponent<DortaviaText>();
		this.okBtn = transform.Find("okBtn").GetComponent<DortaviaButton>();
		this.okBtn2 = transform.Find("okBtn2").GetComponent<DortaviaButton>();
		this.noBtn = transform.Find("noBtn").GetComponent<DortaviaButton>();
		// okBtn and okBtn2 share one handler, so both layouts confirm the same way.
		this.okBtn.addEventListener(DortaviaEventEnum.onClickEvent,onOkBtnClickHandle,String.Empty);
		this.noBtn.addEventListener(DortaviaEventEnum.onClickEvent,onNoBtnClickHandle,String.Empty);
		this.okBtn2.addEventListener(DortaviaEventEnum.onClickEvent,onOkBtnClickHandle,String.Empty);
		this.popWin = this.GetComponent<DortaviaPopupwin>();
		// popData must be a DortaviaConfirmWinData; otherwise the cast gives null and the next
		// line throws.
		popWinData = this.popWin.popData as DortaviaConfirmWinData;		
		this.txt.text = popWinData.info;
		this.txt.show(false);
		this.okBtn.label = popWinData.okBtn_label;
		this.noBtn.label = popWinData.noBtn_label;
		// btnType 1 shows only okBtn2, carrying the OK label; any other value shows the OK and No
		// buttons.
		if(popWinData.btnType==1)
		{
			this.okBtn.gameObject.SetActive(false);
			this.noBtn.gameObject.SetActive(false);
			this.okBtn2.gameObject.SetActive(true);
			this.okBtn2.label = popWinData.okBtn_label;
		}else
		{
			this.okBtn.gameObject.SetActive(true);
			this.noBtn.gameObject.SetActive(true);
			this.okBtn2.gameObject.SetActive(false);
		}
		// A null or empty title hides the title text.
		if(String.IsNullOrEmpty(popWinData.title_label)==false)
		{
			this.txtTitle.text = popWinData.title_label;
			this.txtTitle.show(false);
		}else
		{
			this.txtTitle.hide();
		}
	}
	
	/// <summary>
	/// With neither a C# callback nor a proxy id set, the dialog closes at once. Otherwise it
	/// closes only if callOkBtn returns true, and the Lua-proxied path always returns true.
	/// </summary>
	private void onOkBtnClickHandle(DortaviaEvent e)
	{
		if(popWinData.okBtnClickCall==null && popWinData.okBtnClickProxyId==0)
		{
			closePopupwin(popWinData.popSignTot);	
			return ;
		}
		if(popWinData.callOkBtn())
		{
			closePopupwin(popWinData.popSignTot);				
		}
	}
	
	/// <summary>
	/// Same rule as the OK handler, using the No callback, No proxy id and callNoBtn.
	/// </summary>
	private void onNoBtnClickHandle(DortaviaEvent e)
	{
		if(popWinData.noBtnClickCall==null && popWinData.noBtnClickProxyId==0)
		{
			closePopupwin(popWinData.popSignTot);	
			return ;
		}
		if(popWinData.callNoBtn())
		{
			closePopupwin(popWinData.popSignTot);
		}
	}
}
