/*
 * Exposes the button's caption as the text of the first Text among its children, inactive ones
 * included. With no Text it reads as empty and ignores writes.
 */
using UnityEngine.UI;

public class DortaviaButton : DortaviaComponent
{
	private Text _label;

	public string label {
		get {
			Text t = getLabel ();
			return t == null ? string.Empty : t.text;
		}
		set {
			Text t = getLabel ();
			if (t != null) {
				t.text = value;
			}
		}
	}

	private Text getLabel ()
	{
		if (_label == null) {
			_label = GetComponentInChildren<Text> (true);
		}
		return _label;
	}
}
