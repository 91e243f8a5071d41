/*
 * Combines a child input named "input" and a child button named "button" into a search box whose
 * click event carries the entered text. text, defaultText and label keep their value in a backing
 * field and pass it to the child once it exists. myAwake replays any value that was stored before
 * the children were found.
 */
using UnityEngine;
using UnityEngine.UI;

public class DortaviaSearch : DortaviaComponent
{
    DortaviaInput input;
    DortaviaButton btn;

    string _text = null;
    string _defaultText = null;
    string _label = null;

    public DortaviaSearch ()
    {

    }

    protected override void myAwake ()
    {
        if (_myAwake)
            return;

        base.myAwake ();

        input = this.findDortaviaChild<DortaviaInput> ("input");
        btn = this.findDortaviaChild<DortaviaButton> ("button");
        // The guard above makes sure this listener is registered only once.
        btn.addEventListener (DortaviaEventEnum.onClickEvent, onBtnClickHandle);
        if (_text != null)
            text = _text;
        if (_defaultText != null)
            defaultText = _defaultText;
        if (_label != null)
            label = _label;
    }

    public string text {
        get {
            // Once the input has been found, its live text takes priority over the stored copy.
            if (input != null)
                return input.text;

            return _text;
        }
        set {
            _text = value;
            if (input != null)
                input.text = _text;
        }
    }

    public string defaultText {
        get {
            if (input != null)
                return input.defaultText;

            return _defaultText;
        }
        set {
            _defaultText = value;
            if (input != null)
                input.defaultText = _defaultText;
        }
    }

    public string label {
        get {
            if (btn != null)
                return btn.label;

            return _label;
        }
        set {
            _label = value;
            if (btn != null)
                btn.label = _label;
        }
    }

    void onBtnClickHandle (DortaviaEvent evt)
    {
        // The button's own click event is reused: its data is set to the current text and it is
        // re-dispatched from this component.
        evt.data = this.text;
        this.dispatchEvent (evt);
    }
}
