/*
 * Clears the target's Text and types textStr into it over the duration, optionally as rich text;
 * the target must carry a Text component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DortaviaDOTweenText : DortaviaDOTweenBase
{
	public string textStr;
	public bool richText;

	public DortaviaDOTweenText (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected override Tween createTween ()
	{
		Text text = target.GetComponent<Text> ();
		text.text = string.Empty;
		return text.DOText (textStr, duration, richText);
	}
}
