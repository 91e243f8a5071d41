/*
 * Exposes a UGUI Text's string through this component and turns clicks on inline <a href=...>
 * markup into onTextLinkEvent dispatches. Adding the first link listener hooks an internal click
 * handler. That handler maps the pointer's horizontal offset to a character column and matches it
 * against each link's visible text span.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class DortaviaText : DortaviaComponent
{
	/// <summary>
	/// Group 1 captures the href value and group 2 the link text, so &lt;a
	/// href=item1&gt;Sword&lt;/a&gt; yields item1 and Sword.
	/// </summary>
	private static Regex link = new Regex ("<a href=([^>]*)>(.*?)</a>");
	private Text label;

	protected override void myAwake ()
	{
		// The flag is set by the base myAwake, so later calls from the property and the click
		// handler return at once.
		if (_myAwake) {
			return;
		}
		base.myAwake ();
		label = GetComponent<Text> ();
	}

	public string text {
		get {
			myAwake ();
			return label == null ? string.Empty : label.text;
		}
		set {
			myAwake ();
			if (label != null) {
				label.text = value;
			}
		}
	}

	public override void addEventListener (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		addLinkClick (evtName);
		base.addEventListener (evtName, callback, sign);
	}

	public override void addEventListener (string evtName, int callback, string sign = "")
	{
		addLinkClick (evtName);
		base.addEventListener (evtName, callback, sign);
	}

	private void addLinkClick (string evtName)
	{
		// Checked before the listener is stored, so the internal click handler is added only once,
		// for the first link listener.
		if (evtName == DortaviaEventEnum.onTextLinkEvent && !haveEventListener (evtName)) {
			base.addEventListener (DortaviaEventEnum.onClickEvent, onLinkClick, "textLink");
		}
	}

	private void onLinkClick (DortaviaEvent e)
	{
		myAwake ();
		if (label == null || rectTransform == null) {
			return;
		}
		Vector2 local = rectTransform.InverseTransformPoint (Input.mousePosition);
		// Treats every character as one fixed advance wide: local x 40 with xMin -100 and an
		// advance of 20 gives column 7.
		int i = (int)((local.x - rectTransform.rect.xMin) / Font.Advance (label.fontSize));
		foreach (Match m in link.Matches (label.text)) {
			// Counts the visible characters before the link by stripping tags. For "Go <b>to</b>
			// <a href=x>here</a>" this gives 6, so "here" covers columns 6 to 9 and column 7 hits
			// it.
			int start = Regex.Replace (label.text.Substring (0, m.Index), "<[^>]*>", "").Length;
			if (i >= start && i < start + m.Groups [2].Length) {
				DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onTextLinkEvent);
				evt.target = this;
				evt.data = m.Groups [1].Value;
				evt.data2 = m.Groups [2].Value;
				evt.data3 = label.text;
				dispatchEvent (evt);
				return;
			}
		}
	}

	public void playDissolve ()
	{
	}
}
