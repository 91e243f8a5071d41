/*
 * Settings for the confirm dialog: message, labels, layout, and a handler per button. Each handler
 * is either a C# delegate with an argument or a Lua proxy id. The constructor fixes the prefab
 * path, the class name and a sort order of 20000.
 */
using System;

public class DortaviaConfirmWinData:DortaviaPopupwinData
{
	//回调
	//return true 关闭confirmWin
	public ConfirmWinCallback okBtnClickCall;
	public ConfirmWinCallback noBtnClickCall;
	public int okBtnClickProxyId;
	public int noBtnClickProxyId;
	public object okBtnArgs;
	public object noBtnArgs;
	public String info;
	public String okBtn_label = DortaviaLang.s200;
	public String noBtn_label = DortaviaLang.s21;
	public String title_label = DortaviaLang.s20;
	public int type;//预留类型
	public int btnType;//按钮用那种
		
	public DortaviaConfirmWinData()
	{
		popSign = DortaviaVer.res_v+"gui/global/confirmWin";
		popCls = "ConfirmWin";
		fromLua = true;//是lua，需要转化为c#
		
		sortOrder = 20000;
		isConfirm = true;
	}
	
	/// <summary>
	/// The getter always returns 20000; assigned values go to the base but are never read back
	/// through this property.
	/// </summary>
	public override int sortOrder
	{
		get 
		{
			return 20000;
		}
		set
		{
			base.sortOrder = value;
		}
	}
	
	/// <summary>
	/// A C# callback takes precedence over the proxy id, and null args are passed as String.Empty.
	/// A positive proxy id calls the Lua dispatcher with the id, the args and "confirmWin", then
	/// returns true. With neither set, it returns true.
	/// </summary>
	public bool callOkBtn()
	{
		if(okBtnClickCall!=null)
		{
			if(okBtnArgs!=null)
			{
				return okBtnClickCall(okBtnArgs);
			}else
			{
				return okBtnClickCall(String.Empty);
			}
		}else if(okBtnClickProxyId>0)
		{
			DortaviaCallLuaTool.callLua("LuaDataProxy.callFunc_confirm",okBtnClickProxyId,okBtnArgs,"confirmWin");
			
		}
		return true;
	}
	
	/// <summary>
	/// Mirror of callOkBtn for the No button.
	/// </summary>
	public bool callNoBtn()
	{
		if(noBtnClickCall!=null)
		{
			if(noBtnArgs!=null)
			{
				return noBtnClickCall(noBtnArgs);
			}else
			{
				return noBtnClickCall(String.Empty);
			}
		}else if(noBtnClickProxyId>0)
		{
			DortaviaCallLuaTool.callLua("LuaDataProxy.callFunc_confirm",noBtnClickProxyId,noBtnArgs,"confirmWin");
		}
		return true;
	}
}
