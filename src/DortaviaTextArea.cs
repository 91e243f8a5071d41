/*
 * Appends strings to the first Text found under this object, including inactive children.
 */
using UnityEngine.UI;

public class DortaviaTextArea : DortaviaTextImgAreaBase
{
	private Text label;

	public void appendText (string s)
	{
		// The lookup repeats on every call until a Text is found; if none exists, appending does
		// nothing.
		if (label == null) {
			label = GetComponentInChildren<Text> (true);
		}
		if (label != null) {
			label.text += s;
		}
	}
}
